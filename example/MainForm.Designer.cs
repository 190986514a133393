namespace Example
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBox = new MyExtRichTextBox.MyExtRichTextBox();
            this.transmitterGUI1 = new TransmitterLib.TransmitterGUI();
            this.ipTransmitterGUI1 = new ZalneMex.IPTransmitterGUI();
            this.checkBoxTekYon = new System.Windows.Forms.CheckBox();
            this.checkBoxMahyaCubuk = new System.Windows.Forms.CheckBox();
            this.buttonLog = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.textBox.Location = new System.Drawing.Point(12, 12);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(300, 250);
            this.textBox.TabIndex = 0;
            this.textBox.Text = "Hoş geldiniz";
            // 
            // transmitterGUI1
            // 
            this.transmitterGUI1.Location = new System.Drawing.Point(320, 12);
            this.transmitterGUI1.Name = "transmitterGUI1";
            this.transmitterGUI1.Size = new System.Drawing.Size(143, 279);
            this.transmitterGUI1.TabIndex = 1;
            // 
            // ipTransmitterGUI1
            // 
            this.ipTransmitterGUI1.Location = new System.Drawing.Point(470, 12);
            this.ipTransmitterGUI1.Name = "ipTransmitterGUI1";
            this.ipTransmitterGUI1.Size = new System.Drawing.Size(153, 300);
            this.ipTransmitterGUI1.TabIndex = 2;
            // 
            // checkBoxTekYon
            // 
            this.checkBoxTekYon.AutoSize = true;
            this.checkBoxTekYon.Location = new System.Drawing.Point(12, 270);
            this.checkBoxTekYon.Name = "checkBoxTekYon";
            this.checkBoxTekYon.TabIndex = 3;
            this.checkBoxTekYon.Text = "Tek Yön";
            this.checkBoxTekYon.CheckedChanged += new System.EventHandler(this.checkBoxTekYon_CheckedChanged);
            // 
            // checkBoxMahyaCubuk
            // 
            this.checkBoxMahyaCubuk.AutoSize = true;
            this.checkBoxMahyaCubuk.Location = new System.Drawing.Point(100, 270);
            this.checkBoxMahyaCubuk.Name = "checkBoxMahyaCubuk";
            this.checkBoxMahyaCubuk.TabIndex = 4;
            this.checkBoxMahyaCubuk.Text = "Mahya Çubuk";
            this.checkBoxMahyaCubuk.CheckedChanged += new System.EventHandler(this.checkBoxMahyaCubuk_CheckedChanged);
            // 
            // buttonLog
            // 
            this.buttonLog.Location = new System.Drawing.Point(237, 266);
            this.buttonLog.Name = "buttonLog";
            this.buttonLog.Size = new System.Drawing.Size(75, 23);
            this.buttonLog.TabIndex = 5;
            this.buttonLog.Text = "Log";
            this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 440);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.transmitterGUI1);
            this.Controls.Add(this.ipTransmitterGUI1);
            this.Controls.Add(this.checkBoxTekYon);
            this.Controls.Add(this.checkBoxMahyaCubuk);
            this.Controls.Add(this.buttonLog);
            this.Name = "MainForm";
            this.Text = "Sydebex";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public MyExtRichTextBox.MyExtRichTextBox textBox;
        public TransmitterLib.TransmitterGUI transmitterGUI1;
        public ZalneMex.IPTransmitterGUI ipTransmitterGUI1;
        public System.Windows.Forms.CheckBox checkBoxTekYon;
        public System.Windows.Forms.CheckBox checkBoxMahyaCubuk;
        private System.Windows.Forms.Button buttonLog;
    }
}
