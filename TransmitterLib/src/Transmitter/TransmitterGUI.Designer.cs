namespace TransmitterLib
{
    partial class TransmitterGUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ConnectionGroupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.portLabel = new System.Windows.Forms.Label();
            this.ComSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.buttonRequestConfig2 = new System.Windows.Forms.Button();
            this.SendButton = new System.Windows.Forms.Button();
            this.buttonRequestConfig = new System.Windows.Forms.Button();
            this.sendProgressBar = new System.Windows.Forms.ProgressBar();
            this.labelRemainingTime = new System.Windows.Forms.Label();
            this.labelProtocol = new System.Windows.Forms.Label();
            this.checkBoxAllwaysOpen = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelPanelNo = new System.Windows.Forms.Label();
            this.baudRateLabel = new System.Windows.Forms.Label();
            this.BaudRateComboBox = new System.Windows.Forms.ComboBox();
            this.panelNoTextBox = new System.Windows.Forms.TextBox();
            this.buttonFindPort = new System.Windows.Forms.Button();
            this.ConnectionGroupBox2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConnectionGroupBox2
            // 
            this.ConnectionGroupBox2.Controls.Add(this.tableLayoutPanel1);
            this.ConnectionGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConnectionGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.ConnectionGroupBox2.Margin = new System.Windows.Forms.Padding(0);
            this.ConnectionGroupBox2.Name = "ConnectionGroupBox2";
            this.ConnectionGroupBox2.Padding = new System.Windows.Forms.Padding(0);
            this.ConnectionGroupBox2.Size = new System.Drawing.Size(143, 279);
            this.ConnectionGroupBox2.TabIndex = 54;
            this.ConnectionGroupBox2.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35.52124F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 64.47877F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(143, 266);
            this.tableLayoutPanel1.TabIndex = 64;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.portLabel);
            this.panel1.Controls.Add(this.ComSelectionComboBox);
            this.panel1.Controls.Add(this.buttonRequestConfig2);
            this.panel1.Controls.Add(this.SendButton);
            this.panel1.Controls.Add(this.buttonRequestConfig);
            this.panel1.Controls.Add(this.sendProgressBar);
            this.panel1.Controls.Add(this.labelRemainingTime);
            this.panel1.Controls.Add(this.labelProtocol);
            this.panel1.Controls.Add(this.checkBoxAllwaysOpen);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 94);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(143, 172);
            this.panel1.TabIndex = 0;
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(18, 4);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(26, 13);
            this.portLabel.TabIndex = 39;
            this.portLabel.Text = "Port";
            // 
            // ComSelectionComboBox
            // 
            this.ComSelectionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ComSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComSelectionComboBox.FormattingEnabled = true;
            this.ComSelectionComboBox.Location = new System.Drawing.Point(18, 19);
            this.ComSelectionComboBox.Name = "ComSelectionComboBox";
            this.ComSelectionComboBox.Size = new System.Drawing.Size(106, 21);
            this.ComSelectionComboBox.TabIndex = 5;
            this.ComSelectionComboBox.SelectedIndexChanged += new System.EventHandler(this.ComSelectionComboBox_SelectedIndexChanged);
            this.ComSelectionComboBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ComSelectionComboBox_MouseClick);
            // 
            // buttonRequestConfig2
            // 
            this.buttonRequestConfig2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F);
            this.buttonRequestConfig2.Location = new System.Drawing.Point(80, 143);
            this.buttonRequestConfig2.Name = "buttonRequestConfig2";
            this.buttonRequestConfig2.Size = new System.Drawing.Size(44, 23);
            this.buttonRequestConfig2.TabIndex = 62;
            this.buttonRequestConfig2.Text = "Cihaz 2 ";
            this.buttonRequestConfig2.UseVisualStyleBackColor = true;
            this.buttonRequestConfig2.Visible = false;
            this.buttonRequestConfig2.Click += new System.EventHandler(this.buttonRequestConfig2_Click);
            // 
            // SendButton
            // 
            this.SendButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SendButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.SendButton.ForeColor = System.Drawing.Color.White;
            this.SendButton.Location = new System.Drawing.Point(18, 53);
            this.SendButton.Name = "SendButton";
            this.SendButton.Size = new System.Drawing.Size(106, 23);
            this.SendButton.TabIndex = 1;
            this.SendButton.Text = "Send";
            this.SendButton.UseVisualStyleBackColor = false;
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // buttonRequestConfig
            // 
            this.buttonRequestConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F);
            this.buttonRequestConfig.Location = new System.Drawing.Point(18, 143);
            this.buttonRequestConfig.Name = "buttonRequestConfig";
            this.buttonRequestConfig.Size = new System.Drawing.Size(44, 23);
            this.buttonRequestConfig.TabIndex = 61;
            this.buttonRequestConfig.Text = "Cihaz 1";
            this.buttonRequestConfig.UseVisualStyleBackColor = true;
            this.buttonRequestConfig.Visible = false;
            this.buttonRequestConfig.Click += new System.EventHandler(this.buttonRequestConfig_Click);
            // 
            // sendProgressBar
            // 
            this.sendProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sendProgressBar.Location = new System.Drawing.Point(18, 114);
            this.sendProgressBar.Name = "sendProgressBar";
            this.sendProgressBar.Size = new System.Drawing.Size(106, 10);
            this.sendProgressBar.TabIndex = 53;
            // 
            // labelRemainingTime
            // 
            this.labelRemainingTime.AutoSize = true;
            this.labelRemainingTime.Location = new System.Drawing.Point(26, 110);
            this.labelRemainingTime.Name = "labelRemainingTime";
            this.labelRemainingTime.Size = new System.Drawing.Size(0, 13);
            this.labelRemainingTime.TabIndex = 59;
            // 
            // labelProtocol
            // 
            this.labelProtocol.AutoSize = true;
            this.labelProtocol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.labelProtocol.ForeColor = System.Drawing.Color.Red;
            this.labelProtocol.Location = new System.Drawing.Point(18, 127);
            this.labelProtocol.Name = "labelProtocol";
            this.labelProtocol.Size = new System.Drawing.Size(55, 13);
            this.labelProtocol.TabIndex = 57;
            this.labelProtocol.Text = "Tek Yön";
            this.labelProtocol.Visible = false;
            // 
            // checkBoxAllwaysOpen
            // 
            this.checkBoxAllwaysOpen.AutoSize = true;
            this.checkBoxAllwaysOpen.Location = new System.Drawing.Point(23, 90);
            this.checkBoxAllwaysOpen.Name = "checkBoxAllwaysOpen";
            this.checkBoxAllwaysOpen.Size = new System.Drawing.Size(102, 17);
            this.checkBoxAllwaysOpen.TabIndex = 58;
            this.checkBoxAllwaysOpen.Text = "Stay Connected";
            this.checkBoxAllwaysOpen.UseVisualStyleBackColor = true;
            this.checkBoxAllwaysOpen.CheckedChanged += new System.EventHandler(this.checkBoxAllwaysOpen_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F);
            this.button2.Location = new System.Drawing.Point(102, 19);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(22, 21);
            this.button2.TabIndex = 63;
            this.button2.Text = "?";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelPanelNo);
            this.panel2.Controls.Add(this.baudRateLabel);
            this.panel2.Controls.Add(this.BaudRateComboBox);
            this.panel2.Controls.Add(this.panelNoTextBox);
            this.panel2.Controls.Add(this.buttonFindPort);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(143, 94);
            this.panel2.TabIndex = 1;
            // 
            // labelPanelNo
            // 
            this.labelPanelNo.AutoSize = true;
            this.labelPanelNo.Location = new System.Drawing.Point(18, 4);
            this.labelPanelNo.Name = "labelPanelNo";
            this.labelPanelNo.Size = new System.Drawing.Size(51, 13);
            this.labelPanelNo.TabIndex = 6;
            this.labelPanelNo.Text = "Panel No";
            // 
            // baudRateLabel
            // 
            this.baudRateLabel.AutoSize = true;
            this.baudRateLabel.Location = new System.Drawing.Point(18, 46);
            this.baudRateLabel.Name = "baudRateLabel";
            this.baudRateLabel.Size = new System.Drawing.Size(55, 13);
            this.baudRateLabel.TabIndex = 38;
            this.baudRateLabel.Text = "BaudRate";
            // 
            // BaudRateComboBox
            // 
            this.BaudRateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BaudRateComboBox.FormattingEnabled = true;
            this.BaudRateComboBox.Location = new System.Drawing.Point(18, 62);
            this.BaudRateComboBox.Name = "BaudRateComboBox";
            this.BaudRateComboBox.Size = new System.Drawing.Size(106, 21);
            this.BaudRateComboBox.TabIndex = 36;
            // 
            // panelNoTextBox
            // 
            this.panelNoTextBox.Location = new System.Drawing.Point(18, 19);
            this.panelNoTextBox.MaxLength = 3;
            this.panelNoTextBox.Name = "panelNoTextBox";
            this.panelNoTextBox.Size = new System.Drawing.Size(51, 20);
            this.panelNoTextBox.TabIndex = 3;
            this.panelNoTextBox.Text = "1";
            // 
            // buttonFindPort
            // 
            this.buttonFindPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.buttonFindPort.Location = new System.Drawing.Point(74, 18);
            this.buttonFindPort.Margin = new System.Windows.Forms.Padding(2);
            this.buttonFindPort.Name = "buttonFindPort";
            this.buttonFindPort.Size = new System.Drawing.Size(50, 23);
            this.buttonFindPort.TabIndex = 60;
            this.buttonFindPort.Text = "Port";
            this.buttonFindPort.UseVisualStyleBackColor = true;
            this.buttonFindPort.Click += new System.EventHandler(this.buttonFindPort_Click);
            // 
            // TransmitterGUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ConnectionGroupBox2);
            this.Name = "TransmitterGUI";
            this.Size = new System.Drawing.Size(143, 279);
            this.ConnectionGroupBox2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox ConnectionGroupBox2;
        private System.Windows.Forms.Label labelProtocol;
        private System.Windows.Forms.Label labelPanelNo;
        private System.Windows.Forms.ProgressBar sendProgressBar;
        public System.Windows.Forms.CheckBox checkBoxAllwaysOpen;
        private System.Windows.Forms.Label labelRemainingTime;
        private System.Windows.Forms.TextBox panelNoTextBox;
        private System.Windows.Forms.ComboBox BaudRateComboBox;
        private System.Windows.Forms.Button SendButton;
        private System.Windows.Forms.ComboBox ComSelectionComboBox;
        private System.Windows.Forms.Label baudRateLabel;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.Button buttonFindPort;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonRequestConfig;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button buttonRequestConfig2;
    }
}
