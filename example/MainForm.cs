/*
 * Form that turns the text box contents into a byte list and hands it to either a serial
 * transmitter or an IP transmitter, logging progress in logView1. Both send paths build a new list
 * through prepareText and stop before transmitting when preparation fails. The listener callbacks
 * only append coloured lines to the same log, and the checkboxes reconfigure both transmitter
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TransmitterLib;
using Utils;
using ZalneMex;

namespace Example
{
    /// <summary>
    /// Tabela programının yerini tutan örnek: metni hazırlar, seri ve IP vericilerine verir
    /// </summary>
    public partial class MainForm : Form, iComTransmitterListener, iIPTransmitterListener
    {
        /// <summary>
        /// Created with the form and docked at the bottom by the constructor, after the IP control
        /// has been given a reference to it.
        /// </summary>
        public LogView logView1 = new LogView();

        public MainForm()
        {
            InitializeComponent();
            transmitterGUI1.prepare(this);
            // The IP control receives the log view directly; the serial control receives only the
            // form.
            ipTransmitterGUI1.prepare(this, logView1, true, false);
            logView1.Dock = DockStyle.Bottom;
            logView1.Height = 120;
            logView1.Visible = true;
        }

        /// <summary>
        /// Metin kutusundaki yazıyı panonun byte'larına çevirir
        /// </summary>
        public bool prepareText(ref List<byte> byteListToSend)
        {
            Functions.LogMethod("MainForm");
            // The preparer fills byteListToSend through ref, using fixed colour, layering and size
            // settings; a false result leads to a red log line and no send.
            if (new DataPreparer.DataPreparer().prepareTextData(textBox, newcolorMode.TriColor, ColorLayering.Layer1, LayeringStyle.FullPWM,
                    ref byteListToSend, "10", "5", 16, 16, true))
                return true;
            logView1.SetLogText("Hatalı renk etiketi.\n", Color.Red);
            return false;
        }

        public void sendDATA()
        {
            Functions.LogMethod("MainForm");
            List<byte> bytes = new List<byte>();
            if (!prepareText(ref bytes))
                return;
            // The list is stored on the transmitter before send is called with its byte count and
            // the "BaslangicByte" setting.
            transmitterGUI1._transmitter.byteListToSend = bytes;
            transmitterGUI1._transmitter.send(bytes.Count, false, Functions.getint("BaslangicByte"));
        }

        public void sendDATAIP()
        {
            Functions.LogMethod("MainForm");
            List<byte> bytes = new List<byte>();
            if (!prepareText(ref bytes))
                return;
            ipTransmitterGUI1.byteListToSend = bytes;
            ipTransmitterGUI1.sendWithTMD();
        }

        public void sendComplete()
        {
            logView1.SetLogText("Gönderim tamamlandı.\n", Color.Green);
        }

        public void configDataReceived(string receivedData)
        {
            logView1.SetLogText("Pano ayarı: " + receivedData + "\n", Color.Blue);
        }

        public void dataReceived(string s)
        {
            logView1.SetLogText(s + "\n", Color.Black);
        }

        private void checkBoxTekYon_CheckedChanged(object sender, EventArgs e)
        {
            transmitterGUI1.noProtocol(checkBoxTekYon.Checked);
            // The IP control is prepared again on every toggle, now with the checkbox state as its
            // last flag.
            ipTransmitterGUI1.prepare(this, logView1, false, checkBoxTekYon.Checked);
            logView1.Visible = true;
        }

        private void checkBoxMahyaCubuk_CheckedChanged(object sender, EventArgs e)
        {
            transmitterGUI1.mahyaCubuk(checkBoxMahyaCubuk.Checked);
        }

        private void buttonLog_Click(object sender, EventArgs e)
        {
            transmitterGUI1._logger.Show();
        }
    }
}
