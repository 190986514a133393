/*
 * Turns inline commands such as <h|3> in display text into one code character followed by
 * parameter bytes, using a fixed command table held by one lazily created shared instance.
 * convertCommandToCode finds each <...>, builds a pattern with one * per parameter, looks it up
 * and splices the codes in place. A graphics command's file name becomes a numeric id kept in
 * tempDic, which lasts across calls.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Utils
{
    public class Effect
    {
        public string command;
        public int code;
        public int parameterCount;

        public Effect(string command, int code, int parameterCount)
        {
            this.command = command;
            this.code = code;
            this.parameterCount = parameterCount;
        }
    }

    /// <summary>
    /// Metindeki komutları (&lt;komut|parametre&gt;) panonun komut kodlarına çevirir.
    /// Kodlar yazdırılabilir ASCII'ye, 200/201 renk kodlarına ve Türkçe harf kodlarına çakışmaz.
    /// </summary>
    public class EffectManager
    {
        private static EffectManager instance;

        /// <summary>
        /// Resim dosyasının adı ve &lt;graphics|dosya|n&gt; komutunda taşınan kodu
        /// </summary>
        public Dictionary<string, int> tempDic = new Dictionary<string, int>();

        /// <summary>
        /// Both lookups return this when nothing matches, and convertCommandToCode skips a command
        /// when it sees its code 0.
        /// </summary>
        private readonly Effect none = new Effect("", 0, 0);
        private readonly List<Effect> effects = new List<Effect>
        {
            new Effect("<return>", 1, 0),
            new Effect("<bold>", 2, 0),
            new Effect("<thin>", 3, 0),
            new Effect("<brightness|*>", 4, 1),
            new Effect("<h|*>", 5, 1),
            new Effect("<PwmNo|*>", 6, 1),
            new Effect("<testbyte|*>", 7, 1),
            new Effect("<graphics|*|*>", 8, 5), //4 byte dosya kodu + 1 byte n
        };

        public static EffectManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new EffectManager();
                return instance;
            }
        }

        public Effect getEffectByCode(byte code)
        {
            return effects.Find(e => e.code == code) ?? none;
        }

        public Effect getEffectByCommand(string command)
        {
            return effects.Find(e => e.command == command) ?? none;
        }

        public void convertCommandToCode(ref string s)
        {
            Functions.LogMethod("EffectManager");
            int start = -1;
            while ((start = s.IndexOf("<", start + 1)) > -1)
            {
                int end = s.IndexOf(">", start);
                if (end < 0)
                    break;
                // Example: "<h|3>" gives parts {"h","3"}, pattern "<h|*>", effect code 5 and the
                // output chars 5 and 3.
                string[] parts = s.Substring(start + 1, end - start - 1).Split('|');
                string pattern = "<" + parts[0];
                for (int i = 1; i < parts.Length; i++)
                    pattern += "|*";
                Effect efct = getEffectByCommand(pattern + ">");
                if (efct.code == 0)
                    continue;

                StringBuilder code = new StringBuilder();
                code.Append((char)efct.code);
                // Parameters other than the graphics file name are parsed as decimal and cut to
                // one byte, so 300 becomes 44, and non-numeric text makes int.Parse throw.
                for (int i = 1; i < parts.Length; i++)
                {
                    if (efct.command == "<graphics|*|*>" && i == 1)
                    {
                        // Ids start at 1 and grow with the dictionary, so a file name keeps the id
                        // it got first. The id goes out as the four bytes from
                        // BitConverter.GetBytes.
                        if (!tempDic.ContainsKey(parts[i]))
                            tempDic[parts[i]] = tempDic.Count + 1;
                        foreach (byte b in BitConverter.GetBytes(tempDic[parts[i]]))
                            code.Append((char)b);
                    }
                    else
                        code.Append((char)(byte)int.Parse(parts[i]));
                }
                s = s.Remove(start, end - start + 1).Insert(start, code.ToString());
                // With "<h|60>" the inserted byte is '<', and this skip keeps it from being read
                // as a new command.
                start += code.Length - 1; //parametre byte'ları yeniden aranmasın
            }
        }
    }
}
