/*
 * Drives the TransmitterGUI of a shown MainForm over the serial pty /dev/ttyS40, whose other end
 * is the bench panel. It covers choosing and holding a port, panel-number checks, the protocol
 * start and its timeout, Tek Yön and Mahya Çubuk frames, port search, config requests, the
 * logger's test port that plays the panel, host-facing setters and language. Extra pty pairs under
 * /dev/ttyS42–45 are made by hand, and their registry entries are removed again so later port
 * lists match. readlink from libc resolves pty links to confirm that no descriptor of this process
 * stays open on a port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Example;
using LedPanelStandIn;
using Microsoft.Win32;
using TransmitterLib;
using Xunit;

[Collection("bench")]
public class SerialTransmitterTests : IDisposable
{
    private readonly Bench bench;
    /// <summary>
    /// xunit builds a new instance for each test, so every test gets a fresh MainForm.
    /// </summary>
    private readonly MainForm form = new MainForm();
    private readonly TransmitterGUI gui;

    public SerialTransmitterTests(Bench bench)
    {
        this.bench = bench;
        gui = form.transmitterGUI1;
        form.Show();
        Application.DoEvents();
        Frame old;
        while (bench.Panel.Frames.TryTake(out old)) { }
    }

    public void Dispose()
    {
        gui.ClosePorts();
        // After the form closes, the Serial44 entry that some tests add is removed; passing false
        // keeps DeleteValue from throwing when the entry is absent.
        form.Close();
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm", true))
            key.DeleteValue("\\Device\\Serial44", false);
    }

    [DllImport("libc")]
    private static extern int readlink(string path, byte[] buffer, int size);

    private static string linkTarget(string path)
    {
        byte[] buffer = new byte[256];
        // readlink returns a byte count with no terminating zero, so only n bytes are decoded. A
        // negative result means the path is not a link or does not exist.
        int n = readlink(path, buffer, buffer.Length);
        return n < 0 ? null : Encoding.ASCII.GetString(buffer, 0, n);
    }

    private List<byte> prepared()
    {
        List<byte> bytes = new List<byte>();
        Assert.True(form.prepareText(ref bytes));
        return bytes;
    }

    private Frame send(string kind, int oneTimePanelNo = -1)
    {
        Assert.True(gui.sendExternalSendSignal(false, oneTimePanelNo));
        Frame f = bench.NextFrame(kind);
        // Waits for the port the send opened to close again before returning the frame.
        Ui.Pump(() => !gui._transmitter.isPortOpen()); //gönderim bitince port kapanır
        return f;
    }

    [Fact]
    public void ListsConnectsStaysConnectedClosesAndChecksPanelNumber()
    {
        // The port must be in the registered list; /dev/ttyS99, which is not registered, is
        // refused later.
        Assert.True(gui.setPortExternally("/dev/ttyS40"));
        Assert.Equal("/dev/ttyS40", gui.getSelectedCom());
        // 9600 baud matches the rate the panel's end opens with.
        Assert.Equal(9600, gui.getBaudRate());

        gui.checkBoxAllwaysOpen.Checked = true;
        Assert.True(gui._transmitter.isPortOpen());
        // The port is waited on after unchecking rather than checked at once.
        gui.checkBoxAllwaysOpen.Checked = false;
        Ui.Pump(() => !gui._transmitter.isPortOpen());

        //açılamayan portta Bağlı Kal bırakılır; sonra doğru portta Bağlı Kal açık kalır
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Hardware\\DeviceMap\\SerialComm"))
            key.SetValue("\\Device\\Serial44", "/dev/ttyS44");
        // detectPorts re-reads the registry, so /dev/ttyS44 is listed even though no pty is behind
        // it and opening it fails.
        gui.detectPorts();
        Assert.True(gui.setPortExternally("/dev/ttyS44"));
        using (Ui.Dialogs dialogs = new Ui.Dialogs(DialogResult.OK))
        {
            gui.checkBoxAllwaysOpen.Checked = true;
            Assert.Equal(new[] { "Yanlış Seri Port : /dev/ttyS44" }, dialogs.Seen);
        }
        Assert.False(gui.checkBoxAllwaysOpen.Checked);
        gui.setPortExternally("/dev/ttyS40");
        gui.checkBoxAllwaysOpen.Checked = true;
        Stopwatch sw = Stopwatch.StartNew();
        // Pumps 300 ms of messages and then requires the port to be still open, so holding the
        // right port is not undone later.
        Ui.Pump(() => sw.ElapsedMilliseconds > 300);
        Assert.True(gui._transmitter.isPortOpen());
        gui.checkBoxAllwaysOpen.Checked = false;
        Ui.Pump(() => !gui._transmitter.isPortOpen());

        // Panel numbers 0 and 255 are both refused with a dialog before any port opens.
        foreach (int panelNo in new[] { 0, 255 })
        {
            gui.setPanelNoExternally(panelNo);
            using (Ui.Dialogs dialogs = new Ui.Dialogs(DialogResult.OK))
            {
                gui.sendExternalSendSignal(false);
                Assert.Equal(new[] { "Panel Number Error" }, dialogs.Seen);
            }
            Assert.False(gui._transmitter.isPortOpen());
        }
    }

    [Fact]
    public void ProtocolSendStartsWithTheRunAndTheStartupFrameThenTimesOut()
    {
        gui.setPortExternally("/dev/ttyS40");
        using (Ui.Dialogs dialogs = new Ui.Dialogs(DialogResult.OK))
        {
            Assert.True(gui.sendExternalSendSignal(false));
            byte[] raw = bench.NextFrame("protocol").Raw;
            Assert.Equal(new byte[] { 0x55, 0x55, 0x55, 0x55, 0x55, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 254, 254, 254, 1 }, raw.Take(14));
            // The 28 bytes are the ten-byte 55/AA run followed by an 18-byte startup frame.
            Assert.Equal(28, raw.Length);
            // The progress bar maximum equals the count of prepared bytes.
            Assert.Equal(prepared().Count, gui.getProgressBar().Maximum);
            Assert.False(gui.sendExternalSendSignal(false)); //gönderim sürerken yenisi başlamaz

            //Mono DataReceived olayını çağırmadığından 'T' okunmaz: 10 saniye sonra bağlantı hatası
            Ui.Pump(() => dialogs.Seen.Count > 0, 15000);
            Assert.Equal(new[] { "Bağlantı kurulamadı." }, dialogs.Seen);
        }
        // The port is closed again after the connection error.
        Assert.False(gui._transmitter.isPortOpen());
    }

    [Fact]
    public void TekYonAndMahyaCubukReachThePanelByteForByte()
    {
        gui.setPortExternally("/dev/ttyS40");
        List<byte> data = prepared();

        form.checkBoxTekYon.Checked = true;
        // In Tek Yön the data follows 254 254 254 and the panel number unpacketed, and a 255
        // closes the frame.
        Frame f = send("tekyon");
        Assert.Equal(new byte[] { 254, 254, 254, 1 }, f.Raw.Take(4));
        Assert.Equal(data, f.Payload);
        Assert.Equal(255, f.Raw.Last());

        form.checkBoxTekYon.Checked = false;
        form.checkBoxMahyaCubuk.Checked = true;
        // The Mahya Çubuk frame is FE FE 65, then every 16 data bytes behind an FD with the last
        // group filled with FF, then a closing FF. For example, 20 data bytes give 3 + 17 + 17 + 1
        // = 38 bytes.
        List<byte> expected = new List<byte> { 0xFE, 0xFE, 0x65 };
        for (int i = 0; i < data.Count; i += 16)
        {
            expected.Add(0xFD);
            for (int j = i; j < i + 16; j++)
                expected.Add(j < data.Count ? data[j] : (byte)0xFF);
        }
        expected.Add(0xFF);
        Assert.Equal(expected, send("mahyacubuk").Raw);

        //yazılamayan gönderim hata verir, tamamlandı denmez
        Process socat = LedPanel.MakePtyPair("/dev/ttyS44", "/dev/ttyS45");
        gui.detectPorts();
        gui.setPortExternally("/dev/ttyS44");
        // Holding the new pty open and then killing its socat leaves an open port whose writes
        // fail.
        gui.checkBoxAllwaysOpen.Checked = true;
        socat.Kill();
        socat.WaitForExit();
        Control log = form.logView1.Controls[0];
        // The log is cleared so that any text the failing sends write would show.
        log.Text = "";
        using (Ui.Dialogs dialogs = new Ui.Dialogs(DialogResult.OK))
            try
            {
                foreach (bool mahyaCubuk in new[] { false, true })
                {
                    form.checkBoxMahyaCubuk.Checked = mahyaCubuk;
                    form.checkBoxTekYon.Checked = !mahyaCubuk;
                    // Each send still returns true; the failure shows only as a dialog.
                    Assert.True(gui.sendExternalSendSignal(true));
                }
                Assert.Equal(new[] { "Buffer Write Error", "Buffer Write Error" }, dialogs.Seen);
            }
            finally
            {
                gui.ClosePorts(); //kapanmayan port da hata verir
            }
        Application.DoEvents();
        // Once messages are processed, the log is still empty.
        Assert.Equal("", log.Text);
    }

    [Fact]
    public void FindPortSelectsThePanelsPort()
    {
        // No port is selected at first, and that shows as "-".
        Assert.Equal("-", gui.getSelectedCom());
        Ui.Find<Button>(gui, "buttonFindPort").PerformClick();
        Assert.Equal("/dev/ttyS40", gui.getSelectedCom());
        // The panel answers 'T' to the startup frame; the five 0xFF bytes arrive after it as a
        // separate burst.
        Assert.Equal(new byte[] { 254, 254, 254, 1 }, bench.NextFrame("startup").Raw.Take(4));
        Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, bench.NextFrame("other").Raw);

        //cevap vermeyen portu bulamaz ve açık bırakmaz
        Process socat = LedPanel.MakePtyPair("/dev/ttyS44", "/dev/ttyS45");
        try
        {
            ComboBox silent = new ComboBox();
            // detectPort takes the item list, in which each item pairs a label with a device path.
            silent.Items.Add(new KeyValuePair<string, string>("/dev/ttyS44 (Serial44)", "/dev/ttyS44"));
            Assert.Null(gui._transmitter.detectPort(silent.Items));
            // No descriptor in /proc/self/fd may link to the pty behind /dev/ttyS44, so the failed
            // probe must have closed it.
            Assert.DoesNotContain(linkTarget("/dev/ttyS44"), Directory.GetFiles("/proc/self/fd").Select(linkTarget));
        }
        finally
        {
            socat.Kill();
        }
    }

    [Fact]
    public void ConfigRequestsReachThePanel()
    {
        gui.setPortExternally("/dev/ttyS40");
        DateTime now = DateTime.Now;
        // The year goes as four bytes, one per decimal digit, thousands first.
        byte[] year = { (byte)(now.Year / 1000), (byte)(now.Year / 100 % 10), (byte)(now.Year % 100 / 10), (byte)(now.Year % 10) };

        gui._transmitter.sendConfigRequest(1); //Cihaz 1
        byte[] raw = bench.NextFrame("config").Raw;
        // Device 1's request is 254 254 254 1, then D, M, H and 11, then the year digits. Byte 18
        // of the 19-byte request is 255.
        Assert.Equal(new byte[] { 254, 254, 254, 1, (byte)'D', (byte)'M', (byte)'H', 11 }.Concat(year), raw.Take(12));
        Assert.Equal(255, raw[18]);

        gui._transmitter.sendConfigRequest(2); //Cihaz 2
        raw = bench.NextFrame("config").Raw;
        // Device 2 sends the day and the month as two digits each, before the year.
        byte[] date = { (byte)(now.Day / 10), (byte)(now.Day % 10), (byte)(now.Month / 10), (byte)(now.Month % 10) };
        Assert.Equal(new byte[] { 254, 254, 254, 1 }.Concat(date).Concat(year), raw.Take(12));
        Assert.Equal(255, raw[18]);
    }

    [Fact]
    public void TestPortPlaysThePanelInTheLogWindow()
    {
        // The program opens /dev/ttyS42, and the logger's test port opens its other end,
        // /dev/ttyS43, to play the panel.
        Process socat = LedPanel.MakePtyPair("/dev/ttyS42", "/dev/ttyS43");
        try
        {
            gui.detectPorts();
            gui.setPortExternally("/dev/ttyS42");
            gui._logger.isTest.Checked = true;
            Assert.Contains("/dev/ttyS43", gui._logger.TestComSelectionComboBox.Items.Cast<string>());
            gui._logger.TestComSelectionComboBox.SelectedItem = "/dev/ttyS43";
            RichTextBox simIn = gui._logger.getLogTextBox(LoggerId.simIn);
            RichTextBox simOut = gui._logger.getLogTextBox(LoggerId.simOut);

            form.checkBoxTekYon.Checked = true;
            Assert.True(gui.sendExternalSendSignal(false));
            // Pumps until simIn shows the 254 that starts the frame.
            Ui.Pump(() => simIn.Text.Contains(": 254 "));
            Ui.Pump(() => !gui._transmitter.isPortOpen());
            Assert.Equal("", simOut.Text); //Tek Yön'e cevap yok

            form.checkBoxTekYon.Checked = false;
            Assert.True(gui.sendExternalSendSignal(false));
            Ui.Pump(() => simOut.Text.Contains("T")); //protokol başlangıcına 'T'
            // pcOut names the frame the program sent as Protocol.
            Assert.Contains("Protocol", gui._logger.getLogTextBox(LoggerId.pcOut).Text);
        }
        finally
        {
            gui.ClosePorts();
            socat.Kill();
            // No false here: MakePtyPair registered Serial42, so DeleteValue finds it.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm", true))
                key.DeleteValue("\\Device\\Serial42");
        }
    }

    [Fact]
    public void HostControlsTakeEffect()
    {
        Assert.False(gui.setPortExternally("/dev/ttyS99"));
        Assert.True(gui.setPortExternally("/dev/ttyS40"));
        gui.setPanelNoExternally(7);
        gui.disableSomeItems();
        form.checkBoxTekYon.Checked = true;

        // Byte 3, after 254 254 254, is the panel number. The one-time 9 applies to that send
        // only, and the next send uses 7.
        Assert.Equal(9, send("tekyon", 9).Raw[3]); //bir seferlik pano numarası
        Assert.Equal(7, send("tekyon").Raw[3]);
        // disableSomeItems disables the panel number box.
        Assert.False(Ui.Find<TextBox>(gui, "panelNoTextBox").Enabled);

        // Setting stay-connected from the host opens the port at once, and releasing it lets the
        // port close.
        Assert.True(gui.setStayConnectedExternally(true));
        Assert.True(gui._transmitter.isPortOpen());
        Assert.True(gui.setStayConnectedExternally(false));
        Ui.Pump(() => !gui._transmitter.isPortOpen());

        // The progress window opens as a modal dialog that Cancel closes; its title is checked
        // afterwards.
        using (new Ui.Dialogs(DialogResult.Cancel))
            gui.showProgressbarExternally();
        Assert.Equal("Pano Güncelleniyor...", gui.getProgressBar().Parent.Text);

        gui.hidePortAndPanel();
        // hidePortAndPanel collapses the layout's first row to zero height.
        Assert.Equal(0, Ui.Find<TableLayoutPanel>(gui, "tableLayoutPanel1").RowStyles[0].Height);
    }

    [Fact]
    public void TransmitterSpeaksTurkish()
    {
        // Language 1 gives Turkish texts and 0 gives English.
        gui.setTransmitterLang(1);
        Assert.Equal("Gönder", Ui.Find<Button>(gui, "SendButton").Text);
        Assert.Equal("Bağlı Kal", gui.checkBoxAllwaysOpen.Text);
        gui.setTransmitterLang(0);
        Assert.Equal("Send", Ui.Find<Button>(gui, "SendButton").Text);
    }
}
