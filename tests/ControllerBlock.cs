using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A zeroed 64 KiB status block in unmanaged memory, set as Module1.torrevik_ip. Blocks are never
/// freed: the polling thread that Plugin.Init starts reads whichever block is current.
/// </summary>
internal sealed unsafe class ControllerBlock
{
    public readonly byte* ip;

    public ControllerBlock()
    {
        ip = (byte*)Marshal.AllocHGlobal(65536);
        for (var i = 0; i < 65536; i++) ip[i] = 0;
        Module1.torrevik_ip = (TORREVIK_IP_P_t*)ip;
    }

    /// <summary>
    /// A diag block as the start makes it: not connected, pointing at 127.0.0.1 and the port.
    /// </summary>
    public static TORREVIK_Diag_t* NewDiag(int port)
    {
        var diag = (TORREVIK_Diag_t*)Marshal.AllocHGlobal(sizeof(TORREVIK_Diag_t));
        *diag = default(TORREVIK_Diag_t);
        diag->s = -1;
        diag->server = (sbyte*)Marshal.StringToHGlobalAnsi("127.0.0.1");
        diag->port = (sbyte*)Marshal.StringToHGlobalAnsi(port.ToString());
        return diag;
    }

    public static TcpListener Listen()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return listener;
    }

    public static int PortOf(TcpListener listener) { return ((IPEndPoint)listener.LocalEndpoint).Port; }
}
