using System;
using System.Windows.Forms;
using TransmitterLib;
using Xunit;

public class SmokeTests : Form, iComTransmitterListener
{
    public void sendDATA() { }
    public void sendComplete() { }
    public void configDataReceived(string s) { }
    public void dataReceived(string s) { }

    [Fact]
    public void Smoke()
    {
        var gui = new TransmitterGUI();
        Controls.Add(gui);
        Show();
        gui.prepare(this);
        Application.DoEvents();
        Console.WriteLine("thread " + System.Threading.Thread.CurrentThread.ManagedThreadId);
        Assert.True(gui.getSelectedCom() == "-");
    }
}
