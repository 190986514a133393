/*
 * Plays the panel on a test serial port. A background thread reads one byte at a time, first
 * looking for a 28-byte protocol start and answering 'T', then taking fixed-size packets and
 * answering 'D' or 'E' by checksum. Every byte read and every answer goes to the GUI logger.
 * closePort stops the thread before closing the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Utils;
using System.Drawing;
namespace TransmitterLib
{
    /// <summary>
    /// Test portunda panoyu oynar: ana portla kablonun iki ucu gibi bağlı test portundan geleni
    /// simIn'e yazar, panonun cevaplarını ('T', 'D', 'E') yollar ve simOut'a yazar.
    /// </summary>
    public class simTransmitter
    {
        #region Variables

        public bool sonlandir;

        /// <summary>
        /// "-" is a placeholder: openPort sets the real name and baud rate from the GUI before
        /// opening.
        /// </summary>
        private SerialPort port = new SerialPort("-", 9600, Parity.None, 8, StopBits.One);
        private iComTransmitterListener app;
        private TransmitterGUI _gui;
        private Thread readThread;

        #endregion

        public simTransmitter(iComTransmitterListener _app, TransmitterGUI gui)
        {
            Functions.LogMethod("simTransmitter");
            app = _app;
            _gui = gui;
            // The short timeout makes ReadByte return at least every 100 ms, so readLoop can
            // notice sonlandir.
            port.ReadTimeout = 100;
        }

        public bool openPort()
        {
            Functions.LogMethod("simTransmitter");
            try
            {
                port.PortName = _gui.getSelectedTestCom();
                port.BaudRate = _gui.getBaudRate();
                port.Open();
            }
            catch
            {
                // Any failure while setting the name or baud rate, or while opening, shows this
                // alert and returns false without starting a thread.
                Functions.showUserAlert("Yanlış Test Portu : " + port.PortName, "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            sonlandir = false;
            readThread = new Thread(readLoop);
            readThread.IsBackground = true;
            readThread.Start();
            return true;
        }

        public void closePort()
        {
            Functions.LogMethod("simTransmitter");
            sonlandir = true;
            if (readThread != null)
            {
                // Joining before Close lets the loop finish its current read, which takes at most
                // the 100 ms timeout, before the port is closed.
                readThread.Join();
                readThread = null;
            }
            if (port.IsOpen)
                port.Close();
        }

        //Mono DataReceived olayını hiç çağırmadığından port kendi thread'inde okunur
        private void readLoop()
        {
            List<byte> frame = new List<byte>();
            bool protocolAccepted = false;
            while (!sonlandir)
            {
                int b;
                try
                {
                    b = port.ReadByte();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    break;
                }
                _gui._logger.SetLogText(b, Color.Orange, LoggerId.simIn);
                frame.Add((byte)b);

                if (!protocolAccepted)
                {
                    // Until acceptance, frame is a sliding window over the last 28 bytes, so a
                    // start sequence is still found after stray bytes.
                    if (frame.Count > 28)
                        frame.RemoveAt(0);
                    if (frame.Count == 28 && isProtocolStart(frame)) //5 x 55, 5 x AA ve 18 byte başlangıç
                    {
                        _gui._logger.SetLogText("Protocol", Color.Orange, LoggerId.simIn, true);
                        answer('T');
                        protocolAccepted = true;
                        frame.Clear();
                    }
                }
                else if (frame.Count == Settings.packetSize + 3) //253, data, checksum, 254/255
                {
                    // checkSum is a byte, so the sum wraps mod 256: 64 bytes of 252 sum to 16128,
                    // which wraps to 0.
                    byte checkSum = 0;
                    for (int i = 1; i <= Settings.packetSize; i++)
                        checkSum += frame[i];
                    bool ok = frame[0] == 253 && frame[Settings.packetSize + 1] == checkSum;
                    _gui._logger.SetLogText("Packet", Color.Orange, LoggerId.simIn, true);
                    answer(ok ? 'D' : 'E');
                    // A correct packet flagged 255 sends the simulator back to waiting for a new
                    // protocol start.
                    if (ok && frame[Settings.packetSize + 2] == 255)
                        protocolAccepted = false;
                    frame.Clear();
                }
            }
        }

        private bool isProtocolStart(List<byte> frame)
        {
            // Only the ten sync bytes are checked. The 18 start bytes after them are accepted as
            // they come.
            for (int i = 0; i < 10; i++)
                if (frame[i] != (i < 5 ? 0x55 : 0xAA))
                    return false;
            return true;
        }

        private void answer(char c)
        {
            // Write errors are ignored so the read loop keeps running, and the answer is logged
            // either way.
            try
            {
                port.Write(new byte[] { (byte)c }, 0, 1);
            }
            catch { }
            _gui._logger.SetLogText(c, Color.GreenYellow, LoggerId.simOut);
            _gui._logger.SetLogText(c.ToString(), Color.GreenYellow, LoggerId.simOut, true);
        }
    }
}
