using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LedPanelStandIn;
using Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The panel stand-in on the serial pty /dev/ttyS40, TCP 127.0.0.1:5050 and the discovery port;
/// panel discovery pointed at this machine.
/// </summary>
public class Bench : IDisposable
{
    public readonly LedPanel Panel = new LedPanel();
    private readonly Process socat;

    public Bench()
    {
        string path = Path.Combine(Functions.getWorkingDirectory(), "ayarlar.dat");
        Dictionary<string, Ayar> ayarlar = new Dictionary<string, Ayar>();
        Functions.loadSettings(path, false, ref ayarlar);
        // The key must be present after loading, because the dictionary indexer throws on a
        // missing key.
        ayarlar["PanoBulAdresi"].value = "127.0.0.1";
        Functions.saveSettings(path, false, ref ayarlar);
        File.Delete(Path.Combine(Functions.getWorkingDirectory(), "ips.dat"));
        socat = Panel.ServeSerial("/dev/ttyS40");
        Panel.ServeTcp(5050);
        Panel.ServeDiscovery(5050);
    }

    /// <summary>
    /// Frames of other kinds are taken and dropped. TryTake waits up to 5 s for each frame, so only
    /// a 5 s gap with no frame at all ends in a TimeoutException.
    /// </summary>
    public Frame NextFrame(string kind)
    {
        Frame f;
        while (Panel.Frames.TryTake(out f, 5000))
            if (f.Kind == kind)
                return f;
        throw new TimeoutException("no " + kind + " frame");
    }

    public void Dispose()
    {
        // Killing socat takes down the pty pair behind /dev/ttyS40.
        socat.Kill();
    }
}

[CollectionDefinition("bench")]
public class BenchCollection : ICollectionFixture<Bench>
{
}

public static class Ui
{
    public static void Pump(Func<bool> until, int milliseconds = 5000)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!until())
        {
            Assert.True(sw.ElapsedMilliseconds < milliseconds, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true)[0];
    }

    /// <summary>Answers every modal dialog that opens until disposed; Seen holds their texts.</summary>
    public class Dialogs : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on whichever thread pumps messages, and that includes the
        /// loop a modal ShowDialog runs. So dialogs are answered even while the test thread is
        /// blocked inside one.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Dialogs(DialogResult answer, Action<Form> fill = null)
        {
            timer.Tick += (s, e) =>
            {
                // ToList copies the forms first, so closing them does not change the collection
                // being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // When the form's type has a private msgbox_text field, its value is recorded;
                    // otherwise the form's title is.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    if (fill != null)
                        fill(f);
                    f.DialogResult = answer;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Stop();
        }
    }
}
