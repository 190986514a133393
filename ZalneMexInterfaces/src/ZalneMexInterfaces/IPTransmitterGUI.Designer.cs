namespace ZalneMex
{
    partial class IPTransmitterGUI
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
            this.button1 = new System.Windows.Forms.Button();
            this.listBoxIP = new System.Windows.Forms.CheckedListBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelEnc = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.labelProtocol = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(4, 229);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(144, 28);
            this.button1.TabIndex = 0;
            this.button1.Text = "Gönder";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // listBoxIP
            // 
            this.listBoxIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.listBoxIP.FormattingEnabled = true;
            this.listBoxIP.Location = new System.Drawing.Point(4, 41);
            this.listBoxIP.Margin = new System.Windows.Forms.Padding(4);
            this.listBoxIP.Name = "listBoxIP";
            this.listBoxIP.Size = new System.Drawing.Size(145, 147);
            this.listBoxIP.TabIndex = 1;
            this.listBoxIP.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listBoxIP_ItemCheck);
            this.listBoxIP.MouseLeave += new System.EventHandler(this.listBoxIP_MouseLeave);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(6, 5);
            this.buttonAdd.Margin = new System.Windows.Forms.Padding(4);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(67, 28);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Ekle";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new System.Drawing.Point(82, 5);
            this.buttonRemove.Margin = new System.Windows.Forms.Padding(4);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(67, 28);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Sil";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelEnc
            // 
            this.labelEnc.AutoSize = true;
            this.labelEnc.ForeColor = System.Drawing.Color.Lime;
            this.labelEnc.Location = new System.Drawing.Point(73, 277);
            this.labelEnc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelEnc.Name = "labelEnc";
            this.labelEnc.Size = new System.Drawing.Size(13, 13);
            this.labelEnc.TabIndex = 4;
            this.labelEnc.Text = "_";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(4, 260);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(144, 28);
            this.button2.TabIndex = 5;
            this.button2.Text = "Pano Bul";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // labelProtocol
            // 
            this.labelProtocol.AutoSize = true;
            this.labelProtocol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.labelProtocol.ForeColor = System.Drawing.Color.Red;
            this.labelProtocol.Location = new System.Drawing.Point(5, 203);
            this.labelProtocol.Name = "labelProtocol";
            this.labelProtocol.Size = new System.Drawing.Size(55, 13);
            this.labelProtocol.TabIndex = 58;
            this.labelProtocol.Text = "Tek Yön";
            this.labelProtocol.Visible = false;
            // 
            // IPTransmitterGUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labelProtocol);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labelEnc);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listBoxIP);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "IPTransmitterGUI";
            this.Size = new System.Drawing.Size(153, 300);
            this.Load += new System.EventHandler(this.IPTransmitterGUI_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckedListBox listBoxIP;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Label labelEnc;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label labelProtocol;
    }
}
