/*
 * Sends a byte list to a device over a serial port and reports progress and replies to a listener
 * and a GUI. In the default path, send writes a startup header, and port_DataReceived reads
 * single-byte replies from the device, calling sendStep to send the next packet or resend the last
 * one. Each packet is framed by a start byte, a checksum and a termination byte. Two other paths
 * skip this handshake and write the whole list at once: a plain path and a mahyacubuk path that
 * uses 16-byte blocks. Config requests swap the DataReceived handler for one that collects the
 * reply as ASCII text. The fields transmitting, protocolAccepted, sonlandir, errorCount and
 * lastIndexOfByteList are shared by the send calls and the port's event handler, and reset()
 * returns them to idle.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using Utils;
using System.Drawing;
namespace TransmitterLib
{
    public class Transmitter
    {
        #region Variables

        /// <summary>
        /// Payload for every send path; sendStep reads it packetSize bytes at a time starting at
        /// lastIndexOfByteList.
        /// </summary>
        public List<byte> byteListToSend;
        /// <summary>
        /// Set by the handshake path of send and cleared only by reset(). While true,
        /// sendConfigRequest returns at once and port_DataReceived skips its line-reading stage.
        /// </summary>
        public bool transmitting;
        /// <summary>
        /// Holds only DateTime.Now.Second (0 to 59), written whenever a request goes out or a valid
        /// reply byte arrives, not a full timestamp.
        /// </summary>
        public int lastValidDataTime;

        /// <summary>
        /// openPort replaces the name and baud rate from the GUI before opening; parity none, 8
        /// data bits and one stop bit stay as set here.
        /// </summary>
        private SerialPort port = new SerialPort("-", 9600, Parity.None, 8, StopBits.One);
        /// <summary>
        /// Count of bytes passed to byteReceived, used only to choose log colours; send() sets it
        /// back to zero.
        /// </summary>
        private int receivedByteNo;
        private iComTransmitterListener app;
        /// <summary>
        /// Flipped to its RGB complement at every packet boundary, so starting from red (255,0,0)
        /// it alternates with (0,255,255).
        /// </summary>
        private Color logColor = Color.Red;
        /// <summary>
        /// Index of the next unsent byte in byteListToSend. It grows by packetSize after each
        /// packet and drops by packetSize before a resend.
        /// </summary>
        private int lastIndexOfByteList;
        /// <summary>
        /// Until the device replies 84, the handshake loop ignores every other reply byte.
        /// </summary>
        private bool protocolAccepted;
        /// <summary>
        /// Set by closePort so port_DataReceived stops reading; reset() clears it again.
        /// </summary>
        private bool sonlandir;
        /// <summary>
        /// Checksum-error replies since the last good reply or reset; above 40 the GUI is asked to
        /// close the port.
        /// </summary>
        private int errorCount;
        private TransmitterGUI _gui;
        /// <summary>
        /// Used by getStartupProtocol only when it is exactly 14 bytes long; otherwise the header
        /// carries clock digits.
        /// </summary>
        private byte[] programDATA;
        private bool detectionData;
        private bool detectionOK;

        #endregion

        /// <summary>
        /// Only configures the port; nothing is opened here. With 500 ms timeouts, ReadLine and
        /// ReadByte throw if no data arrives within that time.
        /// </summary>
        public Transmitter(iComTransmitterListener _app, TransmitterGUI gui)
        {
            Functions.LogMethod("Transmitter");
            app = _app;
            byteListToSend = new List<byte>();
            _gui = gui;
            port.ReadBufferSize = 1024;
            port.WriteBufferSize = 1024;
            port.ReadTimeout = 500;
            port.WriteTimeout = 500;
            //port.DiscardNull zaten false; Mono bu özelliği ayarlatmaz (NotImplementedException)
        }

        /// <summary>
        /// Takes the port name and baud rate from the GUI. Any exception from the setters or Open
        /// shows an alert and returns false; the cursor is restored on both paths.
        /// </summary>
        public bool openPort()
        {
            Functions.LogMethod("Transmitter");
            _gui.Cursor = Cursors.WaitCursor;
            try
            {
                port.PortName = _gui.getSelectedCom();
                port.BaudRate = _gui.getBaudRate();
                port.Open();
                // Removing the handler before adding it keeps port_DataReceived subscribed only
                // once across repeated opens.
                port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
            }
            catch
            {
                Functions.showUserAlert("Yanlış Seri Port : " + port.PortName, "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                _gui.Cursor = Cursors.Default;
                return false;
            }
            _gui.Cursor = Cursors.Default;
            return true;
        }
        /// <summary>
        /// Sets sonlandir first so a running handshake loop stops reading, then discards both
        /// buffers, closes the port and resets state. Returns false only when Close throws; a
        /// failed discard alerts and resets but still tries to close.
        /// </summary>
        public bool closePort()
        {
            Functions.LogMethod("Transmitter");
            sonlandir = true;
            _gui.Cursor = Cursors.WaitCursor;
            if (port.IsOpen)
            {
                try
                {
                    // The three sleeps block the calling thread for about a second in total while
                    // the wait cursor shows.
                    System.Threading.Thread.Sleep(400);
                    port.DiscardOutBuffer();
                    port.DiscardInBuffer();
                }
                catch
                {
                    Functions.showUserAlert("Port Closing Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _gui.Cursor = Cursors.Default;
                    reset();
                }
                try
                {
                    System.Threading.Thread.Sleep(350);
                    port.Close();
                    System.Threading.Thread.Sleep(300);
                    reset();
                }
                catch
                {
                    Functions.showUserAlert("Port Closing Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _gui.Cursor = Cursors.Default;
                    reset();
                    return false;
                }
            }
            else
            {
                reset();
            }
            _gui.Cursor = Cursors.Default;
            return true;
        }

        public bool isPortOpen()
        {
            return port.IsOpen;
        }

        /// <summary>
        /// Stores the array reference for the next send or port detection.
        /// </summary>
        public void setProgramData(byte[] prog14)
        {
            programDATA = prog14;
        }

        #region Methods
        /// <summary>
        /// Turns each pair of hex digits into one byte, so "55AA" gives {0x55, 0xAA}. With an odd
        /// length the last Substring runs past the end and throws; a non-hex pair throws a
        /// FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        /// <summary>
        /// i chooses the request frame: 1 builds the DMH variant and 2 builds the date variant.
        /// Does nothing while a transfer is running, and opens the port first if it is closed.
        /// </summary>
        public void sendConfigRequest(int i)
        {
            if (transmitting)
                return;
            if (!port.IsOpen)
                if (!openPort())
                    return;

            // Both handlers are removed before the config handler is added, so only the config
            // handler answers the reply; send() swaps them back.
            port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
            port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived_Config);
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived_Config);

            byte[] requestConfig = null; ;
            if (i == 1)
            {
                requestConfig = getRequestConfigProtocolDMT();
            }
            else if (i == 2)
            {
                requestConfig = getRequestConfigProtocol();
            }

            try
            {
                // Nothing is written while the line is in a break state, but lastValidDataTime is
                // still updated.
                if (!port.BreakState && port.IsOpen)
                    port.Write(requestConfig, 0, requestConfig.Length);
                lastValidDataTime = DateTime.Now.Second;
            }
            catch (Exception)
            {
                Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Raw write with no framing, logging or handler change; does nothing when the port is
        /// closed.
        /// </summary>
        public void sendBytes(byte[] arr)
        {
            if (port.IsOpen)
                port.Write(arr, 0, arr.Length);
        }
        /// <summary>
        /// totalBytes only sets the progress bar maximum. The GUI decides the path: mahyacubuk,
        /// then protocol-disabled plain sending, else the handshake. The handshake path writes a
        /// preamble plus startup header and then waits for the device's 84 reply, which
        /// port_DataReceived turns into sendStep calls. In the handshake path nothing is written
        /// when the port is closed.
        /// </summary>
        public void send(int totalBytes, bool nostart, int startupbyte)
        {
            Functions.LogMethod("Transmitter");
            port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived_Config);
            port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);

            _gui.getProgressBar().Maximum = totalBytes;
            receivedByteNo = 0;

            // The mahyacubuk and plain paths return before transmitting is set, so they never
            // block config requests.
            if (_gui.mahyacubuk)
            {
                sendMahyaCubuk();
                return;
            }

            if (_gui.isProtocolDisabled())
            {
                sendPlain(startupbyte, nostart);
                return;
            }


            if (port.IsOpen)
            {
                // reset() clears protocolAccepted, errorCount and the byte index left from an
                // earlier transfer before transmitting is raised.
                reset();
                transmitting = true;
                if (isPortOpen())
                    _gui.DisableSendButtons(true);
                lastIndexOfByteList = 0;
                byte[] startupProtocol = getStartupProtocol(programDATA, startupbyte);

                // Frame is five 0x55 bytes, five 0xAA bytes, then the 18-byte header, 28 bytes in
                // all.
                byte[] protocolToSend = new byte[10 + startupProtocol.Length];

                protocolToSend[0] = StringToByteArray("55")[0];
                protocolToSend[1] = StringToByteArray("55")[0];
                protocolToSend[2] = StringToByteArray("55")[0];
                protocolToSend[3] = StringToByteArray("55")[0];
                protocolToSend[4] = StringToByteArray("55")[0];
                protocolToSend[5] = StringToByteArray("AA")[0];
                protocolToSend[6] = StringToByteArray("AA")[0];
                protocolToSend[7] = StringToByteArray("AA")[0];
                protocolToSend[8] = StringToByteArray("AA")[0];
                protocolToSend[9] = StringToByteArray("AA")[0];

                for (int i = 0; i < startupProtocol.Length; i++)
                    protocolToSend[i + 10] = startupProtocol[i];

                try
                {
                    if (!port.BreakState && port.IsOpen)
                        port.Write(protocolToSend, 0, protocolToSend.Length);
                    lastValidDataTime = DateTime.Now.Second;
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Builds the 18-byte header: startupbyte three times, the panel number, then 14 bytes
        /// copied from prog14 or taken from the PC clock as one decimal digit per byte in day,
        /// month, year, hour, minute, second order. Example: day 7 gives 0,7 and month 3 gives 0,3;
        /// hour 9 minute 5 gives 0,9,0,5. Casting to byte keeps only the low 8 bits of startupbyte
        /// and the panel number.
        /// </summary>
        private byte[] getStartupProtocol(byte[] prog14, int startupbyte)
        {
            Functions.LogMethod("Transmitter");
            byte[] r = new byte[18];
            DateTime date = DateTime.Now;
            r[0] = (byte)startupbyte;
            r[1] = (byte)startupbyte;
            r[2] = (byte)startupbyte;
            r[3] = (byte)_gui.getPanelNo();
            // Null or any other length falls back to the clock digits.
            if (prog14 != null && prog14.Length == 14) // 425.xxx.xx.xx.xx tarzı bir veri, pc saati
            {
                r[4] = prog14[0];
                r[5] = prog14[1];
                r[6] = prog14[2];
                r[7] = prog14[3];
                r[8] = prog14[4];
                r[9] = prog14[5];
                r[10] = prog14[6];
                r[11] = prog14[7];
                r[12] = prog14[8];
                r[13] = prog14[9];
                r[14] = prog14[10];
                r[15] = prog14[11];
                r[16] = prog14[12];
                r[17] = prog14[13];
            }
            else
            {
                r[4] = (byte)(date.Day / 10);
                r[5] = (byte)(date.Day % 10);
                r[6] = (byte)(date.Month / 10);
                r[7] = (byte)(date.Month % 10);
                // The year takes four bytes, its thousands, hundreds, tens and units digits.
                r[8] = (byte)(date.Year / 1000);
                r[9] = (byte)((date.Year / 100) % 10);
                r[10] = (byte)((date.Year % 100) / 10);
                r[11] = (byte)((date.Year) % 10);
                r[12] = (byte)(date.Hour / 10);
                r[13] = (byte)(date.Hour % 10);
                r[14] = (byte)(date.Minute / 10);
                r[15] = (byte)(date.Minute % 10);
                r[16] = (byte)(date.Second / 10);
                r[17] = (byte)(date.Second % 10);
            }

            // Each byte is logged, followed by a "Protocol" tag entry.
            for (int i = 0; i < r.Length; i++)
            {
                _gui._logger.SetLogText(r[i], Color.GreenYellow, LoggerId.pcOut);
                _gui._logger.SetLogText("Protocol", Color.GreenYellow, LoggerId.pcOut, true);
            }

            return r;
        }

        /// <summary>
        /// 19-byte request: three 254 bytes, the panel number, the same 14 clock digits as the
        /// startup header, and a closing 255.
        /// </summary>
        private byte[] getRequestConfigProtocol()
        {
            Functions.LogMethod("Transmitter");
            byte[] r = new byte[19];
            DateTime date = DateTime.Now;
            r[0] = 254;                             // FE
            r[1] = 254;                             // FE
            r[2] = 254;                             // FE
            r[3] = (byte)_gui.getPanelNo();        // panelno
            r[4] = (byte)((date.Day / 10));
            r[5] = (byte)((date.Day % 10));
            r[6] = (byte)(date.Month / 10);
            r[7] = (byte)((date.Month % 10));
            r[8] = (byte)((date.Year / 1000));
            r[9] = (byte)((date.Year / 100) % 10);
            r[10] = (byte)((date.Year % 100) / 10);
            r[11] = (byte)((date.Year) % 10);
            r[12] = (byte)((date.Hour / 10));
            r[13] = (byte)((date.Hour % 10));
            r[14] = (byte)((date.Minute / 10));
            r[15] = (byte)((date.Minute % 10));
            r[16] = (byte)((date.Second / 10));
            r[17] = (byte)((date.Second % 10));
            r[18] = 255;
            for (int i = 0; i < r.Length; i++)
            {
                _gui._logger.SetLogText(r[i], Color.GreenYellow, LoggerId.pcOut);
                _gui._logger.SetLogText("Protocol", Color.GreenYellow, LoggerId.pcOut, true);
            }
            return r;
        }
        /// <summary>
        /// Same 19-byte framing as the date request, but bytes 4 to 7 hold 'D', 'M', 'H' and 11 in
        /// place of the day and month digits; year, hour, minute and second follow as before.
        /// </summary>
        private byte[] getRequestConfigProtocolDMT()
        {
            Functions.LogMethod("Transmitter");
            byte[] r = new byte[19];
            DateTime date = DateTime.Now;
            r[0] = 254;                             // FE
            r[1] = 254;                             // FE
            r[2] = 254;                             // FE
            r[3] = (byte)_gui.getPanelNo();        // panelno

            r[4] = (byte)'D';
            r[5] = (byte)'M';
            r[6] = (byte)'H';
            r[7] = 11;

            r[8] = (byte)((date.Year / 1000));
            r[9] = (byte)((date.Year / 100) % 10);
            r[10] = (byte)((date.Year % 100) / 10);
            r[11] = (byte)((date.Year) % 10);
            r[12] = (byte)((date.Hour / 10));
            r[13] = (byte)((date.Hour % 10));
            r[14] = (byte)((date.Minute / 10));
            r[15] = (byte)((date.Minute % 10));
            r[16] = (byte)((date.Second / 10));
            r[17] = (byte)((date.Second % 10));
            r[18] = 255;
            for (int i = 0; i < r.Length; i++)
            {
                _gui._logger.SetLogText(r[i], Color.GreenYellow, LoggerId.pcOut);
                _gui._logger.SetLogText("Protocol", Color.GreenYellow, LoggerId.pcOut, true);
            }
            return r;
        }

        /// <summary>
        /// Logs one incoming byte. Bytes at even counts use logColor; bytes at odd counts use two
        /// thirds of each channel with integer division, so 255 becomes 255/3*2 = 170.
        /// </summary>
        private void byteReceived(int b)
        {
            Functions.LogMethod("Transmitter");
            // (n + p) % p equals n % p, so with packetSize 16 the colour flips at counts 0, 16, 32
            // and so on.
            if ((receivedByteNo + Settings.packetSize) % Settings.packetSize == 0)
                logColor = Color.FromArgb(255 - logColor.R, 255 - logColor.G, 255 - logColor.B);
            if (receivedByteNo % 2 == 0)
                _gui._logger.SetLogText(b, logColor, LoggerId.pcIn);
            else
                _gui._logger.SetLogText(b, Color.FromArgb(logColor.R / 3 * 2, logColor.G / 3 * 2, logColor.B / 3 * 2), LoggerId.pcIn);
            receivedByteNo++;
        }

        /// <summary>
        /// Writes one packet: start byte 253, packetSize data bytes padded with 252 past the list
        /// end, a one-byte checksum, then 255 if no bytes remain or 254 otherwise. Example with 20
        /// bytes and packetSize 16: the first packet carries bytes 0 to 15 and ends with 254; the
        /// second carries bytes 16 to 19 plus twelve 252s and ends with 255.
        /// </summary>
        private void sendStep(bool resend)
        {
            System.Threading.Thread.Sleep(10);
            Functions.LogMethod("Transmitter");
            if (!resend)
            {
                _gui.UpdateProgressBar();
            }

            // A resend steps the index back one packet so the same slice is rebuilt; only fresh
            // packets advance the progress bar.
            if (resend)
            {
                lastIndexOfByteList -= Settings.packetSize;
                _gui._logger.SetLogText("!!!RESEND!!!", Color.Red, LoggerId.pcOut, true);
            }

            byte[] bytesToSend = new byte[Settings.packetSize];
            if (port.IsOpen)
            {
                #region send packet
                // The inner loop fills the rest with padding and leaves i at packetSize, which
                // also ends the outer loop.
                for (int i = 0; i < Settings.packetSize; i++)
                {
                    if (lastIndexOfByteList + i < byteListToSend.Count)
                        bytesToSend[i] = byteListToSend[lastIndexOfByteList + i];
                    else
                        for (; i < Settings.packetSize; i++)
                        {
                            bytesToSend[i] = 252;
                        }
                }

                #region send start byte
                byte[] startByte = new byte[1];
                startByte[0] = 253;
                // Each write has its own catch, so after a failed write the later parts of the
                // packet are still attempted.
                try
                {
                     
                    _gui._logger.SetLogText(startByte[0], Color.Blue, LoggerId.pcOut);
                    _gui._logger.SetLogText("Start", Color.Blue, LoggerId.pcOut, true);
                    port.Write(startByte, 0, 1);
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                #endregion

                #region send data
                try
                {
                    for (int i = 0; i < bytesToSend.Length; i++)
                    {
                        if (!resend)
                        {
                            _gui._logger.SetLogText(bytesToSend[i], Color.AntiqueWhite, LoggerId.pcOut);
                            _gui._logger.SetLogText("Data", Color.AntiqueWhite, LoggerId.pcOut, true);
                        }
                        else
                        {
                            _gui._logger.SetLogText(bytesToSend[i], Color.Red, LoggerId.pcOut);
                            _gui._logger.SetLogText("Data Resend", Color.Red, LoggerId.pcOut, true);
                        }
                    }
                    port.Write(bytesToSend, 0, Settings.packetSize);
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                #endregion

                #region send checksum
                // Byte addition wraps, so the checksum is the sum of all data bytes, padding
                // included, modulo 256; 200 plus 100 gives 44.
                byte[] checkSum = new byte[1];
                for (int i = 0; i < Settings.packetSize; i++)
                    checkSum[0] += bytesToSend[i];
                try
                {
                    _gui._logger.SetLogText(checkSum[0], Color.Blue, LoggerId.pcOut);
                    _gui._logger.SetLogText("CheckSum", Color.Blue, LoggerId.pcOut, true);
                    port.Write(checkSum, 0, 1);
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                #endregion

                #region send 0xFF if termination
                // son paket ise bunu yolla, end olduğunu karşı tarafa bildir
                lastIndexOfByteList += Settings.packetSize;

                // The index has already moved past this packet, so isLastPacket reports whether
                // any bytes remain after it.
                byte[] termination = new byte[1];
                if (isLastPacket())
                    termination[0] = 255;
                else
                    termination[0] = 254;

                try
                {
                    _gui._logger.SetLogText(termination[0], Color.Blue, LoggerId.pcOut);
                    _gui._logger.SetLogText("Termination", Color.Blue, LoggerId.pcOut, true);
                    port.Write(termination, 0, 1);
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                #endregion
                #endregion
            }
        }

        /// <summary>
        /// Writes FE FE 65, then one 17-byte block per 16 list bytes led by FD, then a single FF,
        /// with no handshake. Afterwards it resets or asks the GUI to close depending on the
        /// checkbox, and reports completion only if every write succeeded.
        /// </summary>
        private void sendMahyaCubuk()
        {
            Functions.LogMethod("Transmitter");
            if (port.IsOpen)
            {
                byte[] startbytes = new byte[3];
                startbytes[0] = 0xFE;
                startbytes[1] = 0xFE;
                startbytes[2] = 0x65;
                bool yazildi = false;

                try
                {
                    port.Write(startbytes, 0, startbytes.Length);

                    // Example: 20 bytes give two blocks, the second holding bytes 16 to 19 and
                    // twelve FF bytes.
                    for (int i = 0; i < byteListToSend.Count; i += 16)
                    {
                        byte[] sendBytes = new byte[17];
                        sendBytes[0] = 0xFD;
                        for (int j = 0; j < 16; j++)
                        {
                            try
                            {
                                // The list indexer throws past Count, and the catch turns each
                                // such slot into FF padding.
                                sendBytes[j + 1] = byteListToSend[i + j];
                            }
                            catch
                            {
                                sendBytes[j + 1] = 0xFF;
                            }
                        }

                        port.Write(sendBytes, 0, sendBytes.Length);
                    }

                    port.Write(new byte[] { 0xFF }, 0, 1);
                    yazildi = true;
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                if (_gui.checkBoxAllwaysOpen.Checked)
                    reset();
                else
                    _gui.setClosePortSignal(true);
                if (yazildi)
                    sendComplete();
                errorCount = 0;
            }
        }

        /// <summary>
        /// Writes the startup header unless noStart, then the list one byte per Write call, with a
        /// trailing 255 only when a header was sent. Completion handling matches sendMahyaCubuk.
        /// </summary>
        private void sendPlain(int startupbyte, bool noStart = false)
        {
            Functions.LogMethod("Transmitter");
            if (port.IsOpen)
            {
                // An empty array makes the header write send nothing when noStart is true.
                byte[] startbytes = new byte[0];
                if (!noStart)
                    startbytes = getStartupProtocol(programDATA, startupbyte);
                bool yazildi = false;
                try
                {
                    port.Write(startbytes, 0, startbytes.Length);

                    byte[] bytes = new byte[byteListToSend.Count + 1];
                    for (int i = 0; i < byteListToSend.Count; i++)
                    {
                        bytes[i] = byteListToSend[i];
                        _gui._logger.SetLogText(bytes[i], Color.Orange, LoggerId.pcOut);
                        _gui._logger.SetLogText(" No Protocol", Color.Orange, LoggerId.pcOut, true);
                    }
                    if (!noStart)
                    {
                        bytes[byteListToSend.Count] = 255;
                        _gui._logger.SetLogText(255, Color.Blue, LoggerId.pcOut);
                        _gui._logger.SetLogText(" No Protocol End", Color.Blue, LoggerId.pcOut, true);
                    }

                    // The array is always Count + 1 long, so the final slot is written too: 255
                    // after a header, 0 when noStart left it unset.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        port.Write(bytes, i, 1);
                    }
                    yazildi = true;
                }
                catch (Exception)
                {
                    Functions.showUserAlert("Buffer Write Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                if (_gui.checkBoxAllwaysOpen.Checked)
                    reset();
                else
                    _gui.setClosePortSignal(true);
                if (yazildi)
                    sendComplete();
                errorCount = 0;
            }
        }

        /// <summary>
        /// Returns the shared transfer state to idle, re-enables the send buttons and zeroes the
        /// progress bar. Called before a handshake send, after a finished transfer and on every
        /// close path.
        /// </summary>
        private void reset()
        {
            Functions.LogMethod("Transmitter");
            sonlandir = false;
            protocolAccepted = false;
            _gui.DisableSendButtons(false);
            lastIndexOfByteList = 0;

            _gui.ZeroProgressBar();
            transmitting = false;
            errorCount = 0;
        }

        /// <summary>
        /// Waits 200 ms, then reads with 5 ms pauses until no bytes are waiting. The bytes are
        /// decoded as ASCII, where values above 127 become '?', and the text goes to
        /// configDataReceived. A longer gap in the reply ends the read early, and later bytes are
        /// left for another handler call. A read error is shown in a message box and reading
        /// continues.
        /// </summary>
        private void port_DataReceived_Config(object sender, SerialDataReceivedEventArgs e)
        {
            System.Threading.Thread.Sleep(200);
            List<byte> configData = new List<byte>();
            if (port.IsOpen)
            {
                while (port.IsOpen)
                {
                    System.Threading.Thread.Sleep(5);
                    try
                    {
                        if (port.BytesToRead == 0)
                            break;
                        configData.Add((byte)port.ReadByte());
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
                app.configDataReceived(System.Text.Encoding.ASCII.GetString(configData.ToArray()));
            }
        }

        /// <summary>
        /// First stage: when not transmitting, reads text lines and forwards each to dataReceived;
        /// ReadLine waits up to 500 ms for a newline, and any exception is swallowed. Second stage:
        /// unless the protocol is disabled or closing, reads reply bytes one by one. 84 starts the
        /// transfer, 68 sends the next packet or finishes after the last, and 69 resends the last
        /// packet. Bytes matching no branch are read and dropped.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Functions.LogMethod("Transmitter");
            try
            {
                // While transmitting, bytes are left for the handshake loop below instead of being
                // read as text.
                if (port.IsOpen && !transmitting)
                {
                    while (port.BytesToRead > 0)
                    {
                        string s = port.ReadLine();
                        Console.WriteLine(s);
                        app.dataReceived(s);
                    }
                }
            }
            catch { }

            // protocol disable
            if (_gui.isProtocolDisabled())
                return;

            // port kapanacaksa artık okumaya gerek kalmasın
            if (sonlandir)
                return;

            Boolean goout = false;
            int b;
            if (port.IsOpen)
            {
                while (!sonlandir && !goout && port.IsOpen)
                {
                    #region read byte

                    try
                    {
                        if (port.BytesToRead == 0)
                            break;
                        b = port.ReadByte();
                    }
                    catch (Exception)
                    {
                        // A read failure ends the loop; b = 0 matches no branch.
                        Functions.showUserAlert("Buffer Read Error", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        goout = true;
                        b = 0;
                    }

                    #endregion
                    // 84 counts only before acceptance, and 68 is split by isLastPacket, so a
                    // stray 84 later in the transfer is ignored.
                    if (!protocolAccepted && (byte)b == 84) //T acceptance
                    {
                        lastValidDataTime = DateTime.Now.Second;
                        protocolAccepted = true;
                        _gui._logger.SetLogText(b, Color.Orange, LoggerId.pcIn);
                        _gui._logger.SetLogText("Protocol kabul geldi ", Color.Orange, LoggerId.pcIn, true);
                        sendStep(false);
                    }
                    else if (protocolAccepted && 68 == b && !isLastPacket())//D Checksum true receive
                    {
                        lastValidDataTime = DateTime.Now.Second;
                        _gui._logger.SetLogText(b, Color.Purple, LoggerId.pcIn);
                        _gui._logger.SetLogText("CheckSum dogru alindi, Yeni data yollanacak ", Color.Purple, LoggerId.pcIn, true);
                        sendStep(false);
                        errorCount = 0;
                    }
                    else if (protocolAccepted && 69 == b) // acknowledge message for checksum error
                    {
                        lastValidDataTime = DateTime.Now.Second;
                        _gui._logger.SetLogText(b, Color.Purple, LoggerId.pcIn);
                        _gui._logger.SetLogText("CheckSum error alindi, Yeniden yollanacak ", Color.Purple, LoggerId.pcIn, true);
                        // Waits 220 ms before resending the packet.
                        System.Threading.Thread.Sleep(220);
                        sendStep(true);
                        errorCount++;
                        // Triggers on the 41st error without a good reply in between; the transfer
                        // is not stopped here, only the close signal and alert are raised.
                        if (errorCount > 40)
                        {
                            _gui.setClosePortSignal(true);
                            Functions.showUserAlert("40 times transmission error.", "Bağlantı Hatası", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // Leaves this call right after a resend, so further queued bytes are not
                        // read in it.
                        return;
                    }
                    else if (protocolAccepted && b == 68 && isLastPacket()) // son paket alındı
                    {
                        lastValidDataTime = DateTime.Now.Second;
                        _gui._logger.SetLogText(b, Color.Purple, LoggerId.pcIn);
                        _gui._logger.SetLogText("CheckSum dogru alindi, SON PAKET ", Color.Purple, LoggerId.pcIn, true);
                        // With the checkbox set the port stays open and is reset for the next
                        // send; otherwise the GUI is asked to close it.
                        if (_gui.checkBoxAllwaysOpen.Checked)
                            reset();
                        else
                            _gui.setClosePortSignal(true);
                        sendComplete();
                        errorCount = 0;
                        // Stops reading after the final acknowledgement.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reached from the plain path, the mahyacubuk path and the final handshake
        /// acknowledgement, each only on success.
        /// </summary>
        private void sendComplete()
        {
            Functions.LogMethod("Transmitter");
            app.sendComplete();
        }

        /// <summary>
        /// The index grows in packetSize steps and usually overshoots: 20 bytes with packetSize 16
        /// end at 32, which is at least 20. An empty list counts as last from the start.
        /// </summary>
        private bool isLastPacket()
        {
            return lastIndexOfByteList >= byteListToSend.Count;

        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes by the caller appear in
        /// the next send.
        /// </summary>
        private void setByteList(List<byte> _byteListToSend)
        {
            byteListToSend = _byteListToSend;
        }

        /// <summary>
        /// Each item is cast to KeyValuePair&lt;string, string&gt;, and its Value is used as the
        /// port name on a fresh SerialPort with 300 ms timeouts. The startup header is written, and
        /// a 'T' reply marks the item as found. Five 0xFF bytes are then written, the port is
        /// closed and the item is returned. Any other byte, a timeout or a failed cast closes the
        /// port and moves on. If no port answers, the method sleeps 5 seconds and returns null.
        /// </summary>
        public object detectPort(ComboBox.ObjectCollection oc)
        {
            _gui.Cursor = Cursors.WaitCursor;
            foreach (object obj in oc)
            {
                SerialPort _port1 = new SerialPort("-", 9600, Parity.None, 8, StopBits.One);
                try
                {
                    _port1.ReadTimeout = 300;
                    _port1.WriteTimeout = 300;

                    // If opening fails silently, ReadByte on the closed port throws, and the catch
                    // below moves to the next item.
                    openPortForDetection(((KeyValuePair<string, string>)obj).Value, _port1);
                    sendDetectionData(_port1);

                    if (_port1.ReadByte() == 'T')
                    {
                        System.Threading.Thread.Sleep(300);
                        byte[] endOfProtocol = new byte[5];
                        endOfProtocol[0] = 0xFF;
                        endOfProtocol[1] = 0xFF;
                        endOfProtocol[2] = 0xFF;
                        endOfProtocol[3] = 0xFF;
                        endOfProtocol[4] = 0xFF;
                        try
                        {
                            _port1.Write(endOfProtocol, 0, endOfProtocol.Length);
                        }
                        catch { }
                        closePortDetection(_port1);
                        _gui.Cursor = Cursors.Default;
                        return obj;
                    }

                    closePortDetection(_port1);
                }
                catch
                {
                    closePortDetection(_port1); //cevap gelmezse ReadByte zaman aşımı verir; port açık kalmasın
                }
            }
            // This 5-second block happens only when no port answered, with the wait cursor still
            // shown.
            System.Threading.Thread.Sleep(5000);
            _gui.Cursor = Cursors.Default;
            return null;
        }
        /// <summary>
        /// Swallows every error; the caller sees a failed open only when the later read throws.
        /// </summary>
        private void openPortForDetection(String s, SerialPort _port1)
        {
            try
            {
                _port1.PortName = s;
                _port1.BaudRate = _gui.getBaudRate();
                _port1.Open();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sleep, discard and close sequence as closePort, but silent and without reset(), so
        /// the GUI and transfer state are left untouched.
        /// </summary>
        public void closePortDetection(SerialPort _port)
        {
            if (_port.IsOpen)
            {
                try
                {
                    System.Threading.Thread.Sleep(400);
                    _port.DiscardOutBuffer();
                    _port.DiscardInBuffer();
                }
                catch { }
                try
                {
                    System.Threading.Thread.Sleep(350);
                    _port.Close();
                    System.Threading.Thread.Sleep(300);
                }
                catch { }
            }
        }
        /// <summary>
        /// Waits 200 ms after opening, then writes only the 18-byte header without the 0x55/0xAA
        /// preamble. The startup byte comes from the "BaslangicByte" setting via Functions.getint;
        /// write errors are ignored, so detection rests on the read.
        /// </summary>
        private void sendDetectionData(SerialPort _port1)
        {
            Functions.LogMethod("Transmitter");
            System.Threading.Thread.Sleep(200);
            if (_port1.IsOpen)
            {
                byte[] startupProtocol = getStartupProtocol(programDATA, Functions.getint("BaslangicByte"));
                try
                {
                    _port1.Write(startupProtocol, 0, startupProtocol.Length);
                }
                catch
                { }
            }
        }

        #endregion
    }
}
