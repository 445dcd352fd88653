using System.IO;

using uint32_t = System.UInt32;

internal unsafe partial class Module1
{
/// <summary>
/// The controller's status block; the plugin's start sets it.
/// </summary>
internal static TORREVIK_IP_P_t* torrevik_ip;

/// <summary>
/// The diagnostics thread. Each message 1024 carries a diagThreadMsg_t in lParam and becomes one
/// XML report: type 0 a log line, type 1 an alarm, any other type the controller's state. The
/// thread frees the message and returns when GetMessage returns 0.
/// </summary>
internal static uint32_t DiagThread(TORREVIK_Diag_t* torrevik_diag)
{
    tagMSG msg;
    while (GetMessage(&msg, null, 0, 0) != 0)
    {
        if (msg.message != 1024) continue;
        var diagMsg = (diagThreadMsg_t*)msg.lParam;
        var stream = new MemoryStream();
        var torrevik_xml = new XMLNetTCP(stream, true);
        if (diagMsg->type == 0) WriteLog(torrevik_diag, torrevik_xml, diagMsg->text);
        else if (diagMsg->type == 1) WriteAlarm(torrevik_diag, torrevik_xml, diagMsg->text);
        else WriteDiagnostics(torrevik_diag, torrevik_xml);
        torrevik_xml.SaveToBuff();
        var buff = stream.ToArray();
        fixed (byte* p = buff) SendBuffer(torrevik_diag, (sbyte*)p, buff.Length);
        if (diagMsg->type == 0 || diagMsg->type == 1) StringDeletingDestructor(diagMsg->text, 1);
        delete((void*)diagMsg);
    }
    return 0;
}

/// <summary>
/// Connects to the diagnostics server named in the diag block. On failure the socket is closed
/// and s is -1.
/// </summary>
internal static bool DiagConnect(TORREVIK_Diag_t* torrevik_diag)
{
    addrinfo hints = default(addrinfo);
    addrinfo* result = null;
    hints.ai_family = 2;   // AF_INET
    hints.ai_socktype = 1; // SOCK_STREAM
    hints.ai_protocol = 6; // IPPROTO_TCP
    torrevik_diag->s = -1;
    if (getaddrinfo(torrevik_diag->server, torrevik_diag->port, &hints, &result) != 0) return false;
    var s = socket(result->ai_family, result->ai_socktype, result->ai_protocol);
    if (s == uint.MaxValue) return false;
    if (connect(s, result->ai_addr, (int)result->ai_addrlen) == -1) { closesocket(s); return false; }
    torrevik_diag->s = (int)s;
    torrevik_diag->torrevik_connect_success = 1;
    return true;
}
}
