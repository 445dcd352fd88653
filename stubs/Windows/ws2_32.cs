// Stand-in for ws2_32.dll, Windows sockets: IPv4 TCP through System.Net.Sockets, each socket kept
// in a table under the handle that socket() returns.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

internal static unsafe class ws2_32
{
    private const int AF_INET = 2;
    private const int SOCKET_ERROR = -1;
    private const uint INVALID_SOCKET = uint.MaxValue;
    private const int WSAHOST_NOT_FOUND = 11001;

    private static readonly ConcurrentDictionary<uint, Socket> sockets = new ConcurrentDictionary<uint, Socket>();
    private static int lastHandle;

    /// <summary>
    /// Resolves node and service to a list of IPv4 stream addresses in unmanaged memory.
    /// </summary>
    public static int getaddrinfo(sbyte* node, sbyte* service, addrinfo* hints, addrinfo** result)
    {
        IPAddress[] addresses;
        try { addresses = Dns.GetHostAddresses(new string(node)); }
        catch (SocketException) { return WSAHOST_NOT_FOUND; }
        // A service that is not a decimal port throws FormatException here, whereas Winsock's
        // getaddrinfo also accepts service names and reports failures as error codes.
        var port = ushort.Parse(new string(service));
        *result = null;
        for (var i = addresses.Length - 1; i >= 0; i--)
        {
            if (addresses[i].AddressFamily != AddressFamily.InterNetwork) continue;
            var info = (addrinfo*)Marshal.AllocHGlobal(sizeof(addrinfo) + sizeof(sockaddr)).ToPointer();
            *info = hints != null ? *hints : default(addrinfo);
            info->ai_family = AF_INET;
            info->ai_canonname = null;
            info->ai_addrlen = (nuint)sizeof(sockaddr);
            info->ai_addr = (sockaddr*)(info + 1);
            var sa = (byte*)info->ai_addr;
            *(ushort*)sa = AF_INET;
            sa[2] = (byte)(port >> 8);
            sa[3] = (byte)port;
            var bytes = addresses[i].GetAddressBytes();
            for (var j = 0; j < 4; j++) sa[4 + j] = bytes[j];
            for (var j = 8; j < 16; j++) sa[j] = 0;
            info->ai_next = *result;
            *result = info;
        }
        return *result == null ? WSAHOST_NOT_FOUND : 0;
    }

    public static uint socket(int af, int type, int protocol)
    {
        // Only AF_INET gives a socket here; Winsock also creates sockets for AF_INET6 and other
        // families.
        if (af != AF_INET) return INVALID_SOCKET;
        var handle = (uint)Interlocked.Increment(ref lastHandle);
        sockets[handle] = new Socket(AddressFamily.InterNetwork, (SocketType)type, (ProtocolType)protocol);
        return handle;
    }

    public static int connect(uint s, sockaddr* name, int namelen)
    {
        var sa = (byte*)name;
        var address = new IPAddress(new[] { sa[4], sa[5], sa[6], sa[7] });
        try { sockets[s].Connect(new IPEndPoint(address, sa[2] << 8 | sa[3])); return 0; }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return SOCKET_ERROR; }
    }

    /// <summary>
    /// flags is ignored here, while Winsock's send acts on flags such as MSG_OOB.
    /// </summary>
    public static int send(uint s, sbyte* buf, int len, int flags)
    {
        var data = new byte[len];
        Marshal.Copy((IntPtr)buf, data, 0, len);
        try { return sockets[s].Send(data); }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return SOCKET_ERROR; }
    }

    public static int closesocket(uint s)
    {
        if (!sockets.TryRemove(s, out var socket)) return SOCKET_ERROR;
        socket.Close();
        return 0;
    }
}
