namespace TransmitterLib
{
    partial class Logger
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.isTest = new System.Windows.Forms.CheckBox();
            this.TestComSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.pcInTextBox = new System.Windows.Forms.RichTextBox();
            this.pcOutTextBox = new System.Windows.Forms.RichTextBox();
            this.simInTextBox = new System.Windows.Forms.RichTextBox();
            this.simOutTextBox = new System.Windows.Forms.RichTextBox();
            this.logTextBox = new System.Windows.Forms.RichTextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.isTest, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.TestComSelectionComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pcInTextBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pcOutTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.simInTextBox, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.simOutTextBox, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.logTextBox, 4, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // isTest
            // 
            this.isTest.AutoSize = true;
            this.isTest.Name = "isTest";
            this.isTest.TabIndex = 0;
            this.isTest.Text = "Test Port";
            this.isTest.UseVisualStyleBackColor = true;
            this.isTest.CheckedChanged += new System.EventHandler(this.isTest_CheckedChanged);
            // 
            // TestComSelectionComboBox
            // 
            this.TestComSelectionComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TestComSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TestComSelectionComboBox.Enabled = false;
            this.TestComSelectionComboBox.Name = "TestComSelectionComboBox";
            this.TestComSelectionComboBox.TabIndex = 1;
            // 
            // pcInTextBox
            // 
            this.pcInTextBox.BackColor = System.Drawing.Color.Black;
            this.pcInTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcInTextBox.Name = "pcInTextBox";
            this.pcInTextBox.TabIndex = 2;
            this.pcInTextBox.Text = "";
            // 
            // pcOutTextBox
            // 
            this.pcOutTextBox.BackColor = System.Drawing.Color.Black;
            this.pcOutTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcOutTextBox.Name = "pcOutTextBox";
            this.pcOutTextBox.TabIndex = 3;
            this.pcOutTextBox.Text = "";
            // 
            // simInTextBox
            // 
            this.simInTextBox.BackColor = System.Drawing.Color.Black;
            this.simInTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simInTextBox.Name = "simInTextBox";
            this.simInTextBox.TabIndex = 4;
            this.simInTextBox.Text = "";
            // 
            // simOutTextBox
            // 
            this.simOutTextBox.BackColor = System.Drawing.Color.Black;
            this.simOutTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simOutTextBox.Name = "simOutTextBox";
            this.simOutTextBox.TabIndex = 5;
            this.simOutTextBox.Text = "";
            // 
            // logTextBox
            // 
            this.logTextBox.BackColor = System.Drawing.Color.Black;
            this.logTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.TabIndex = 6;
            this.logTextBox.Text = "";
            // 
            // Logger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 400);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "Logger";
            this.Text = "pcIn | pcOut | simIn | simOut | log";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Logger_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.CheckBox isTest;
        public System.Windows.Forms.ComboBox TestComSelectionComboBox;
        private System.Windows.Forms.RichTextBox pcInTextBox;
        private System.Windows.Forms.RichTextBox pcOutTextBox;
        private System.Windows.Forms.RichTextBox simInTextBox;
        private System.Windows.Forms.RichTextBox simOutTextBox;
        private System.Windows.Forms.RichTextBox logTextBox;
    }
}
