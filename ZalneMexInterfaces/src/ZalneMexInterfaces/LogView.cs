/*
 * Hosts a rich text box used as a coloured log that can be written from worker threads.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalneMex
{
    public partial class LogView : UserControl
    {
        public LogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls from another thread are re-posted to the UI thread with BeginInvoke, and any
        /// exception is swallowed.
        /// </summary>
        public void SetLogText(string text, Color color)
        {
            try
            {
                if (myExtRichTextBox1.InvokeRequired)
                {
                    SetTextCallback stc = new SetTextCallback(SetLogText);
                    this.BeginInvoke(stc, new object[] { text, color });
                }
                else
                {
                    myExtRichTextBox1.SelectionColor = color;
                    myExtRichTextBox1.AppendText(text);
                }
            }
            catch {; }
        }
        private delegate void SetTextCallback(string text, Color c);
    }
}
