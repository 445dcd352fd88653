// Stand-in for the CNC host program that loads the plugin, and for the TORREVIK IP-P controller
// that fills its status block. Command line:
//   server=HOST port=PORT module=ID probe=TEXT log=TEXT alarm=TEXT
//   OFFSET=BYTE OFFSET:u16=N OFFSET:f32=X
// It fills a zeroed 64 KiB status block, lets pending modules (status byte 128) finish starting
// after 3 s, starts the plugin, reports the probe, hands it the alarm and the log line 1 s later,
// and shows the IO and MPG module windows until the IO window is closed.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using TORREVIK_IP_P_plugin;

internal static unsafe class Program
{
    private static void Main(string[] args)
    {
        var block = (byte*)Marshal.AllocHGlobal(65536);
        for (var i = 0; i < 65536; i++) block[i] = 0;
        string server = "127.0.0.1", port = "5000", probe = null, log = null, alarm = null;
        var module = 16;
        foreach (var arg in args)
        {
            var parts = arg.Split(new[] { '=' }, 2);
            var name = parts[0];
            var value = parts[1];
            if (name == "server") server = value;
            else if (name == "port") port = value;
            else if (name == "module") module = int.Parse(value);
            else if (name == "probe") probe = value;
            else if (name == "log") log = value;
            else if (name == "alarm") alarm = value;
            else if (name.EndsWith(":u16")) *(ushort*)(block + int.Parse(name.Substring(0, name.Length - 4))) = ushort.Parse(value);
            else if (name.EndsWith(":f32")) *(float*)(block + int.Parse(name.Substring(0, name.Length - 4))) = float.Parse(value, CultureInfo.InvariantCulture);
            else block[int.Parse(name)] = byte.Parse(value);
        }

        var modulesStarted = new System.Threading.Timer(state =>
        {
            for (var i = 0; i < 16; i++) if (block[931 + i * 14 + 6] == 128) block[931 + i * 14 + 6] = 0;
            foreach (var offset in new[] { 1161, 1184, 1211 }) if (block[offset] == 128) block[offset] = 0;
        }, null, 3000, Timeout.Infinite);

        Plugin.Init((IntPtr)block, server, port);
        if (probe != null) Plugin.ProbeFinished(probe);
        var messagesSent = new System.Threading.Timer(state =>
        {
            if (alarm != null) Plugin.Alarm(alarm);
            if (log != null) Plugin.Log(log);
        }, null, 1000, Timeout.Infinite);
        new modMPGDialog(module).Show();
        Application.Run(new modIODialog(module));
        GC.KeepAlive(modulesStarted);
        GC.KeepAlive(messagesSent);
    }
}
