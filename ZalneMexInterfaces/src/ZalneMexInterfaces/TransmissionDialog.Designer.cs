namespace ZalneMex
{
    partial class TransmissionDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.caption = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // caption
            // 
            this.caption.Dock = System.Windows.Forms.DockStyle.Top;
            this.caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.caption.Name = "caption";
            this.caption.Size = new System.Drawing.Size(320, 24);
            this.caption.TabIndex = 0;
            this.caption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 1;
            // 
            // TransmissionDialog
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.caption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TransmissionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gönderiliyor...";
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Label caption;
        public System.Windows.Forms.Panel panel1;
    }
}
