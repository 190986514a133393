/*
 * An empty WinForms user control: the constructor only creates a component container and sets
 * font-based scaling, and Dispose releases that container before disposing the base control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Timers;
using System.Windows.Forms;
using Utils;

namespace MidApp
{
    public class TextPreparer : UserControl
    {
        private IContainer components;

        public TextPreparer()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
