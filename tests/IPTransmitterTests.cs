/*
 * Drives IPTransmitterGUI and MainForm over TCP against the bench panel. It covers the panel list
 * kept in ips.dat, UDP discovery, sending with and without the TransmissionDialog, Tek Yön,
 * bad-address reports, resends after packet errors, and LogView updates from another thread. Each
 * test starts with ips.dat deleted and the frame queue drained. It ends by closing its forms and
 * any TransmissionDialog and by resetting ErrorsToAnswer, so the shared bench carries no state
 * into the next test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Example;
using LedPanelStandIn;
using Utils;
using Xunit;
using ZalneMex;

[Collection("bench")]
public class IPTransmitterTests : IDisposable
{
    private readonly Bench bench;
    private readonly string ipsDat = Path.Combine(Functions.getWorkingDirectory(), "ips.dat");
    private readonly List<Form> forms = new List<Form>();

    public IPTransmitterTests(Bench bench)
    {
        this.bench = bench;
        File.Delete(ipsDat);
        Frame old;
        // Frames left by earlier tests are dropped, so NextFrame sees only this test's frames.
        while (bench.Panel.Frames.TryTake(out old)) { }
    }

    public void Dispose()
    {
        // The GUI opens TransmissionDialog forms itself, not through show, so they are gathered
        // from OpenForms. ToList copies them first because closing a form changes OpenForms.
        foreach (Form f in forms.Concat(Application.OpenForms.OfType<TransmissionDialog>()).ToList())
            f.Close();
        bench.Panel.ErrorsToAnswer = 0;
    }

    private T show<T>(T form) where T : Form
    {
        forms.Add(form);
        form.Show();
        Application.DoEvents();
        return form;
    }

    private IPTransmitterGUI bareGui()
    {
        IPTransmitterGUI gui = new IPTransmitterGUI();
        show(new Form()).Controls.Add(gui);
        return gui;
    }

    private static List<string> keys(IPTransmitterGUI gui)
    {
        // Items are pairs whose keys read ip:port:panelNo; only the keys are compared.
        return Ui.Find<CheckedListBox>(gui, "listBoxIP").Items.Cast<KeyValuePair<string, List<string>>>().Select(k => k.Key).ToList();
    }

    private static void add(IPTransmitterGUI gui, string ip, string port, string panelNo)
    {
        // The filler writes the three fields of AddIPWindow, and OK then closes the window so
        // PerformClick can return.
        using (new Ui.Dialogs(DialogResult.OK, f =>
        {
            AddIPWindow w = (AddIPWindow)f;
            w.textBoxIP.Text = ip;
            w.textBoxPort.Text = port;
            w.textBoxPanelNo.Text = panelNo;
        }))
            Ui.Find<Button>(gui, "buttonAdd").PerformClick();
    }

    private static List<byte> padded(List<byte> data)
    {
        List<byte> packets = new List<byte>(data);
        // The do-while always adds at least one 252. With a packet size of 4, six bytes would gain
        // two and eight bytes would gain four.
        do packets.Add(252); while (packets.Count % Settings.packetSize != 0);
        return packets;
    }

    private static string log(MainForm form)
    {
        return form.logView1.Controls[0].Text;
    }

    [Fact]
    public void PanelListIsKeptInIpsDatWithItsCheckMarks()
    {
        IPTransmitterGUI gui = bareGui();
        add(gui, "10.0.0.5", "5000", "2");
        add(gui, "10.0.0.6", "5001", "3");
        Assert.Equal(new[] { "10.0.0.6:5001:3", "10.0.0.5:5000:2" }, keys(gui));
        CheckedListBox list = Ui.Find<CheckedListBox>(gui, "listBoxIP");
        list.SetItemChecked(1, true);

        list.SelectedIndex = 0;
        using (Ui.Dialogs dialogs = new Ui.Dialogs(DialogResult.No))
        {
            Ui.Find<Button>(gui, "buttonRemove").PerformClick();
            // Answering No keeps both entries, and the question text is recorded.
            Assert.Equal(new[] { "Sayfayı silmek istiyormusunuz?" }, dialogs.Seen);
        }
        Assert.Equal(2, keys(gui).Count);
        using (new Ui.Dialogs(DialogResult.Yes))
            Ui.Find<Button>(gui, "buttonRemove").PerformClick();
        Assert.Equal(new[] { "10.0.0.5:5000:2" }, keys(gui));
        Assert.DoesNotContain("10.0.0.6", File.ReadAllText(ipsDat));

        IPTransmitterGUI loaded = bareGui();
        // A new GUI reads ips.dat back, including the check mark set on 10.0.0.5.
        loaded.loadIPS();
        Assert.Equal(new[] { "10.0.0.5:5000:2" }, keys(loaded));
        Assert.True(Ui.Find<CheckedListBox>(loaded, "listBoxIP").GetItemChecked(0));
    }

    [Fact]
    public void DiscoveryListsThePanel()
    {
        MainForm form = show(new MainForm()); //prepare(..., checkDevices: true, ...)
        // Discovery reaches the panel because the bench set the discovery address to 127.0.0.1. A
        // found panel's key starts with '*', and checking the panel later removes it.
        Assert.Equal(new[] { "*127.0.0.1:5050:1" }, keys(form.ipTransmitterGUI1));
    }

    [Fact]
    public void SendsToCheckedPanelsWithAndWithoutTheDialogAndTekYon()
    {
        MainForm form = show(new MainForm());
        IPTransmitterGUI gui = form.ipTransmitterGUI1;
        Ui.Find<CheckedListBox>(gui, "listBoxIP").SetItemChecked(0, true); //bulunan pano kaydedilir
        Assert.Equal(new[] { "127.0.0.1:5050:1" }, keys(gui));
        List<byte> data = new List<byte>();
        // The form's prepared text is the payload the panel is expected to receive.
        Assert.True(form.prepareText(ref data));

        Ui.Find<Button>(gui, "button1").PerformClick(); //Gönder
        Assert.Equal(new byte[] { 0x55, 0x55, 0x55, 0x55, 0x55, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 254, 254, 254, 1 },
            bench.NextFrame("protocol").Raw.Take(14));
        // The packet data the panel joins must equal the prepared bytes padded with 252.
        Assert.Equal(padded(data), bench.NextFrame("packets").Payload);
        TransmissionDialog dialog = Application.OpenForms.OfType<TransmissionDialog>().Single();
        Assert.Equal(2, dialog.panel1.Controls.Count); //bir pano: etiket ve ilerleme çubuğu
        ProgressBar bar = dialog.panel1.Controls.OfType<ProgressBar>().Single();
        Ui.Pump(() => bar.Value == bar.Maximum);

        gui.sendWithoutTMD();
        Assert.Equal(padded(data), bench.NextFrame("packets").Payload);

        // With Tek Yön the data goes unpadded in one frame, after 254 254 254 1 and before a
        // closing 255.
        form.checkBoxTekYon.Checked = true;
        gui.sendWithoutTMD();
        Frame tekYon = bench.NextFrame("tekyon");
        Assert.Equal(new byte[] { 254, 254, 254, 1 }, tekYon.Raw.Take(4));
        Assert.Equal(data, tekYon.Payload);
        Assert.Equal(255, tekYon.Raw.Last());
        Assert.Contains("127.0.0.1: " + data.Count + " byte gönderildi.", log(form));
    }

    [Fact]
    public void BadAddressIsReportedAndPacketErrorsAreResentUpToForty()
    {
        // Both panels go straight into ips.dat. 300 is out of range for an IPv4 byte, so the first
        // address is reported.
        Dictionary<string, Ayar> ips = new Dictionary<string, Ayar>
        {
            { "a", new Ayar("300.1.2.3_5050_1_1", "string") },
            { "b", new Ayar("127.0.0.1_5050_1_1", "string") },
        };
        Functions.saveSettings(ipsDat, false, ref ips);
        MainForm form = show(new MainForm());
        IPTransmitterGUI gui = form.ipTransmitterGUI1;
        gui.byteListToSend = new List<byte> { 65, 66, 1 };

        // One 'E' answer makes the GUI resend that packet; the panel keeps data only from packets
        // it answered with 'D'.
        bench.Panel.ErrorsToAnswer = 1;
        using (Ui.Dialogs dialogs = new Ui.Dialogs(DialogResult.OK))
        {
            gui.sendWithoutTMD();
            Assert.Equal(new[] { "300.1.2.3 alıcısının IP adresi hatalı!" }, dialogs.Seen);
        }
        // The bad address does not stop the send to the good one.
        Assert.Equal(padded(gui.byteListToSend), bench.NextFrame("packets").Payload);
        Ui.Pump(() => log(form).Contains("!!!RESEND!!!"));

        // 41 error answers are more than the 40 resends allowed, so the GUI gives up and logs it.
        bench.Panel.ErrorsToAnswer = 41;
        using (new Ui.Dialogs(DialogResult.OK))
        {
            gui.sendWithoutTMD();
            Ui.Pump(() => log(form).Contains("40 times transmission error."), 15000);
        }
    }

    [Fact]
    public void LogViewShowsTextFromAnotherThread()
    {
        LogView view = new LogView();
        show(new Form()).Controls.Add(view);
        // SetLogText runs on a worker thread. Pump then processes messages until the text shows in
        // the view's first child control.
        Thread thread = new Thread(() => view.SetLogText("merhaba\n", Color.Red));
        thread.Start();
        thread.Join();
        Ui.Pump(() => view.Controls[0].Text.Contains("merhaba"));
    }
}
