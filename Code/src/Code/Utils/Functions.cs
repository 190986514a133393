/*
 * Shared helpers for logging, message boxes, mapping Turkish letters to single panel bytes, IP
 * checks, bit extraction and a tab-separated settings file. getSetting rereads the file through
 * loadSettings on every call. saveSettings writes the same name, type and value layout that
 * loadSettings reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace Utils
{
    public static class Functions
    {
        /// <summary>
        /// Arayüz metinleri: anahtar kontrol adı, değer { İngilizce, Türkçe }
        /// </summary>
        public static Dictionary<string, string[]> langs = new Dictionary<string, string[]>();

        //Türkçe harfler ve panonun tek byte'lık karşılıkları (DOS Türkçe kod sayfası, 857)
        private const string turkceHarfler = "ÇçĞğİıÖöŞşÜü";
        /// <summary>
        /// Matched by position with turkceHarfler: the letter at index i maps to the byte at index
        /// i, so both need the same order and length.
        /// </summary>
        private static readonly byte[] panoKodlari = { 0x80, 0x87, 0xA6, 0xA7, 0x98, 0x8D, 0x99, 0x94, 0x9E, 0x9F, 0x9A, 0x81 };

        private const string ayarDosyasi = "ayarlar.dat";

        public class rnko
        {
            public bool r, g, b;
        }

        public static void LogMethod(string className)
        {
            // Frame 1 is the caller, so the log line names the method that called LogMethod,
            // prefixed by the given class name.
            Debug.WriteLine(className + "." + new StackFrame(1).GetMethod().Name);
        }

        public static void showUserAlert(string text)
        {
            MessageBox.Show(text);
        }

        public static DialogResult showUserAlert(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static string convertSpecialChars(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                int i = turkceHarfler.IndexOf(c);
                sb.Append(i > -1 ? (char)panoKodlari[i] : c);
            }
            return sb.ToString();
        }

        public static bool isSpecialChar(byte b)
        {
            return Array.IndexOf(panoKodlari, b) > -1;
        }

        public static bool IsAddressValid(string address)
        {
            IPAddress ip;
            // The four-part check is needed because IPAddress.TryParse also accepts short forms
            // such as "10.1". IPv6 text has no dots and fails it.
            return address.Split('.').Length == 4 && IPAddress.TryParse(address, out ip);
        }

        /// <summary>
        /// value'nun position'ıncı bitinden başlayan count bit
        /// </summary>
        public static int GetBits3(int value, int position, int count)
        {
            // Example: value 44 (101100), position 2, count 3: 44 >> 2 = 11 (1011), and masking
            // with 7 gives 3.
            return (value >> position) & ((1 << count) - 1);
        }

        public static string getWorkingDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }

        public static string getSetting(string name)
        {
            Functions.LogMethod("Functions");
            Dictionary<string, Ayar> ayarlar = new Dictionary<string, Ayar>();
            loadSettings(Path.Combine(getWorkingDirectory(), ayarDosyasi), false, ref ayarlar);
            // Throws KeyNotFoundException when the file is missing or has no such name, because
            // the dictionary then lacks the key.
            return ayarlar[name].value;
        }

        public static int getint(string name)
        {
            return int.Parse(getSetting(name));
        }

        /// <summary>
        /// Ayar dosyası: her satırda ad, tip ve değer, aralarında tab.
        /// Şifreli dosya okuyan bir çağıran yok; sifreli yalnızca false gelir.
        /// </summary>
        public static void loadSettings(string path, bool sifreli, ref Dictionary<string, Ayar> ayarlar)
        {
            Functions.LogMethod("Functions");
            // Backslashes become the platform separator, so Windows-style paths also work where
            // the separator is '/'.
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                // Lines without exactly three tab-separated fields are skipped. A repeated name
                // keeps its last value, and entries already in ayarlar stay unless overwritten.
                if (parts.Length == 3)
                    ayarlar[parts[0]] = new Ayar(parts[2], parts[1]);
            }
        }

        public static void saveSettings(string path, bool sifreli, ref Dictionary<string, Ayar> ayarlar)
        {
            Functions.LogMethod("Functions");
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            StringBuilder sb = new StringBuilder();
            // A value holding a tab or newline would not be read back by loadSettings as one
            // entry.
            foreach (KeyValuePair<string, Ayar> kvp in ayarlar)
                sb.Append(kvp.Key + "\t" + kvp.Value.type + "\t" + kvp.Value.value + "\n");
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }
    }

    public class Ayar
    {
        public string value;
        public string type;

        public Ayar(string value, string type)
        {
            this.value = value;
            this.type = type;
        }
    }

    /// <summary>
    /// Packet data length used by simTransmitter and MyThread, whose frames add 3 bytes around it.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Seri port paketindeki data byte sayısı
        /// </summary>
        public static int packetSize = 64;
    }

    public interface iTransmitterListener
    {
    }
}
