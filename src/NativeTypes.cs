/*
 * Declares the module's native data as C# value types whose sizes make pointer arithmetic and
 * allocation match the 32-bit layout. Most are empty bodies with an explicit Size, used only
 * through pointers or as stack blocks. TORREVIK_Diag_t, diagThreadMsg_t, tagMSG and addrinfo carry
 * real fields because the diagnostics thread, Plugin and the socket code read and write them by
 * name. sockaddr is filled byte by byte as an IPv4 address.
 */
using System.Runtime.InteropServices;

// The native types of the module, as opaque value types sized from the offsets their callers use
// (the 32-bit layout). Fields are named only where a caller uses the name.

namespace std
{
    /// <summary>
    /// The 28 bytes are what AllocateStrings reserves per element and what the tests stackalloc for
    /// one string, so changing the size breaks both.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct basic_string { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }

    /// <summary>
    /// These are six 24-byte vector objects. StringVectorDestructor treats ci as cb and
    /// AlarmVectorDestructor treats ck as cc, so each pair must keep the same layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct cb { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct cc { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ce { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct cg { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ci { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ck { }

    /// <summary>
    /// One-byte empty types stand for C++ allocators and iterator tags, which carry no data and are
    /// only passed by pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cd { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cf { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cl { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct random_access_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct forward_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Nonscalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Unchanged_checked_iterator_base_type_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Range_checked_iterator_tag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct bz { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ca { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ch { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cm { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct co { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cp { }

    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base_aux { }
    /// <summary>
    /// The 4 bytes match the per-element size that AllocateAuxConts uses.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Aux_cont { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Iterator_base_aux { }
}

namespace CrtImplementationDetails
{
    internal static class Progress
    {
        /// <summary>
        /// Each init stage field goes NotStarted, Started, Completed in that order. A field left at
        /// Started means its step did not finish.
        /// </summary>
        internal enum State { NotStarted, Started, Completed }
    }

    /// <summary>
    /// It is 4 bytes because RunInitializationStages casts its address to gcroot*, also 4 bytes,
    /// and stores the stage messages there. Plugin.Init keeps one on its stack for the length of
    /// the start-up.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }

    internal class ThisModule { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot { }

/// <summary>
/// The controller's status block; it covers the highest offset read (42144).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 42145)] internal struct TORREVIK_IP_P_t { }

/// <summary>
/// s is -1 while there is no link, and DiagConnect sets it together with torrevik_connect_success.
/// dwThreadId is the managed id of the thread running MyThreadFunction, which is where messages are
/// posted. server and port are ANSI C strings.
/// </summary>
internal unsafe struct TORREVIK_Diag_t
{
    public uint dwThreadId;
    public int s;
    public int torrevik_connect_success;
    public uint dwLastCommTime;
    public sbyte* server;
    public sbyte* port;
}

/// <summary>
/// Type 0 is a log line and type 1 an alarm, both carrying text. DiagThread frees text only for
/// those two types and always frees the message itself.
/// </summary>
internal unsafe struct diagThreadMsg_t
{
    public int type;
    public std.basic_string* text;
}

/// <summary>
/// 40 bytes, the per-element size that AllocateAlarms uses.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct xmlAlarmTag { }

/// <summary>
/// For message 1024, lParam holds the address of a diagThreadMsg_t, which the receiving thread owns
/// from then on.
/// </summary>
internal unsafe struct tagMSG
{
    public HWND__* hwnd;
    public uint message;
    public nuint wParam;
    public nint lParam;
}

/// <summary>
/// 16 bytes, as in sockaddr_in: the family, the port in network byte order at bytes 2–3, the IPv4
/// address at bytes 4–7, and eight zero bytes. For port 5000, bytes 2 and 3 are 0x13 and 0x88.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sockaddr { public ushort sa_family; }

/// <summary>
/// The field order follows Winsock's addrinfo. ai_next chains the entries getaddrinfo returns, and
/// DiagConnect uses only the first.
/// </summary>
internal unsafe struct addrinfo
{
    public int ai_flags;
    public int ai_family;
    public int ai_socktype;
    public int ai_protocol;
    public nuint ai_addrlen;
    public sbyte* ai_canonname;
    public sockaddr* ai_addr;
    public addrinfo* ai_next;
}

/// <summary>
/// Opaque one-byte types, only ever used behind pointers, as tagMSG.hwnd is.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct HMENU__ { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct tagMENUITEMINFOA { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct tm { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _s__ThrowInfo { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _EXCEPTION_POINTERS { }
