/*
 * Shows transmitter traffic in a window with one rich text box per LoggerId, plus a checkbox that
 * turns on a test receive port. Text can arrive from any thread, so SetLogText moves it to the
 * window's thread before appending it in colour. When the user closes the window it is only
 * hidden, so the logs stay.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using Utils;

namespace TransmitterLib
{
    /// <summary>
    /// Each value is an index into logBoxes, so the order here must match the array built in the
    /// constructor.
    /// </summary>
    public enum LoggerId
    {
        pcIn = 0,
        pcOut = 1,
        simIn = 2,
        simOut = 3,
        log = 4
    }

    /// <summary>
    /// Vericinin log penceresi: her LoggerId için bir kutu, test portu seçimi
    /// </summary>
    public partial class Logger : Form
    {
        /// <summary>
        /// Running entry number for integer entries; TransmitterGUI resets it to 0 before each
        /// send.
        /// </summary>
        public int counter;
        private TransmitterGUI _gui;
        private RichTextBox[] logBoxes;

        private delegate void SetLogTextDelegate(string text, Color color, LoggerId id, bool newLine);

        public Logger(TransmitterGUI gui)
        {
            Functions.LogMethod("Logger");
            InitializeComponent();
            _gui = gui;
            logBoxes = new RichTextBox[] { pcInTextBox, pcOutTextBox, simInTextBox, simOutTextBox, logTextBox };
            // Reading Handle creates the window handle now, so InvokeRequired and BeginInvoke work
            // before the form is first shown.
            IntPtr handle = Handle; //seri port thread'lerinden gelen yazılar bu pencerenin thread'ine aktarılır
        }

        public RichTextBox getLogTextBox(LoggerId id)
        {
            return logBoxes[(int)id];
        }

        public void SetLogText(int value, Color color, LoggerId id)
        {
            // For counter 5 and value 200 this appends "5: 200 " with no line break and leaves
            // counter at 6.
            SetLogText(counter++ + ": " + value + " ", color, id, false);
        }

        public void SetLogText(string text, Color color, LoggerId id, bool newLine)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the same call on the window's thread without waiting, where
                // InvokeRequired is false and the text is written.
                BeginInvoke(new SetLogTextDelegate(SetLogText), text, color, id, newLine);
                return;
            }
            RichTextBox box = getLogTextBox(id);
            // The caret moves to the end first so that SelectionColor applies to the appended
            // text.
            box.SelectionStart = box.TextLength;
            box.SelectionColor = color;
            box.AppendText(newLine ? text + Environment.NewLine : text);
        }

        private void isTest_CheckedChanged(object sender, EventArgs e)
        {
            Functions.LogMethod("Logger");
            TestComSelectionComboBox.Enabled = isTest.Checked;
            if (isTest.Checked)
                _gui.detectTestPorts();
        }

        private void Logger_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true; //pencere kapanınca da loglar tutulsun
                Hide();
            }
        }
    }
}
