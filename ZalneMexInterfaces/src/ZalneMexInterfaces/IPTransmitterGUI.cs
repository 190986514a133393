/*
 * Keeps a checked list of receiver panels, each an entry of IP, port and panel number, and starts
 * one MyThread worker per checked entry to send the shared byte list and program data. Each list
 * item is a KeyValuePair whose key "ip:port:panelNo" is what the list shows and whose value is the
 * three strings. Entries marked "*" come from UDP broadcast discovery. Unmarked entries are saved
 * to ips.dat in the working directory and read back from it. prepare should run before any send,
 * because the workers and the discovery path use the log view and listener it stores, and
 * setProgramData supplies the program bytes and startup byte each worker receives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Utils;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ZalneMex
{
    /// <summary>
    /// IP verici arayüz penceresi
    /// </summary> 
    public partial class IPTransmitterGUI : UserControl
    {
        /// <summary>
        /// Passed unchanged to every MyThread worker; it stays null until setProgramData is called.
        /// </summary>
        private byte[] programDATA;


        /// <summary>
        /// Gönderilecek data
        /// </summary>
        public List<byte> byteListToSend;
        /// <summary>
        /// Used as the startup byte for workers unless setProgramData replaces it.
        /// </summary>
        private int startupByte = 254;
        /// <summary>
        /// Set by prepare; it is passed to each worker and controls whether labelProtocol is
        /// visible.
        /// </summary>
        bool tekYon = false;
        iIPTransmitterListener _iA;
        LogView logView1;
        /// <summary>
        /// Running count of loaded entries: loadIPS increments it to select the newest row,
        /// button2_Click_1 resets it to 0, and buttonRemove_Click decrements it.
        /// </summary>
        int index;
        int maxindex;

        public IPTransmitterGUI()
        {
            byteListToSend = new List<byte>();
            InitializeComponent();

            listBoxIP.DisplayMember = "Key";
            listBoxIP.ValueMember = "Value";

            // The static MyThread.encrypted flag is read only once, here, so changing it later
            // does not recolour labelEnc.
            if (MyThread.encrypted)
            {
                labelEnc.ForeColor = Color.Red;
            }
            listBoxIP.Items.Clear();

            index = 0;
        }

        public void setProgramData(byte[] prog14, int _startupByte)
        {
            programDATA = prog14;
            startupByte = _startupByte;
        }

        /// <summary>
        /// Verici ekranını hazırlar
        /// </summary>
        /// <param name="iA"></param>
        /// <param name="_logView1"></param>
        /// <param name="checkDevices">Panoları arar true false</param>
        public void prepare(iIPTransmitterListener iA, LogView _logView1, bool checkDevices, bool _tekyon)
        {
            _iA = iA;
            logView1 = _logView1;
            logView1.Visible = false;
            tekYon = _tekyon;
            if (_tekyon)
            {
                labelProtocol.Visible = true;
            }
            else
            {
                labelProtocol.Visible = false;
            }

            // The log view is added to the listener's own control collection, so the listener must
            // itself be a Form or a UserControl; if the first cast fails, the catch retries it as
            // a UserControl.
            try
            {
                ((Form)_iA).Controls.Add(_logView1);
            }
            catch
            {
                ((UserControl)_iA).Controls.Add(_logView1);
            }
            // Lets the form repaint before discovery, which can block the UI thread for about two
            // seconds.
            Application.DoEvents();

            if (checkDevices) {
                // Runs the same reload-and-discover path as the "Pano Bul" button.
                button2_Click_1(null,null);
            }
        }



        private void button1_Click(object sender, EventArgs e)
        {
            // The listener decides which send path runs; this handler only forwards the click.
            _iA.sendDATAIP();
        }


        public void sendWithTMD()
        {
            // Check states are saved first, so the ticks used for this send are also the ones
            // persisted.
            saveIPS();
            startSending("", ref byteListToSend, null);
        }

        public void sendWithoutTMD()
        {
            saveIPS();
            startSendingWithoutTMD("", ref byteListToSend, null);
        }

        /// <summary>
        /// Same walk over the list as startSending, but with no progress dialog. Entries whose key
        /// has already been started are skipped, unchecked entries are ignored, unparsable entries
        /// are skipped silently, and invalid ones show a message box. Every other entry gets its
        /// own started thread.
        /// </summary>
        private void startSendingWithoutTMD(String dataFilename, ref List<Byte> _byteListTOSEND, Byte[] _buffer18)
        {
            List<String> onceki = new List<String>();
            // MyThread.sira is a static shared by all workers, and it is reset before each batch.
            MyThread.sira = 0;
            int beginning = 0;
            int end = 0;
            end = listBoxIP.Items.Count;
            List<System.Threading.Thread> thread_list;
            List<MyThread> myThread_list;
               
                thread_list = new List<System.Threading.Thread>();
                myThread_list = new List<MyThread>();

                for (int ii = beginning; ii < end; ii++)
                {
                    string name = "";
                    string ip = "";
                    int port = 0;
                    int panelNo = 1;

                    if (!onceki.Contains(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Key))
                    {
                        if (listBoxIP.GetItemCheckState(ii) == CheckState.Unchecked)
                        {
                        }
                        else
                        {
                            try
                            {
                                // The receiver name is read from the same first element as the IP,
                                // so the name check only fails when the IP is empty.
                                name = ((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[0];
                                ip = ((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[0];
                                // int.Parse throws on a non-numeric port or panel number, and the
                                // catch below then skips the entry.
                                port = int.Parse(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[1]);
                                panelNo = int.Parse(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[2]);

                            }
                            catch
                            {
                                continue;
                            }



                            MyThread run;
                            if (name == "")
                            {
                                MessageBox.Show("Alıcı ismi boş!");
                            }

                            else if (ip == "")
                            {
                                MessageBox.Show("IP boş!");
                            }
                            else if (!Functions.IsAddressValid(ip))
                            {
                                MessageBox.Show(name + " alıcısının IP adresi hatalı!");
                            }
                            else
                            {

                                // Every worker gets the same list instance, the same _buffer18 and
                                // the same programDATA.
                                run = new MyThread(ip, port, name, logView1, _byteListTOSEND, _buffer18, false,programDATA, startupByte, panelNo, tekYon);
                                Thread thread = new Thread(new ThreadStart(run.run));
                                thread.Name = name;
                                thread_list.Add(thread);
                                myThread_list.Add(run);
                                thread.Start();

                                // The key is recorded only after a successful start, so an entry
                                // with a later duplicate key is started only once.
                                onceki.Add(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Key);
                            }
                        }
                    }
                }
        }


        /// <summary>
        /// Opens a TransmissionDialog whose count starts at the number of list rows and drops by
        /// one for each unchecked, unparsable or invalid row. For example, 5 rows with 2 unchecked
        /// and 1 bad port leave count at 2, the number of threads started. Rows skipped as
        /// duplicate keys do not lower the count.
        /// </summary>
        private void startSending(String dataFilename, ref List<Byte> _byteListTOSEND, Byte[] _buffer18)
        {
            List<String> onceki = new List<String>(); 
            MyThread.sira = 0; 
            int beginning = 0;
            int end = 0;

            TransmissionDialog td = new TransmissionDialog();

            end = listBoxIP.Items.Count;
            td.caption.Text = "Panolar";
            
            td.count = end - beginning;
            td.Show();
            List<System.Threading.Thread> thread_list;
            List<MyThread> myThread_list;
                thread_list = new List<System.Threading.Thread>();
                myThread_list = new List<MyThread>();

                for (int ii = beginning; ii < end; ii++)
                {
                    string name = "";
                    string ip = "";
                    int port = 0;
                    int panelNo = 1;

                    if (!onceki.Contains(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Key))
                    {
                        if (listBoxIP.GetItemCheckState(ii) == CheckState.Unchecked)
                        {
                            td.count = td.count-1;
                        }
                        else
                        {
                            try
                            {
                                name = ((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[0];
                                ip = ((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[0];
                                port = int.Parse(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[1]);
                                panelNo = int.Parse(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Value[2]);
                            }
                            catch
                            {
                                td.count = td.count - 1;
                                continue;
                            }
                            

 
                            MyThread run;
                            if (name == "")
                            {
                                td.count = td.count - 1;
                                MessageBox.Show("Alıcı ismi boş!");
                            }
 
                            else if (ip == "")
                            {
                                td.count = td.count - 1;
                                MessageBox.Show("IP boş!");
                            }
                            else if (!Functions.IsAddressValid(ip))
                            {
                                td.count = td.count - 1;
                                MessageBox.Show(name + " alıcısının IP adresi hatalı!");
                            }
                            else
                            {

                                run = new MyThread(ip, port, name, logView1, _byteListTOSEND, _buffer18, false, programDATA, startupByte, panelNo, tekYon);
                                // The worker's label and progress bar go into the dialog before
                                // its thread starts.
                                td.panel1.Controls.Add(run.getLabel());
                                td.panel1.Controls.Add(run.getProgressBar());
                                Thread thread = new Thread(new ThreadStart(run.run));
                                thread.Name = name;
                                thread_list.Add(thread);
                                myThread_list.Add(run);
                                thread.Start();

                                onceki.Add(((KeyValuePair<String, List<String>>)listBoxIP.Items[ii]).Key);
                            }
                        }
                    }
                }
        }


        /// <summary>
        /// A cancelled dialog changes nothing. Otherwise the typed values are inserted at the top
        /// as a non-discovery entry, and the whole list is saved.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AddIPWindow dialog = new AddIPWindow();

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            addPanel(dialog.textBoxIP.Text, dialog.textBoxPort.Text, dialog.textBoxPanelNo.Text, false, 0);
            saveIPS();
           
        }

        private void sendDiscoveryPacket()
        {

            StartListener();
        }


        private void ReceiveCallback(IAsyncResult ar)
       {
       }


        /// <summary>
        /// Accepts a reply that contains "kay" in any letter case, and returns the text after the
        /// first '/' as the port. For example "KAY/5000" yields "5000". A matching reply with no
        /// '/' throws, which ends StartListener's receive loop.
        /// </summary>
        private bool parseMessage(string s, out string port)
        {
            port = "";
            if (!Contains(s, "kay", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            string[] moduleName = s.Split('/');
            port = (moduleName[1]);
            return true;
        }

        /// <summary>
        /// Substring test that uses the given comparison type, such as a culture-invariant,
        /// case-insensitive match.
        /// </summary>
        public bool Contains(string original, string value, StringComparison comparisionType)
        {
            return original.IndexOf(value, comparisionType) >= 0;
        }

        /// <summary>
        /// Builds the key from the optional "*" tag plus ip:port:panelNo. The entry is skipped if
        /// that key, or the key with its first character removed, is already listed. For example, a
        /// discovered "*A:5000:1" is dropped when the saved "A:5000:1" exists. The index parameter
        /// hides the field of the same name.
        /// </summary>
        private void addPanel(string ip, string port, string panelNo, bool discovery, int index)
        {
            string tag = "";
            if (discovery)
            {
                tag = "*";
            }
           
            List<String> defaultvalue = new List<String>();
            defaultvalue.Add(ip);
            defaultvalue.Add(port);
            defaultvalue.Add(panelNo);
           

            KeyValuePair<String, List<String>> kvp = new KeyValuePair<String, List<String>>(tag + ip +":"+port+":"+panelNo,defaultvalue);
            if (!(listboxContains(kvp.Key) || listboxContains(kvp.Key.Remove(0,1))))
            {
                listBoxIP.Items.Insert(index,kvp);
                if (listBoxIP.Items.Count > (index - 1))
                {
                    // With index 0, this sets SelectedIndex to -1, which clears the selection.
                    listBoxIP.SelectedIndex = index - 1;
                }
                index++;
            }
        }

        private bool listboxContains(string key)
        {
            // Linear, ordinal key comparison over every row.
            foreach (KeyValuePair<String, List<String>> kvp in listBoxIP.Items)
            {
                if (kvp.Key == key)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Binds a UDP socket on local port 65534 with broadcast enabled, and sends "X" to the
        /// address in the PanoBulAdresi setting on port 65535. Replies are read until a receive
        /// throws, including the 2000 ms timeout, and each reply naming a port becomes a discovered
        /// entry. A failure outside the loop, such as a bind error, only shows a "Ağ hatası!"
        /// message.
        /// </summary>
        private void StartListener()
        {

            try
            {

                Socket udpSocket =
                new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                IPEndPoint localEP = new IPEndPoint(IPAddress.Any, 65534);
                udpSocket.EnableBroadcast = true;
                udpSocket.Bind(localEP);

                // Send a message to the broadcast address
                byte[] msg = Encoding.ASCII.GetBytes("X");
                EndPoint remoteEP = new IPEndPoint(IPAddress.Parse(Functions.getSetting("PanoBulAdresi")), 65535);
                udpSocket.SendTo(msg, remoteEP);
                Console.WriteLine("Message sent to the broadcast address");

                // Short pause after sending, before the receive timeout is set and replies are
                // read.
                System.Threading.Thread.Sleep(100);

                byte[] buffer = new byte[1024];
                SocketFlags flags = SocketFlags.None;

                udpSocket.ReceiveTimeout = 2000;
                bool timeout_olduMu = false;
                while (!timeout_olduMu)
                {
                    try
                    {
                        // At most 40 bytes per reply are read. remoteEP is overwritten with the
                        // sender, so its address becomes the panel's IP.
                        udpSocket.ReceiveFrom(buffer, 0, 40, flags, ref remoteEP);

                        var received = ByteToString(buffer, 0, 40);
                        string resultString = "";
                        if (parseMessage(received, out resultString))
                        {
                            // Discovered panels are inserted at the top with panel number "1" and
                            // the "*" tag.
                            addPanel(((IPEndPoint)remoteEP).Address.ToString(), resultString, "1", true, 0);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception, not only the timeout, ends the loop and closes the
                        // socket.
                        timeout_olduMu = true;
                        udpSocket.Close();
                    }

                }
            }
            catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.Message, "Ağ hatası!"); }
        }
        /// <summary>
        /// Decodes l bytes as ASCII. The caller always passes 40, so bytes left in the buffer from
        /// earlier replies are included.
        /// </summary>
        string ByteToString(byte[] Veri, int i, int l)
        {
            return new System.Text.ASCIIEncoding().GetString(Veri, i, l);
        }

        
        /// <summary>
        /// After confirmation, removes the selected row and then selects the same position, or the
        /// previous one if the last row was removed. For example, with 3 rows, removing row 2
        /// leaves 2 rows, so row 1 is selected. The list is saved afterwards.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Sayfayı silmek istiyormusunuz?", 
                "Sayfa Silme İşlemi", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            if (DialogResult.Yes != dialogResult)
            {
                return;
            }

            int selectedIndex = listBoxIP.SelectedIndex;
            if (listBoxIP.SelectedItem != null)
            {
                listBoxIP.Items.RemoveAt(listBoxIP.SelectedIndex);
                index--;
            }
            if (listBoxIP.Items.Count > 0)
            {
                if (listBoxIP.Items.Count == selectedIndex)
                {
                    listBoxIP.SelectedIndex = selectedIndex - 1;
                }
                else
                {
                    listBoxIP.SelectedIndex = selectedIndex;
                }
            }
            saveIPS();
        }


        /// <summary>
        /// Each stored value has the form ip_port_panelNo_checked, for example "A_5000_2_1". It is
        /// rebuilt as the untagged key "A:5000:2" and checked when the fourth part is "1". A value
        /// with fewer than four parts throws. index must be reset beforehand, because it is used to
        /// select the newest row.
        /// </summary>
        public void loadIPS()
        {
            Dictionary<string, Ayar> ayarlar = new Dictionary<string,Ayar>();
            Functions.loadSettings(Functions.getWorkingDirectory() + ( @"\ips.dat"), false, ref ayarlar);

            foreach (KeyValuePair<string, Ayar> kvp in ayarlar)
            {
                String[] str = kvp.Value.value.Split('_');
                List<String> ips = new List<string>();
                ips.Add(str[0]);
                ips.Add(str[1]);
                ips.Add(str[2]);

                index++;
                KeyValuePair<String, List<String>> kvp2 = new KeyValuePair<String, List<String>>(ips[0] + ":" + ips[1] +":"+ips[2], ips);
                listBoxIP.Items.Add(kvp2, str[3] == "1");
                listBoxIP.SelectedIndex = index - 1;
            }            
        }
        /// <summary>
        /// Only untagged rows are written, so discovered panels are not saved until ItemCheck turns
        /// them into normal entries. Each setting key is "ip" + ip + "x" + port + "x" + panelNo.
        /// </summary>
        private void saveIPS()
        {
            Dictionary<string, Ayar> ayarlar = new Dictionary<string,Ayar>();
            for (int i = 0; i < listBoxIP.Items.Count; i++)
            {
                if (!((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Key.StartsWith("*"))
                {
                    string addedString = ((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Value[0]
                    + "_" + ((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Value[1]
                    + "_" + ((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Value[2]
                    + "_" + ((listBoxIP.GetItemCheckState(i) == CheckState.Checked) ? "1" : "0");
                    ayarlar.Add("ip"+((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Value[0]+"x"
                        +((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Value[1]+"x"
                        +((KeyValuePair<string, List<string>>)listBoxIP.Items[i]).Value[2]
                        ,new Ayar(
                        addedString
                        , "string"));
                }
            }
            Functions.saveSettings(Functions.getWorkingDirectory()+(@"\ips.dat"),false, ref ayarlar);
        }

        /// <summary>
        /// Clears the list, reloads the saved panels and then runs discovery, so discovered
        /// duplicates of saved entries are filtered out. The wait cursor covers the blocking
        /// receive loop.
        /// </summary>
        public void button2_Click_1(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            listBoxIP.Items.Clear();
            System.Windows.Forms.Application.DoEvents();
            index = 0;
            loadIPS();
            sendDiscoveryPacket();
            this.Cursor = Cursors.Default;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Ticking or unticking a discovered row (any key containing "*") replaces it at the same
        /// position with an untagged copy and saves the list, so discovered panels become
        /// persistent.
        /// </summary>
        private void listBoxIP_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {

            if (listBoxIP.Items[e.Index] != null)
            {
                if (((KeyValuePair<string, List<string>>)listBoxIP.Items[e.Index]).Key.Contains("*"))
                {
                    Object remover = listBoxIP.Items[e.Index];
                    listBoxIP.Items.Remove(remover);
                    addPanel(((KeyValuePair<string, List<string>>)remover).Value[0],
                        ((KeyValuePair<string, List<string>>)remover).Value[1],
                        ((KeyValuePair<string, List<string>>)remover).Value[2],
                        false,
                        e.Index);
                    saveIPS();
                }
            }
        }

        private void listBoxIP_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Holds a socket, a fixed 1024-byte receive buffer and a StringBuilder for accumulated
        /// text.
        /// </summary>
        public class StateObject
        {
            // Client socket.
            public Socket workSocket = null;
            // Size of receive buffer.
            public const int BufferSize = 1024;
            // Receive buffer.
            public byte[] buffer = new byte[BufferSize];
            // Received data string.
            public StringBuilder sb = new StringBuilder();
        }

        private void IPTransmitterGUI_Load(object sender, EventArgs e)
        {

        }

       
    }
}
