/*
 * A user control that sends data to a panel over a serial port. It collects the port, baud rate
 * and panel number, opens the main Transmitter port and, when the logger's test box is checked, a
 * second simTransmitter port, then calls the listener's sendDATA. prepare must run before anything
 * else, because it creates the Logger, both transmitters and the port list that most methods use.
 * While ports are open, a 10 ms UI timer closes them when the close signal is raised, or when the
 * transmitter stays ten seconds behind its last valid data. Other threads reach the progress bar
 * and send button through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.Win32;
using System.Drawing;
using Utils;

namespace TransmitterLib
{
    public partial class TransmitterGUI : UserControl
    {
        /// <summary>
        /// Created in prepare; null until then.
        /// </summary>
        public Logger _logger;
        public Transmitter _transmitter;
        public simTransmitter _simTransmitter;

        /// <summary>
        /// Overwritten by parsing panelNoTextBox in SendButton_Click and
        /// checkBoxAllwaysOpen_CheckedChanged; valid values are 1 to 254.
        /// </summary>
        private int _panelNo = 1;

        private iComTransmitterListener _iA;

        /// <summary>
        /// Raised through setClosePortSignal and acted on at the next timer tick, so the close runs
        /// on the UI thread.
        /// </summary>
        private bool _closePortSignal;
        public bool _noProtocol;
        public bool mahyacubuk;
        /// <summary>
        /// Once disableSomeItems sets this, enablePortConfig leaves the baud rate and panel number
        /// boxes disabled.
        /// </summary>
        private bool someItemsDisabled;
        private System.Windows.Forms.Timer Clock1;
        /// <summary>
        /// Set by showProgressbarExternally and closed by the timer when the close signal is
        /// handled.
        /// </summary>
        private Form progressForm;
        private DateTime lastPacketDate;
        /// <summary>
        /// -1 means no override; any other value replaces the panel number for the next send only.
        /// </summary>
        private int oneTimePanelNo = -1;
        public TransmitterGUI()
        {
            Functions.LogMethod("TransmitterGUI");
            InitializeComponent();
            prepareLangs();

            Clock1 = new System.Windows.Forms.Timer();
            // The timer is only started in OpenPorts and stopped in ClosePorts.
            Clock1.Interval = 10;
            Clock1.Tick += new System.EventHandler(Timer_Tick);
        }
        ~TransmitterGUI()
        {
            Functions.LogMethod("TransmitterGUI");
            Clock1.Dispose();
        }
        private void Timer_Tick(Object sender, EventArgs eArgs)
        {
            if (sender == Clock1)
            {
                processTimer();
            }
        }
        public void disableSomeItems()
        {
            Functions.LogMethod("TransmitterGUI");
            someItemsDisabled = true;
            panelNoTextBox.Enabled = false;
            BaudRateComboBox.Enabled = false;
        }
        private void processTimer()
        {


            if (_closePortSignal)
            {
                ClosePorts();
                // Closing the form ends the modal ShowDialog call in showProgressbarExternally.
                if (progressForm != null)
                {
                    progressForm.Close();
                    progressForm = null;
                }
                _closePortSignal = false;
                return;
            }

            if (_transmitter.transmitting)
            {
                // lastValidDataTime is treated as a second of the minute. If it is ahead of the
                // clock, the minute rolled over, so 60 is added. For example, last 55 and now 3
                // gives 63 - 55 = 8, which keeps the port open; now 5 gives 10, which closes it.
                int nowSecond = DateTime.Now.Second;
                if (_transmitter.lastValidDataTime - nowSecond > 0)
                    nowSecond += 60;
                if (
                    nowSecond - _transmitter.lastValidDataTime >= 10)
                {
                    ClosePorts();
                    Functions.showUserAlert("Bağlantı kurulamadı.", "Bağlantı Hatası",
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }


        }
        public void prepare(iComTransmitterListener iA, bool _hidePortAndPanel = false)
        {
            if (_hidePortAndPanel)
            {
                this.hidePortAndPanel();
            }
            Functions.LogMethod("TransmitterGUI");
            // The Logger must exist before detectPorts, which clears the logger's test port list.
            _logger = new Logger(this);
            _transmitter = new Transmitter(iA, this);
            _simTransmitter = new simTransmitter(iA, this);
            _iA = iA;

            prepareBaudRates();
            detectPorts();
        }
        public bool OpenPorts()
        {
            Functions.LogMethod("TransmitterGUI");

            // In stay-connected mode an open port is reused as it is.
            if (_transmitter.isPortOpen() && checkBoxAllwaysOpen.Checked)
                return true;

            // Otherwise any earlier connection is closed, so each send starts from a fresh open.
            if (!checkBoxAllwaysOpen.Checked)
            {
                ClosePorts();
            }

            if (getSelectedCom().Equals(string.Empty))
            {
                return false;
            }

            if (isTestReceivePort() && getSelectedTestCom().Equals(string.Empty))
            {
                return false;
            }

            // The main port opens first; on failure both ports are closed and the settings are
            // unlocked again.
            if (!_transmitter.openPort())
            {
                ClosePorts();
                return false;
            }

            // Port settings stay locked until ClosePorts.
            disablePortConfig();


            if (!this.isTestReceivePort())
            {
                Clock1.Start();
                return true;
            }

            // The test port is only opened when the logger's test box is checked.
            if (!_simTransmitter.openPort())
            {
                ClosePorts();
                return false;
            }


            Clock1.Start();


            return true;
        }
        public void ClosePorts()
        {
            Functions.LogMethod("TransmitterGUI");

            _simTransmitter.sonlandir = true;
            _transmitter.closePort();
            _simTransmitter.closePort();
            enablePortConfig();
            // If the box was checked, unchecking it raises checkBoxAllwaysOpen_CheckedChanged,
            // whose else branch sets the close signal.
            checkBoxAllwaysOpen.Checked = false;
            _closePortSignal = false; //işaretin kalkması kapatma işareti verir; portlar zaten kapandı
            this.Clock1.Stop();
        }
        public int getBaudRate()
        {
            Functions.LogMethod("TransmitterGUI");
            int x;
            // Returns 0 when no list item is selected or the item does not parse as an integer.
            if (BaudRateComboBox.SelectedItem == null || (!int.TryParse(BaudRateComboBox.SelectedItem.ToString(), out x)))
            {
                return 0;
            }

            return x;
        }
        /// <summary>
        /// These three only queue work on the control's thread and return at once, so transmitter
        /// threads can call them.
        /// </summary>
        public void UpdateProgressBar()
        {
            this.BeginInvoke(new BarDelegate(UpdateBar));
        }

        public void ZeroProgressBar()
        {
            this.BeginInvoke(new BarDelegate(ZeroBar));
        }
        public void DisableSendButtons(bool b)
        {
            this.BeginInvoke(new DisableSendButtonsDelegate(DisableSend), b);
        }

        private delegate void BarDelegate();
        private delegate void DisableSendButtonsDelegate(bool b);

        public ProgressBar getProgressBar()
        {
            return sendProgressBar;
        }
        public void setClosePortSignal(bool b)
        {
            Functions.LogMethod("TransmitterGUI");
            _closePortSignal = b;
        }
        public int getPanelNo()
        {
            Functions.LogMethod("TransmitterGUI");
            return _panelNo;
        }

        public bool isProtocolDisabled()
        {
            return _noProtocol;
        }

        /// <summary>
        /// setNoProtocol and noProtocol both set the flag and the label's visibility. labelProtocol
        /// is shared with mahyaCubuk, so after mahyaCubuk(true) the label shows "MahyaCubuk" text
        /// whenever it is made visible.
        /// </summary>
        public void setNoProtocol(bool protocol)
        {
            _noProtocol = protocol;
            labelProtocol.Visible = protocol;
        }

        public void noProtocol(bool b)
        {
            Functions.LogMethod("TransmitterGUI");
            if (!b)
            {
                _noProtocol = false;
                labelProtocol.Visible = false;
            }
            else
            {
                labelProtocol.Visible = true;
                _noProtocol = true;
            }
        }

        public void mahyaCubuk(bool b)
        {
            Functions.LogMethod("TransmitterGUI");
            if (!b)
            {
                mahyacubuk = false;
                labelProtocol.Visible = false;
            }
            else
            {
                labelProtocol.Text = "MahyaCubuk";
                labelProtocol.Visible = true;
                mahyacubuk = true;
            }
        }
        private void prepareLangs()
        {
            Functions.LogMethod("TransmitterGUI");
            // Index 0 is English and 1 is Turkish; each key is a control name that
            // setTransmitterLang looks up.
            Functions.langs["SendButton"] = new String[] { "Send", "Gönder" };
            Functions.langs["ConnectionButton"] = new String[] { "Connect", "Bağlan" };
            Functions.langs["labelPanelNo"] = new String[] { "Panel No", "Pano Numarası" };
            Functions.langs["checkBoxAllwaysOpen"] = new String[] { "Stay Connected", "Bağlı Kal" };
            Functions.langs["portLabel"] = new String[] { "Port", "Bağlantı Noktası" };
            Functions.langs["baudRateLabel"] = new String[] { "BaudRate", "Bağlantı Hızı" };
            Functions.langs["buttonFindPort"] = new String[] { "Find Port", "Port Bul" };

        }
        public void setTransmitterLang(int i)
        {
            Functions.LogMethod("TransmitterGUI");
            // Walks every entry in the shared Functions.langs table and sets the first control
            // with that name anywhere under this control. i must be a valid index into each
            // entry's array.
            foreach (KeyValuePair<string, string[]> entry in Functions.langs)
            {
                Control[] items = this.Controls.Find(entry.Key, true);
                if (items.Length > 0)
                {
                    items[0].Text = entry.Value[i];
                }
            }
        }
        public void showProgressbarExternally()
        {
            progressForm = new Form();
            progressForm.Text = "Pano Güncelleniyor...";
            progressForm.StartPosition = FormStartPosition.CenterParent;
            progressForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            progressForm.Size = new Size(200, 100);
            // A control has only one parent, so adding the bar here moves it out of panel1.
            // ShowDialog then blocks until the timer closes the form.
            progressForm.Controls.Add(sendProgressBar);
            sendProgressBar.Dock = DockStyle.Fill;
            progressForm.ShowDialog();
        }
        public bool sendExternalSendSignal(bool stayConnected, int _oneTimePanelNo = -1)
        {
            // The override is stored before the transmitting check, so it stays pending even when
            // this call returns false.
            oneTimePanelNo = _oneTimePanelNo;
            Functions.LogMethod("TransmitterGUI");
            if (_transmitter.transmitting)
            {
                return false;
            }
            // Checking the box raises checkBoxAllwaysOpen_CheckedChanged, which opens the ports.
            // SendButton_Click then finds the port open and checked, so OpenPorts returns at once.
            if (!checkBoxAllwaysOpen.Checked & stayConnected)
                checkBoxAllwaysOpen.Checked = true;
            SendButton_Click(null, null);
            return true;
        }
        public bool setStayConnectedExternally(bool stayConnected)
        {
            Functions.LogMethod("TransmitterGUI");
            if (_transmitter.transmitting)
            {
                return false;
            }
            checkBoxAllwaysOpen.Checked = stayConnected;
            return true;
        }
        public void setPanelNoExternally(int i)
        {
            panelNoTextBox.Text = i.ToString();
        }
        public bool setPortExternally(string s)
        {
            Functions.LogMethod("TransmitterGUI");

            if (_transmitter.transmitting)
            {
                return false;
            }

            for (int i = 0; i < this.ComSelectionComboBox.Items.Count; ++i)
            {
                // Matches on the port name stored as Value, not on the displayed text.
                if (((KeyValuePair<string, string>)ComSelectionComboBox.Items[i]).Value == s)
                {
                    ComSelectionComboBox.SelectedItem = ((KeyValuePair<string, string>)ComSelectionComboBox.Items[i]);
                    return true;
                }
            }

            return false;
        }
        public void detectPorts()
        {
            Functions.LogMethod("TransmitterGUI");
            ComSelectionComboBox.Items.Clear();
            _logger.TestComSelectionComboBox.Items.Clear();
            _logger.TestComSelectionComboBox.SelectedItem = null;
            // Each value under SerialComm maps a device path (the value name) to a port name (the
            // value data).
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm");
            if (rk == null)
                return;
            String[] portNames = rk.GetValueNames();
            if (rk == null) Functions.showUserAlert("Port Detection Error.");
            String[] deviceNames = new String[rk.ValueCount];

            for (int i = 0; i < rk.ValueCount; ++i)
            {
                String s = rk.GetValue(portNames[i]).ToString();
                // The port name is copied through ASCII bytes, so any non-ASCII character becomes
                // '?'.
                Byte[] j = new ASCIIEncoding().GetBytes(s);

                for (int k = 0; k < j.Length; k++)
                {
                    deviceNames[i] += (char)j[k];
                }
            }

            rk.Close();

            ComSelectionComboBox.DisplayMember = "Key";
            ComSelectionComboBox.ValueMember = "Value";
            ComSelectionComboBox.Font = new Font("Arial", 7);

            for (int i = 0; i < deviceNames.Length; ++i)
            {
                // Trailing non-digit characters are stripped, for example "COM12x" becomes
                // "COM12".
                while (deviceNames[i][deviceNames[i].Length - 1] < '0' || deviceNames[i][deviceNames[i].Length - 1] > '9')
                    deviceNames[i] = deviceNames[i].Remove(deviceNames[i].Length - 1);
                // The label adds the last path segment of the device name, cut to 8 characters.
                // For example, a device ending in "Serial0" with port COM1 shows as "COM1
                // (Serial0)".
                int j = portNames[i].LastIndexOf("\\");
                string s = portNames[i].Substring(j + 1);
                if (s.Length > 8)
                    s = s.Substring(0, 8);
                // The Key is shown in the list and the Value is what getSelectedCom returns.
                ComSelectionComboBox.Items.Add(new KeyValuePair<string, string>(deviceNames[i] + " (" + s + ")", deviceNames[i]));
            }
        }

        public void setSelectedTestCom(string s)
        {
            Functions.LogMethod("TransmitterGUI");
            _logger.TestComSelectionComboBox.SelectedText = s;
        }
        public void detectTestPorts()
        {
            Functions.LogMethod("TransmitterGUI");
            _logger.TestComSelectionComboBox.Items.Clear();
            // Test ports come from SerialPort.GetPortNames with trailing non-digits stripped. They
            // are listed only when a main port is selected and its item string differs from the
            // name.
            string[] _portNames = SerialPort.GetPortNames();
            for (int i = 0; i < _portNames.Length; ++i)
            {
                while (_portNames[i][_portNames[i].Length - 1] < '0' || _portNames[i][_portNames[i].Length - 1] > '9')
                    _portNames[i] = _portNames[i].Remove(_portNames[i].Length - 1);
                if (ComSelectionComboBox.SelectedItem != null
                    && ComSelectionComboBox.SelectedItem.ToString() != _portNames[i])
                    _logger.TestComSelectionComboBox.Items.Add(_portNames[i]);

            }
        }
        public String getSelectedCom()
        {
            Functions.LogMethod("TransmitterGUI");
            // Returns "-" when nothing is selected.
            if (ComSelectionComboBox.SelectedItem == null)
            {
                return "-";
            }
            else
            {
                return ((KeyValuePair<string, string>)ComSelectionComboBox.SelectedItem).Value;
            }
        }
        public String getSelectedTestCom()
        {
            Functions.LogMethod("TransmitterGUI");
            if (_logger.TestComSelectionComboBox.SelectedItem == null)
            {
                return "-";
            }
            else
            {
                return _logger.TestComSelectionComboBox.SelectedItem.ToString();
            }
        }
        private void ComSelectionComboBox_MouseClick(object sender, MouseEventArgs e)
        {
            Functions.LogMethod("TransmitterGUI");
            // The list is rebuilt on every click, and Items.Clear also drops the current
            // selection.
            detectPorts();
        }
        private void SendButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Console.Clear throws when the process has no console, which is ignored here.
                Console.Clear();
            }
            catch
            {

            }
            Functions.LogMethod("TransmitterGUI");
            // The panel number must parse and lie between 1 and 254, so "0" and "255" are both
            // rejected. TryParse also overwrites _panelNo with 0 on failure.
            if (!int.TryParse(panelNoTextBox.Text, out _panelNo) || (_panelNo >= 255 || _panelNo <= 0))
            {
                Functions.showUserAlert("Panel Number Error", "Panel Number Error",
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The one-time override is applied after validation and is then reset, so only this
            // send uses it.
            if (oneTimePanelNo != -1)
            {
                _panelNo = oneTimePanelNo;
                oneTimePanelNo = -1;
            }
            if (!OpenPorts())
            {
                return;
            }
            // The incoming log boxes and entry counter are reset before sendDATA starts a new
            // transfer.
            _logger.getLogTextBox(LoggerId.pcIn).Clear();
            _logger.counter = 0;
            _logger.getLogTextBox(LoggerId.simIn).Clear();
            lastPacketDate = DateTime.Now;

            _iA.sendDATA();

        }
        private void UpdateBar()
        {
            // The bar only grows while it is more than one packet below Maximum. With Maximum 100
            // and packetSize 10, it stops at 90.
            if (sendProgressBar.Value < sendProgressBar.Maximum - Settings.packetSize)
                sendProgressBar.Value += Settings.packetSize;
        }
        private void ZeroBar()
        {
            sendProgressBar.Value = 0;
        }

        private void DisableSend(bool b)
        {

            Functions.LogMethod("TransmitterGUI");
            if (b)
                SendButton.Enabled = false;
            else
                SendButton.Enabled = true;
        }
        private void prepareBaudRates()
        {
            Functions.LogMethod("TransmitterGUI");
            BaudRateComboBox.Items.Add("2400");
            BaudRateComboBox.Items.Add("9600");
            BaudRateComboBox.Items.Add("19200");
            BaudRateComboBox.Items.Add("57600");
            BaudRateComboBox.Items.Add("115200");
            // 9600 is the default selection.
            BaudRateComboBox.SelectedItem = "9600";
        }
        private void enablePortConfig()
        {
            Functions.LogMethod("TransmitterGUI");
            ComSelectionComboBox.Enabled = true;
            // The test port list is re-enabled only while test mode is checked.
            if (_logger.isTest.Checked == true)
                _logger.TestComSelectionComboBox.Enabled = true;

            _logger.isTest.Enabled = true;
            if (!someItemsDisabled)
            {
                BaudRateComboBox.Enabled = true;
                panelNoTextBox.Enabled = true;
            }
        }
        private bool isTestReceivePort()
        {
            return _logger.isTest.Checked;
        }
        private void disablePortConfig()
        {
            Functions.LogMethod("TransmitterGUI");
            // panelNoTextBox is not locked here.
            ComSelectionComboBox.Enabled = false;
            _logger.TestComSelectionComboBox.Enabled = false;
            BaudRateComboBox.Enabled = false;
            _logger.isTest.Enabled = false;
        }
        private void checkBoxAllwaysOpen_CheckedChanged(object sender, EventArgs e)
        {
            Functions.LogMethod("TransmitterGUI");
            if (checkBoxAllwaysOpen.Checked == true)
            {
                // On a bad panel number the box stays checked without any port being opened.
                if (!int.TryParse(panelNoTextBox.Text, out _panelNo) || (_panelNo >= 255 || _panelNo <= 0))
                {
                    Functions.showUserAlert("Panel Number Error", "Panel Number Error",
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!OpenPorts())
                {
                    // Unchecking here re-enters this handler through the else branch, which sets
                    // the close signal.
                    checkBoxAllwaysOpen.Checked = false;
                    return;
                }
                _logger.getLogTextBox(LoggerId.pcIn).Clear();
                _logger.getLogTextBox(LoggerId.simIn).Clear();
            }
            else
            {
                // Closing is deferred to the next timer tick instead of happening here.
                this.setClosePortSignal(true);
            }
        }
        private void ComSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        private void buttonFindPort_Click(object sender, EventArgs e)
        {

            // detectPort receives the current port list, and whatever it returns becomes the
            // selection.
            ComSelectionComboBox.SelectedItem = _transmitter.detectPort(this.ComSelectionComboBox.Items);
        }
        private void buttonRequestConfig_Click(object sender, EventArgs e)
        {
            _transmitter.sendConfigRequest(1);
        }

        public void hidePortAndPanel()
        {
            // Collapses the top row holding the panel number, baud rate and find-port controls,
            // and makes Send 1.5 times taller (23 becomes 34).
            this.tableLayoutPanel1.RowStyles[0].Height = 0;
            SendButton.Height = (int)(SendButton.Height * 1.5);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the Windows Device Manager console; the button is hidden by default in the
                // designer.
                System.Diagnostics.Process.Start("devmgmt.msc");
            }
            catch
            {
                MessageBox.Show("Aygıt yöneticisi bulunamadı.");
            }
        }

        private void buttonRequestConfig2_Click(object sender, EventArgs e)
        {
            _transmitter.sendConfigRequest(2);
        }
    }
}
