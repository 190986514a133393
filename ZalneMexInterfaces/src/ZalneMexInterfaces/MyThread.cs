/*
 * Sends a data list to one panel over TCP, either one way in a single burst or with the serial
 * panel protocol: sync bytes and an 18-byte start block answered by 'T', then checksummed packets
 * each answered by 'D' or 'E'. Each instance builds a label and progress bar, placed by a shared
 * row counter. run() works on its own thread, so progress reaches the bar through BeginInvoke, and
 * errors are written to the LogView.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Utils;

namespace ZalneMex
{
    /// <summary>
    /// Bir IP panoya TCP üzerinden, seri porttaki vericinin protokolüyle gönderim yapar.
    /// Her pano için kendi thread'inde run() çalışır.
    /// </summary>
    public class MyThread
    {
        public static bool encrypted;
        /// <summary>
        /// Gönderim penceresindeki satır sırası
        /// </summary>
        public static int sira;

        private string ip;
        private int port;
        private string name;
        private LogView logView;
        private List<byte> data;
        private byte[] buffer18;
        private byte[] programDATA;
        private int startupByte;
        private int panelNo;
        private bool tekYon;
        private Label label;
        private ProgressBar progressBar;

        /// <param name="sifreli">hiçbir çağıran true vermez</param>
        public MyThread(string ip, int port, string name, LogView logView, List<byte> data, byte[] buffer18, bool sifreli,
            byte[] programDATA, int startupByte, int panelNo, bool tekYon)
        {
            Functions.LogMethod("MyThread");
            this.ip = ip;
            this.port = port;
            this.name = name;
            this.logView = logView;
            this.data = data;
            this.buffer18 = buffer18;
            this.programDATA = programDATA;
            this.startupByte = startupByte;
            this.panelNo = panelNo;
            this.tekYon = tekYon;

            // sira is shared by all instances, so each takes the next row 24 px lower: row 2 gets
            // y = 52.
            int row = sira++;
            label = new Label();
            label.Text = name + ":" + port;
            label.Location = new Point(4, 4 + row * 24);
            label.Size = new Size(130, 20);
            progressBar = new ProgressBar();
            progressBar.Location = new Point(140, 4 + row * 24);
            progressBar.Size = new Size(170, 16);
            // Math.Max keeps Maximum at 1 or more when data is empty.
            progressBar.Maximum = Math.Max(data.Count, 1);
        }

        public Label getLabel()
        {
            return label;
        }

        public ProgressBar getProgressBar()
        {
            return progressBar;
        }

        public void run()
        {
            Functions.LogMethod("MyThread");
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(ip, port);
                    NetworkStream stream = client.GetStream();
                    // With a 10-second timeout, a silent panel makes ReadByte throw, and the catch
                    // below logs it.
                    stream.ReadTimeout = 10000;
                    // A supplied buffer18 is used in place of the start block built from
                    // startupByte, panelNo and programDATA.
                    byte[] startup = buffer18 ?? getStartupProtocol();

                    if (tekYon) //protokolsüz: başlangıç, data, 255
                    {
                        stream.Write(startup, 0, startup.Length);
                        stream.Write(data.ToArray(), 0, data.Count);
                        stream.WriteByte(255);
                    }
                    else
                    {
                        // The 10 sync bytes plus an 18-byte start block make the 28 bytes the test
                        // simulator waits for.
                        byte[] protocolToSend = new byte[10 + startup.Length];
                        for (int i = 0; i < 10; i++)
                            protocolToSend[i] = (byte)(i < 5 ? 0x55 : 0xAA);
                        startup.CopyTo(protocolToSend, 10);
                        stream.Write(protocolToSend, 0, protocolToSend.Length);
                        if (stream.ReadByte() != 'T')
                            throw new IOException("Protokol kabul edilmedi.");
                        sendPackets(stream);
                    }
                    setProgress(data.Count);
                    logView.SetLogText(name + ": " + data.Count + " byte gönderildi.\n", Color.Green);
                }
            }
            catch (Exception e)
            {
                logView.SetLogText(name + ": " + e.Message + "\n", Color.Red);
            }
        }

        //253, Settings.packetSize data (252 ile tamamlanır), toplam, 254 ya da son pakette 255; pano 'D' ya da 'E' der
        private void sendPackets(NetworkStream stream)
        {
            int index = 0;
            int errorCount = 0;
            // Because this is a do-while, empty data still sends one all-padding packet flagged
            // 255.
            do
            {
                byte[] packet = new byte[Settings.packetSize + 3];
                packet[0] = 253;
                for (int i = 0; i < Settings.packetSize; i++)
                {
                    // Short data is padded with 252. With 100 bytes, the second packet carries
                    // bytes 64 to 99 and 28 padding bytes.
                    packet[i + 1] = (index + i < data.Count) ? data[index + i] : (byte)252;
                    packet[Settings.packetSize + 1] += packet[i + 1];
                }
                // For 100 bytes, index 0 gives flag 254 and index 64 gives 255, since 128 reaches
                // the end.
                packet[Settings.packetSize + 2] = (byte)((index + Settings.packetSize >= data.Count) ? 255 : 254);
                stream.Write(packet, 0, packet.Length);

                // 'E' resends the same packet. The counter resets on each 'D', so up to 40 resends
                // in a row pass and the 41st 'E' throws. Any other answer, including -1 at end of
                // stream, throws at once.
                int answer = stream.ReadByte();
                if (answer == 'D')
                {
                    index += Settings.packetSize;
                    errorCount = 0;
                    setProgress(index);
                }
                else if (answer != 'E' || ++errorCount > 40)
                    throw new IOException(answer == 'E' ? "40 times transmission error." : "Pano cevap vermedi.");
                else
                    logView.SetLogText(name + ": !!!RESEND!!!\n", Color.Red);
            } while (index < data.Count);
        }

        private byte[] getStartupProtocol()
        {
            byte[] r = new byte[18];
            r[0] = r[1] = r[2] = (byte)startupByte;
            r[3] = (byte)panelNo;
            if (programDATA != null && programDATA.Length == 14)
                programDATA.CopyTo(r, 4);
            else
            {
                // Used when programDATA is not exactly 14 bytes: each digit of the local time is
                // sent as its value, so '7' becomes 7.
                string digits = DateTime.Now.ToString("ddMMyyyyHHmmss"); //pc saati
                for (int i = 0; i < 14; i++)
                    r[i + 4] = (byte)(digits[i] - '0');
            }
            return r;
        }

        private void setProgress(int value)
        {
            // Skipped until the bar has a window handle. The value is clamped because index can
            // pass data.Count, as 128 does for 100 bytes.
            if (progressBar.IsHandleCreated)
                progressBar.BeginInvoke(new MethodInvoker(() => progressBar.Value = Math.Min(value, progressBar.Maximum)));
        }
    }
}
