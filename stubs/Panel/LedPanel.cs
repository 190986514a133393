// Stand-in for the LED panel device (not rebuilt: a plain panel that answers the project's
// protocol so its code can run). Serial: a socat pty pair, the program's end registered under
// Hardware\DeviceMap\SerialComm as Windows' serial driver registers a port, the panel on the
// other end (the program needs stubs/Panel/ptyioctl.c preloaded to open a pty). TCP/IP: a
// listener on 127.0.0.1, and the answer to the discovery "X" on UDP port 65535.
// It reads each burst of bytes (up to a short silence), answers as a panel does
// ('T' to a startup frame, 'D'/'E' to a packet by its sum, an ASCII line to a config request)
// and prints and queues every frame it gets.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace LedPanelStandIn
{
    public class Frame
    {
        public string Kind; // protocol, packets, tekyon, startup, mahyacubuk, config, other
        public byte[] Raw;  // the burst's bytes (protocol: the 55/AA run and the startup frame)
        public List<byte> Payload = new List<byte>(); // packets: the data of the packets after a protocol frame; tekyon: the data before 255
    }

    public class LedPanel
    {
        public readonly BlockingCollection<Frame> Frames = new BlockingCollection<Frame>();
        public string ConfigAnswer = "PANO 1 V1.0\r\n";
        public int ErrorsToAnswer; // the next packets answered 'E', as line noise would

        public static void Main(string[] args)
        {
            string programEnd = args.Length > 0 ? args[0] : "/dev/ttyS40";
            int tcpPort = args.Length > 1 ? int.Parse(args[1]) : 5050;
            LedPanel panel = new LedPanel();
            panel.ServeSerial(programEnd);
            panel.ServeTcp(tcpPort);
            panel.ServeDiscovery(tcpPort);
            Console.WriteLine("Panel on " + programEnd + " and 127.0.0.1:" + tcpPort + "; Ctrl+C ends it.");
            foreach (Frame f in panel.Frames.GetConsumingEnumerable())
                Console.WriteLine(f.Kind + ": " + BitConverter.ToString(f.Raw) + (f.Payload.Count > 0 ? " data: " + BitConverter.ToString(f.Payload.ToArray()) : ""));
        }

        /// <summary>A socat pty pair; the program's end registered as a serial port.</summary>
        public static Process MakePtyPair(string programEnd, string otherEnd)
        {
            File.Delete(programEnd); // a link left by a killed socat may point at a pty that is now another's
            File.Delete(otherEnd);
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,rawer,link=" + programEnd + " pty,rawer,link=" + otherEnd) { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(programEnd) && File.Exists(otherEnd)); i++)
                Thread.Sleep(100);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Hardware\\DeviceMap\\SerialComm"))
                key.SetValue("\\Device\\Serial" + programEnd.Substring(programEnd.Length - 2), programEnd);
            return socat;
        }

        public Process ServeSerial(string programEnd)
        {
            string panelEnd = "/tmp/" + Path.GetFileName(programEnd) + ".pano";
            Process socat = MakePtyPair(programEnd, panelEnd);
            SerialPort port = new SerialPort(panelEnd, 9600);
            port.ReadTimeout = 150;
            port.Open();
            start(() => serve(() => { try { return port.ReadByte(); } catch (TimeoutException) { return -1; } },
                b => port.Write(b, 0, b.Length)));
            return socat;
        }

        public void ServeTcp(int tcpPort)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, tcpPort);
            listener.Start();
            start(() =>
            {
                while (true)
                {
                    Socket client = listener.AcceptSocket();
                    client.ReceiveTimeout = 150;
                    start(() =>
                    {
                        byte[] one = new byte[1];
                        serve(() =>
                        {
                            try { return client.Receive(one) == 1 ? one[0] : -2; }
                            catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock) { return -1; }
                        }, b => client.Send(b));
                        client.Close();
                    });
                }
            });
        }

        public void ServeDiscovery(int tcpPort)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 65535));
            start(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    if (Encoding.ASCII.GetString(udp.Receive(ref from)) == "X")
                    {
                        byte[] answer = Encoding.ASCII.GetBytes("kay/" + tcpPort + "/");
                        udp.Send(answer, answer.Length, from);
                    }
                }
            });
        }

        private void start(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        // read(): a byte, -1 after a short silence, -2 when the line is closed
        private void serve(Func<int> read, Action<byte[]> write)
        {
            Frame protocol = null;
            byte[] burst;
            while ((burst = readBurst(read)) != null)
            {
                if (protocol != null && burst[0] == 253) //a packet: 253, data, sum, 254 or 255
                {
                    byte sum = 0;
                    for (int i = 1; i < burst.Length - 2; i++)
                        sum += burst[i];
                    bool ok = burst.Length > 3 && burst[0] == 253 && burst[burst.Length - 2] == sum && ErrorsToAnswer-- <= 0;
                    if (ok)
                        protocol.Payload.AddRange(burst.Skip(1).Take(burst.Length - 3));
                    write(new byte[] { (byte)(ok ? 'D' : 'E') });
                    if (ok && burst[burst.Length - 1] == 255)
                    {
                        Frames.Add(new Frame { Kind = "packets", Raw = new byte[0], Payload = protocol.Payload });
                        protocol = null;
                    }
                    continue;
                }
                protocol = null;
                Frame f = new Frame { Raw = burst, Kind = "other" };
                if (burst.Length >= 28 && burst.Take(5).All(b => b == 0x55) && burst.Skip(5).Take(5).All(b => b == 0xAA))
                {
                    f.Kind = "protocol";
                    protocol = f;
                    Frames.Add(f);
                    write(new byte[] { (byte)'T' });
                    continue;
                }
                if (burst.Length >= 3 && burst[0] == 0xFE && burst[1] == 0xFE && burst[2] == 0x65)
                    f.Kind = "mahyacubuk";
                else if (burst.Length == 19 && burst[0] == 0xFE && burst[1] == 0xFE && burst[2] == 0xFE && burst[18] == 0xFF)
                {
                    f.Kind = "config";
                    write(Encoding.ASCII.GetBytes(ConfigAnswer));
                }
                else if (burst.Length >= 18 && burst[0] == burst[1] && burst[1] == burst[2])
                {
                    f.Kind = burst.Length == 18 ? "startup" : "tekyon";
                    if (burst.Length > 18)
                        f.Payload.AddRange(burst.Skip(18).Take(burst.Length - 19));
                    write(new byte[] { (byte)'T' });
                }
                Frames.Add(f);
            }
        }

        private byte[] readBurst(Func<int> read)
        {
            List<byte> burst = new List<byte>();
            while (true)
            {
                int b = read();
                if (b == -2)
                    return burst.Count > 0 ? burst.ToArray() : null;
                if (b == -1 && burst.Count > 0)
                    return burst.ToArray();
                if (b >= 0)
                    burst.Add((byte)b);
            }
        }
    }
}
