/*
 * Gathers a native interop surface (C runtime, C++ library strings and exceptions, Win32 user,
 * kernel, version and Winsock calls, and unmanaged plugin routines taking a TORREVIK_IP_P_t
 * pointer) with managed helpers that sit on top of it. The diagnostics path is DiagPoll, then
 * WriteLog, WriteAlarm and WriteDiagnostics, then SendBuffer; it reads fields of the shared
 * torrevik_ip block at fixed byte offsets and writes them as slash-separated XML paths through an
 * XMLNetTCP object. DiagPoll connects, then posts heap messages to the diag thread, and SendBuffer
 * drops the connection when the block's link flag clears or a send fails. Below that sit vector
 * and iterator helpers for string elements of 28 bytes and alarm tags of 40 bytes, and a module
 * lifecycle. That lifecycle keeps a failure message in a GCHandle-backed gcroot, counts domains
 * with Interlocked, and allocates encoded on-exit tables under a depth-counted lock scope.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Runtime.Versioning;
using System.Runtime.ConstrainedExecution;

using __int32 = System.Int32;

using static System.Runtime.InteropServices.CallingConvention;

#pragma warning disable 835
using int8_t = System.SByte;
using int16_t = System.Int16;
using int32_t = System.Int32;
using int64_t = System.Int64;
using uint8_t = System.Byte;
using uint16_t = System.UInt16;
using uint32_t = System.UInt32;
using uint64_t = System.UInt64;
using int_least8_t = System.SByte;
using int_least16_t = System.Int16;
using int_least32_t = System.Int32;
using int_least64_t = System.Int64;
using uint_least8_t = System.Byte;
using uint_least16_t = System.UInt16;
using uint_least32_t = System.UInt32;
using uint_least64_t = System.UInt64;
using int_fast8_t = System.SByte;
using int_fast16_t = System.Int32;
using int_fast32_t = System.Int32;
using int_fast64_t = System.Int64;
using uint_fast8_t = System.Byte;
using uint_fast16_t = System.UInt32;
using uint_fast32_t = System.UInt32;
using uint_fast64_t = System.UInt64;
using intptr_t = System.Int32;
using uintptr_t = System.UInt32;
using intmax_t = System.Int64;
using uintmax_t = System.UInt64;

internal unsafe partial class Module1
{
/// <summary>
/// Set to 1 through Interlocked.Exchange in DomainUnload, so the unload body runs at most once
/// until ResetExitHandlerEntered puts it back to 0.
/// </summary>
[FixedAddressValueType] internal static int exitHandlerEntered;
/// <summary>
/// initStageA to initStageD are progress states, and each has a Reset method below that returns it
/// to NotStarted.
/// </summary>
[FixedAddressValueType] internal static global::CrtImplementationDetails.Progress.State initStageA;
[FixedAddressValueType] internal static bool initFlag;
[FixedAddressValueType] internal static global::CrtImplementationDetails.Progress.State initStageB;
/// <summary>
/// DomainUnload does nothing while this is 0, so unload callbacks only run once it has been set
/// nonzero; ResetDomainReady clears it.
/// </summary>
[FixedAddressValueType] internal static int domainReady;
[FixedAddressValueType] internal static global::CrtImplementationDetails.Progress.State initStageC;
[FixedAddressValueType] internal static global::CrtImplementationDetails.Progress.State initStageD;
/// <summary>
/// Entry capacity of the app-domain on-exit table; _initatexit_app_domain sets it to 32 for a
/// 128-byte block, which is 4 bytes per entry.
/// </summary>
[FixedAddressValueType] internal static uint __exit_list_size_app_domain;
/// <summary>
/// Start of the app-domain on-exit table, stored in the form returned by _encode_pointer, so it
/// must go through _decode_pointer before being dereferenced.
/// </summary>
[FixedAddressValueType] internal static void** __onexitbegin_app_domain;
/// <summary>
/// Next free slot of the table; it starts equal to the begin pointer, which means the list is
/// empty.
/// </summary>
[FixedAddressValueType] internal static void** __onexitend_app_domain;
/// <summary>
/// Raw GCHandle value for the lock object seen as a pointer; GetLockHandle converts it back, and
/// null means no handle is held.
/// </summary>
[FixedAddressValueType] internal static void* lockCookie;
/// <summary>
/// Nesting count for EnterLockScope and LeaveLockScope; the lock object is freed only when it falls
/// back to 0.
/// </summary>
[FixedAddressValueType] internal static int lockDepth;

/// <summary>
/// With ThisCall, p0 is passed as the native this pointer and p1 follows as the ordinary argument,
/// the same layout used by every ThisCall string and exception import here.
/// </summary>
[DllImport("msvcp90.dll", EntryPoint = "_CreateFrameInfo@4", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.basic_string* StringInit(std.basic_string* p0, std.basic_string* p1);
/// <summary>
/// Forwards to the msvcp90 wrapper; the string's storage is released, but the 28-byte object itself
/// is not.
/// </summary>
public static void StringDestroy(std.basic_string* p0) { msvcp90.StringDestroy(p0); }
/// <summary>
/// The returned pointer points into the string's own buffer, so it is only valid while that string
/// is alive and unchanged.
/// </summary>
public static sbyte* StringCStr(std.basic_string* p0) { return msvcp90.StringCStr(p0); }
public static void delete(void* p0) { msvcr90.delete(p0); }
[DllImport("msvcr90.dll", EntryPoint = "_SetThrowImageBase@4", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void DeleteArray(void* p0);
[DllImport("msvcr90.dll", EntryPoint = "_WriteNCTBEntry@16", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.exception* ExceptionInit(std.exception* p0, std.exception* p1);
[DllImport("msvcr90.dll", EntryPoint = "__CallCatchBlock2@28", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void ExceptionDestroy(std.exception* p0);
/// <summary>
/// Unmanaged externs with no DllImport are implemented natively in this same image; MarshalAs U1
/// makes each bool result a single byte, where zero is false.
/// </summary>
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool GetExecutionMode(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool SetExecutionMode(TORREVIK_IP_P_t* p0, byte p1);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool GetSize(TORREVIK_IP_P_t* p0, byte* p1, ushort p2, ushort p3, ushort p4, byte p5);
/// <summary>
/// Standard secure conversion: p0 receives the converted count, p1 and p2 are the destination
/// buffer and its size, and p3 and p4 are the wide source and the maximum count to convert; zero is
/// returned on success.
/// </summary>
[DllImport("msvcr90.dll", EntryPoint = "_wcstombs_s", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern int wcstombs_s(uint* p0, sbyte* p1, uint p2, char* p3, uint p4);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool GetLen(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool SetLen(TORREVIK_IP_P_t* p0, sbyte* p1);
/// <summary>
/// Memory taken from malloc must go back through free below, not through delete or DeleteArray.
/// </summary>
[DllImport("msvcr90.dll", EntryPoint = "_malloc", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void* malloc(uint p0);
[DllImport("msvcr90.dll", EntryPoint = "_free", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void free(void* p0);
/// <summary>
/// This group of C++ exception runtime hooks registers, filters, detects rethrows of and
/// unregisters native exception objects that cross into managed frames.
/// </summary>
[DllImport("msvcr90.dll", EntryPoint = "___CxxQueryExceptionSize@0", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern int __CxxQueryExceptionSize();
[DllImport("msvcr90.dll", EntryPoint = "___CxxDetectRethrow@4", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern int __CxxDetectRethrow(void* p0);
[DllImport("msvcr90.dll", EntryPoint = "___CxxUnregisterExceptionObject@8", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void __CxxUnregisterExceptionObject(void* p0, int p1);
[DllImport("msvcr90.dll", EntryPoint = "___CxxExceptionFilter@16", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
[DllImport("msvcr90.dll", EntryPoint = "___CxxRegisterExceptionObject@8", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern int __CxxRegisterExceptionObject(void* p0, void* p1);
/// <summary>
/// Native allocation routine in this image with a byte count argument.
/// </summary>
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] public static extern void* AllocateNative(uint p0);
/// <summary>
/// ANSI path version; a nonzero result means the file was deleted.
/// </summary>
[DllImport("kernel32.dll", EntryPoint = "_DeleteFileA@4", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 DeleteFileA(sbyte* p0);
/// <summary>
/// p3 holds the MB_ style flags, and the result is the identifier of the button that was pressed.
/// </summary>
[DllImport("user32.dll", EntryPoint = "_MessageBoxA@16", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);
[DllImport("msvcp90.dll", EntryPoint = "_CreateInstance@8", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.basic_string* StringInit(std.basic_string* p0);
public static std.basic_string* StringInit(std.basic_string* p0, sbyte* p1) { return msvcp90.StringInit(p0, p1); }
/// <summary>
/// Assigns from a zero-terminated C string; the overload below assigns from another string and is
/// the one used by UninitializedCopyStrings and CopyAlarmTag.
/// </summary>
[DllImport("msvcp90.dll", EntryPoint = "_CreateFromProgIDW@8", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.basic_string* StringCopy(std.basic_string* p0, sbyte* p1);
[DllImport("msvcp90.dll", EntryPoint = "_CreateFromProgID@12", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.basic_string* StringCopy(std.basic_string* p0, std.basic_string* p1);
public static void* @new(uint p0) { return msvcr90.@new(p0); }
/// <summary>
/// Returns 0 when WM_QUIT is retrieved and -1 on error, so a loop that tests only for nonzero would
/// keep running after an error.
/// </summary>
public static __int32 GetMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3) { return user32.GetMessageA(p0, p1, p2, p3); }
[DllImport("kernel32.dll", EntryPoint = "_CloseHandle@4", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 CloseHandle(void* p0);
[DllImport("kernel32.dll", EntryPoint = "_DeleteCriticalSection@4", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);
public static __int32 connect(uint p0, sockaddr* p1, __int32 p2) { return ws2_32.connect(p0, p1, p2); }
/// <summary>
/// Posts to a thread's queue without waiting; DiagPoll sends message 1024 with a heap pointer in
/// p3.
/// </summary>
public static __int32 PostThreadMessageA(uint p0, uint p1, uint p2, nint p3) { return user32.PostThreadMessageA(p0, p1, p2, p3); }
[DllImport("msvcr90.dll", EntryPoint = "__CxxThrowException@8", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
/// <summary>
/// On success the result list in p3 is allocated by Winsock and is released with freeaddrinfo.
/// </summary>
public static __int32 getaddrinfo(sbyte* p0, sbyte* p1, addrinfo* p2, addrinfo** p3) { return ws2_32.getaddrinfo(p0, p1, p2, p3); }
/// <summary>
/// Raised by the checked iterator helpers below when a pointer falls outside its container or two
/// iterators belong to different containers.
/// </summary>
[DllImport("msvcr90.dll", EntryPoint = "__invalid_parameter_noinfo", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void _invalid_parameter_noinfo();
/// <summary>
/// Returns INVALID_SOCKET, which is all bits set, on failure; in SendBuffer that same value is the
/// -1 marking a closed socket.
/// </summary>
public static uint socket(__int32 p0, __int32 p1, __int32 p2) { return ws2_32.socket(p0, p1, p2); }
public static void Sleep(uint p0) { kernel32.Sleep(p0); }
/// <summary>
/// p4 is the removal flag, so unlike GetMessageA this call can look at the queue without taking the
/// message off it and without blocking.
/// </summary>
[DllImport("user32.dll", EntryPoint = "_PeekMessageA@20", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 PeekMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3, uint p4);
/// <summary>
/// A critical section set up here must be released with DeleteCriticalSection once no thread uses
/// it.
/// </summary>
[DllImport("kernel32.dll", EntryPoint = "_InitializeCriticalSection@4", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);
public static __int32 closesocket(uint p0) { return ws2_32.closesocket(p0); }
/// <summary>
/// Milliseconds since system start in a 32-bit counter that wraps after about 49.7 days; DiagPoll's
/// unsigned subtraction still gives the right interval across a single wrap.
/// </summary>
public static uint GetTickCount() { return kernel32.GetTickCount(); }
/// <summary>
/// Returns the number of bytes queued or -1 (SOCKET_ERROR), and SendBuffer tests for -1.
/// </summary>
public static __int32 send(uint p0, sbyte* p1, __int32 p2, __int32 p3) { return ws2_32.send(p0, p1, p2, p3); }
[DllImport("msvcr90.dll", EntryPoint = "_CtorCopy@16", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.exception* ExceptionInit(std.exception* p0, sbyte** p1);
[DllImport("msvcr90.dll", EntryPoint = "_Ctor@8", CallingConvention = ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern std.exception* ExceptionInit(std.exception* p0);
/// <summary>
/// Fills p0 with the UTC broken-down time for the 64-bit seconds value at p1 and returns 0 on
/// success.
/// </summary>
[DllImport("msvcr90.dll", EntryPoint = "__gmtime64_s", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 _gmtime64_s(tm* p0, long* p1);
[DllImport("version.dll", EntryPoint = "_GetFileVersionInfoA@16", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 GetFileVersionInfoA(sbyte* p0, uint p1, uint p2, void* p3);
[DllImport("user32.dll", EntryPoint = "_GetMenu@4", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern HMENU__ * GetMenu(HWND__* p0);
/// <summary>
/// Gives the buffer size GetFileVersionInfoA needs, so it is called first; VerQueryValueA then
/// reads entries from that filled buffer.
/// </summary>
[DllImport("version.dll", EntryPoint = "_GetFileVersionInfoSizeA@8", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern uint GetFileVersionInfoSizeA(sbyte* p0, uint* p1);
[DllImport("user32.dll", EntryPoint = "_GetMenuItemInfoA@16", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 GetMenuItemInfoA(HMENU__* p0, uint p1, __int32 p2, tagMENUITEMINFOA* p3);
/// <summary>
/// Plugin routines implemented natively in this image, each taking the same TORREVIK_IP_P_t block;
/// all but SetAboutText return a one-byte success flag.
/// </summary>
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] public static extern TORREVIK_IP_P_t* SetAboutText(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool ExtModulesCheck(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindDSparam(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool UpdateCPLDs(TORREVIK_IP_P_t* p0, byte* p1);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindFM1(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindAuxPLD(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindLoc(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindXC2(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool InitXC2(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindXC2S(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindXC4(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindSSIF(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool UpdateFRAM(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindServoAmp(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindServoEnc(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindEnc1(TORREVIK_IP_P_t* p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] [return:MarshalAs(UnmanagedType.U1)] public static extern bool FindEnc2(TORREVIK_IP_P_t* p0);
/// <summary>
/// p2 receives a pointer into the caller's version buffer, not a copy, so the buffer must outlive
/// every use of p2.
/// </summary>
[DllImport("version.dll", EntryPoint = "_VerQueryValueA@16", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 VerQueryValueA(void* p0, sbyte* p1, void** p2, uint* p3);
[DllImport("user32.dll", EntryPoint = "_GetMenuItemCount@4", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 GetMenuItemCount(HMENU__* p0);
/// <summary>
/// p1 is a position or a command identifier depending on the MF_BYPOSITION bit in p2, and p4 is the
/// ANSI item text.
/// </summary>
[DllImport("user32.dll", EntryPoint = "_InsertMenuA@20", CallingConvention = StdCall, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern __int32 InsertMenuA(HMENU__* p0, uint p1, uint p2, uint p3, sbyte* p4);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] public static extern void* _getFiberPtrId();
[DllImport("msvcr90.dll", EntryPoint = "__amsg_exit", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void _amsg_exit(__int32 p0);
[SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)] public static extern void __security_init_cookie();
[DllImport("msvcr90.dll", EntryPoint = "___std_terminate", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void terminate();
/// <summary>
/// Encoded pointers are only meaningful to _decode_pointer in the same process; the on-exit table
/// begin pointers are stored this way.
/// </summary>
public static void* _encode_pointer(void* p0) { return msvcr90._encode_pointer(p0); }
public static void* _decode_pointer(void* p0) { return msvcr90._decode_pointer(p0); }
/// <summary>
/// Returns the encoded form of null, which is the value to compare an encoded slot against instead
/// of a raw null.
/// </summary>
[DllImport("msvcr90.dll", EntryPoint = "__encoded_null", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void* _encoded_null();

/// <summary>
/// The msvcm90 imports with EntryPoint starting with # are bound by export ordinal, not by name;
/// these report load failures, aborts and nested failures during module start and stop.
/// </summary>
public static void ReportLoadFailure(String p0, System.Exception p1) { msvcm90.ReportLoadFailure(p0, p1); }
[DllImport("msvcm90.dll", EntryPoint = "#3503", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void ReportLoadFailure(String p0);
[DllImport("msvcm90.dll", EntryPoint = "#61744", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void ReportLoadAbort();
public static void ReportNestedFailure(System.Exception p0, System.Exception p1) { msvcm90.ReportNestedFailure(p0, p1); }
public static void RegisterUnloadHandler(System.EventHandler p0) { msvcm90.RegisterUnloadHandler(p0); }
[DllImport("msvcm90.dll", EntryPoint = "#4237", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern void _cexit();
/// <summary>
/// Exception filter used while native frames unwind; the result follows the usual EXCEPTION_ filter
/// convention.
/// </summary>
[DllImport("msvcm90.dll", EntryPoint = "#62388", CallingConvention = Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)] public static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
#pragma warning restore 626

/// <summary>
/// The message string is embedded at byte offset 0xc of the logic_error, so the returned C string
/// lives only as long as the exception object.
/// </summary>
internal static sbyte* LogicErrorWhat(std.logic_error* @this) { return StringCStr((std.basic_string*)((byte*)(@this)+0xc)); }

/// <summary>
/// Builds a new GroupBox copying only the listed properties; child controls, Name, Parent and event
/// handlers are not carried over, and Font is the same reference as the source's.
/// </summary>
internal static global::System.Windows.Forms.GroupBox CloneGroupBox(global::System.Windows.Forms.GroupBox src)
{
var o = new global::System.Windows.Forms.GroupBox();
o.Text = src.Text;
o.Location = src.Location;
o.Size = src.Size;
o.AutoSize = src.AutoSize;
o.Font = src.Font;
o.Anchor = src.Anchor;
return o;
}

/// <summary>
/// Image is assigned by reference, so both boxes show the same Image object and disposing it
/// affects both.
/// </summary>
internal static global::System.Windows.Forms.PictureBox ClonePictureBox(global::System.Windows.Forms.PictureBox src)
{
var o = new global::System.Windows.Forms.PictureBox();
o.Image = src.Image;
o.Location = src.Location;
o.Size = src.Size;
o.SizeMode = src.SizeMode;
o.Font = src.Font;
o.Anchor = src.Anchor;
return o;
}

/// <summary>
/// Items are added one at a time in source order and are the same object references; the selection
/// is not copied, so the clone starts with its Text but no selected index.
/// </summary>
internal static global::System.Windows.Forms.ComboBox CloneComboBox(global::System.Windows.Forms.ComboBox src)
{
var o = new global::System.Windows.Forms.ComboBox();
o.Text = src.Text;
o.Location = src.Location;
o.Size = src.Size;
o.Font = src.Font;
o.Anchor = src.Anchor;
for (var i = 0; i < src.Items.Count; i++) o.Items.Add(src.Items[i]);
return o;
}

internal static global::System.Windows.Forms.TextBox CloneTextBox(global::System.Windows.Forms.TextBox src)
{
var o = new global::System.Windows.Forms.TextBox();
o.Text = src.Text;
o.Location = src.Location;
o.Size = src.Size;
o.Font = src.Font;
o.Anchor = src.Anchor;
return o;
}

/// <summary>
/// Checked state is not copied, so the clone starts with the control's default check state.
/// </summary>
internal static global::System.Windows.Forms.CheckBox CloneCheckBox(global::System.Windows.Forms.CheckBox src)
{
var o = new global::System.Windows.Forms.CheckBox();
o.Text = src.Text;
o.Location = src.Location;
o.Size = src.Size;
o.Font = src.Font;
o.Anchor = src.Anchor;
return o;
}

/// <summary>
/// ImageList is assigned before ImageIndex so that the index refers into the same list the source
/// button uses.
/// </summary>
internal static global::System.Windows.Forms.Button CloneButton(global::System.Windows.Forms.Button src)
{
var o = new global::System.Windows.Forms.Button();
o.ImageList = src.ImageList;
o.ImageIndex = src.ImageIndex;
o.ImageAlign = src.ImageAlign;
o.Location = src.Location;
o.Size = src.Size;
o.Font = src.Font;
o.Anchor = src.Anchor;
o.Text = src.Text;
return o;
}

/// <summary>
/// Of the clone helpers, this is the one that also copies ForeColor.
/// </summary>
internal static global::System.Windows.Forms.Label CloneLabel(global::System.Windows.Forms.Label src)
{
var o = new global::System.Windows.Forms.Label();
o.Text = src.Text;
o.Location = src.Location;
o.Size = src.Size;
o.AutoSize = src.AutoSize;
o.Font = src.Font;
o.Anchor = src.Anchor;
        o.ForeColor = src.ForeColor;
return o;
}

internal static __int32 DeleteFile(sbyte* lpFileName) { return DeleteFileA(lpFileName); }

internal static __int32 MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType) { return MessageBoxA(hWnd, lpText, lpCaption, uType); }
/// <summary>
/// Integer exponent overload, computed by repeated squaring rather than through Math.Pow.
/// </summary>
internal static System.Double pow(System.Double _X, __int32 _Y) { return IntegerPower(_X, _Y); }
/// <summary>
/// Square and multiply: for 3^5, _Ux is 5 (binary 101), giving _Pow=3, then _X=9 (bit clear), then
/// _X=81 and _Pow=243. A negative _Y returns 1/_Pow, and _Y=0 returns 1.0. For int.MinValue the
/// negation wraps, but the cast to uint still yields the magnitude 2147483648.
/// </summary>
internal static System.Double IntegerPower(System.Double _X, __int32 _Y) { var _Ux = (uint)(_Y >= 0 ? _Y : -_Y); System.Double _Pow = 1.0; for (; ; _X *= _X) { if (((_Ux) & 1) != 0) _Pow *= _X; if ((_Ux >>= 1) == 0) return _Y < 0 ? 1 / _Pow : _Pow; } }

internal static __int32 GmTime64(tm* _Tm, long* _Time) { return _gmtime64_s(_Tm, _Time); }

internal static __int32 GetMessage(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax) { return GetMessageA(lpMsg, hWnd, wMsgFilterMin, wMsgFilterMax); }

/// <summary>
/// The first word of the aux container object holds the owning container pointer.
/// </summary>
internal static std._Aux_cont* AuxContInit(std._Aux_cont* @this, std._Container_base_aux* _Pcont) { *(std._Container_base_aux**)(@this) = _Pcont; return @this; }

internal static std._Container_base_aux* ContainerBaseAuxInit(std._Container_base_aux* @this) { return @this; }

internal static void ContainerBaseAuxDestroy(std._Container_base_aux* @this) { return; }

/// <summary>
/// A zero first word means the iterator belongs to no container, which IteratorHasContainer reports
/// as false.
/// </summary>
internal static std._Iterator_base_aux* IteratorBaseAuxInit(std._Iterator_base_aux* @this) { *(uint32_t*)(@this) = 0; return @this; }

/// <summary>
/// The iterator takes the first word of the container, and IteratorSameContainer and
/// IteratorHasContainer later compare exactly this word.
/// </summary>
internal static void IteratorAdopt(std._Iterator_base_aux* @this, std._Container_base_aux* _Pcont) { *(uint32_t*)(@this) = *(uint32_t*)(_Pcont); }

internal static bool IteratorSameContainer(std._Iterator_base_aux* @this, std._Iterator_base_aux* _Other) { return *(std._Container_base_aux**)(@this) == *(std._Container_base_aux**)(_Other); }

internal static bool IteratorHasContainer(std._Iterator_base_aux* @this) { return *(std._Container_base_aux**)(@this) != null; }

/// <summary>
/// Placement form: no memory is allocated, and _Where is returned so that a constructor can run in
/// storage the caller already owns.
/// </summary>
internal static void* @new(uint __formal, void* _Where) { return _Where; }

internal static void delete(void* __formal, void* _Where) { }

/// <summary>
/// Thread entry point; lpParam must point to the TORREVIK_Diag_t that the diag thread serves.
/// </summary>
internal static uint32_t MyThreadFunction(void* lpParam) { return DiagThread((TORREVIK_Diag_t*)lpParam); }

/// <summary>
/// Called repeatedly with the current tick count. While disconnected it tries to connect once both
/// gate bytes in the torrevik_ip block are nonzero. While connected it posts a type 3 message once
/// 60000 ms have passed since the last recorded time, for example last=100000 and now=165000, a
/// difference of 65000. Across a counter wrap, last=4294960000 and now=52000 give 59296, so no
/// message is posted.
/// </summary>
internal static void DiagPoll(TORREVIK_Diag_t* torrevik_diag, uint32_t dwTime)
{
    // Each message is 8 bytes from @new and goes to another thread, which owns it from then on;
    // DiagPoll never frees one.
    diagThreadMsg_t* msg;
    if (torrevik_diag->torrevik_connect_success == 0)
    {
        // Both bytes, at offsets 42144 and 32913 of the torrevik_ip block, must be nonzero before
        // a connect is tried; SendBuffer also drops the link when byte 42144 is zero.
        if (*((byte*)torrevik_ip + 42144) == 0) return;
        if (*((byte*)torrevik_ip + 32913) == 0) return;
        if (DiagConnect(torrevik_diag) == false)
        {
            // A failed connect blocks the calling thread for 10 s, so a polling loop on this
            // thread stalls for that time before the next attempt.
            Sleep(10000);
        }
        else
        {
            // The 8-byte message goes to the diag block's thread.
            // Message 1024 carries the pointer in lParam, so the receiver has to free it. Type 2
            // follows a successful connect.
            msg = (diagThreadMsg_t*)@new(8);
            msg->type = 2;
            PostThreadMessageA(torrevik_diag->dwThreadId, 1024, 0, (nint)msg);
            // Starting the timer at the connect moment delays the first type 3 message by a full
            // 60000 ms.
            torrevik_diag->dwLastCommTime = dwTime;
        }
    }
    else if (dwTime - torrevik_diag->dwLastCommTime >= 60000)
    {
        msg = (diagThreadMsg_t*)@new(8);
        msg->type = 3;
        PostThreadMessageA(torrevik_diag->dwThreadId, 1024, 0, (nint)msg);
        // Updating the time here holds the next type 3 post for another 60000 ms; without it every
        // later poll would post one.
        torrevik_diag->dwLastCommTime = dwTime;
    }
}

/// <summary>
/// Bit 0 of _Addr decides whether the 28-byte object is freed after its contents are destroyed;
/// DestroyStringElement passes 0, so vector elements are destroyed in place and their storage is
/// released by the vector.
/// </summary>
internal static void* StringDeletingDestructor(std.basic_string* _Wright, uint _Addr) { StringDestroy(_Wright); if ((_Addr & 1) != 0) { delete((void*)_Wright); } return _Wright; }

/// <summary>
/// Copies the native string up to its terminating zero into a managed string and writes it under
/// the LOG path.
/// </summary>
internal static void WriteLog(TORREVIK_Diag_t* torrevik_diag, XMLNetTCP torrevik_xml, std.basic_string* msg) { torrevik_xml.WriteString("LOG", new string(StringCStr(msg))); }

/// <summary>
/// Writes four ALARM entries: the int at offset 592, the int at offset 921, a fault bitmask, and
/// the message text. Bit i of the bitmask is set when the byte at 5 + 98*i is nonzero for i from 0
/// to 5 (offsets 5, 103, 201, 299, 397 and 495). If only entries 0 and 2 are nonzero, the value
/// written is 5.
/// </summary>
internal static void WriteAlarm(TORREVIK_Diag_t* torrevik_diag, XMLNetTCP torrevik_xml, std.basic_string* msg)
{
    var ip = (byte*)(torrevik_ip);
    var flags = (uint)(*(int*)(ip + 592));
    torrevik_xml.WriteString("ALARM/FLAGS", flags.ToString());
    var alarmstate = (uint)(*(int*)(ip + 921));
    torrevik_xml.WriteString("ALARM/ALARMSTATE", alarmstate.ToString());
    uint faultstates = 0;
    for (var i = (byte)0; i < 6; i++)
    {
        if (*(ip + i * 98 + 5) != 0) faultstates |= 1u << i;
    }
    torrevik_xml.WriteString("ALARM/PID_FAULT", faultstates.ToString());
    torrevik_xml.WriteString("ALARM/MESSAGE", new string(StringCStr(msg)));
}

/// <summary>
/// Writes a fixed set of DIAGNOSTIC entries from the torrevik_ip block. Most decimal values use F1
/// or F2 with the invariant culture, so the separator is always a dot. Three floats are scaled by
/// 1/256, so a stored 12800.0 is written as 50.0. Analog words run from 0 to 4095 and map to 0 to
/// 10, so 2048 is written as 5.0. The 6 servo blocks are 38 bytes apart and start at offset 1444.
/// </summary>
internal static void WriteDiagnostics(TORREVIK_Diag_t* torrevik_diag, XMLNetTCP torrevik_xml)
{
    var ip = (byte*)(torrevik_ip);
    var invariant = System.Globalization.CultureInfo.InvariantCulture;
    string analogIn = null;
    string analogOut = null;
    string servo = null;
    double value = *(float*)(ip + 681) / 256.0;
    torrevik_xml.WriteString("DIAGNOSTIC/CPU_TEMP", value.ToString("F1", invariant));
    value = *(float*)(ip + 673) / 256.0;
    torrevik_xml.WriteString("DIAGNOSTIC/VCC24", value.ToString("F1", invariant));
    value = *(float*)(ip + 677) / 256.0;
    torrevik_xml.WriteString("DIAGNOSTIC/VCC5", value.ToString("F1", invariant));
    // Reads inputs from words at offsets 661, 663, 665 and 667 under IN0 to IN3; the outputs that
    // follow at 669 and 671 are written under OUT0 and OUT1.
    for (var i = (byte)0; i < 4; i++)
    {
        analogIn = string.Format("DIAGNOSTIC/ANALOG_IO/IN{0}", i);
        value = *(ushort*)(ip + 661 + i * 2) / 4095.0 * 10.0;
        torrevik_xml.WriteString(analogIn, value.ToString("F1", invariant));
    }
    for (var i = (byte)0; i < 2; i++)
    {
        analogOut = string.Format("DIAGNOSTIC/ANALOG_IO/OUT{0}", i);
        value = *(ushort*)(ip + 669 + i * 2) / 4095.0 * 10.0;
        torrevik_xml.WriteString(analogOut, value.ToString("F1", invariant));
    }
    // One byte per input from offset 613, with a nonzero byte setting bit i; if bytes 0 and 11 are
    // nonzero the value is 1+2048=2049.
    uint bits = 0;
    for (var i = (byte)0; i < 32; i++)
    {
        if (*(ip + 613 + i) != 0) bits |= 1u << i;
    }
    // The mask keeps bits 0 to 11, so only bytes 613 to 624 can affect IN, even though 32 bytes
    // are scanned.
    bits &= 4095;
    torrevik_xml.WriteString("DIAGNOSTIC/DIGITAL_IO/IN", bits.ToString());
    bits = 0;
    // Sixteen output bytes from offset 645 give bits 0 to 15, written with WriteInt rather than
    // WriteString.
    for (var i = (byte)0; i < 16; i++)
    {
        if (*(ip + 645 + i) != 0) bits |= 1u << i;
    }
    torrevik_xml.WriteInt("DIAGNOSTIC/DIGITAL_IO/OUT", (int32_t)(bits));
    for (var i = (byte)0; i < 6; i++)
    {
        var amp = ip + 1444 + i * 38;
        // A servo block whose byte 6 is zero is skipped completely, so its SERVO_i entries are
        // absent instead of being written as zero.
        if (*(amp + 6) == 0) continue;
        servo = string.Format("DIAGNOSTIC/SERVO_{0}", i);
        // Read as a signed byte, so values from 128 up are written as negative temperatures.
        var temp = *(sbyte*)(amp + 26);
        torrevik_xml.WriteString(servo + "/TEMP", temp.ToString());
        // Raw byte times 2, so 160 gives 320. It uses the default ToString with no format or
        // culture, unlike the neighbouring entries.
        double dcVoltage = *(amp + 30) * 2.0;
        torrevik_xml.WriteString(servo + "/DC_V", dcVoltage.ToString());
        // Raw byte divided by 8 with two decimals, so 20 gives 2.50.
        double peakCurrent = *(amp + 25) / 8.0;
        torrevik_xml.WriteString(servo + "/PEAK_CURR", peakCurrent.ToString("F2", invariant));
        var alarmFlags = (uint)(*(int*)(amp + 9));
        torrevik_xml.WriteString(servo + "/ALARM_FLAGS", alarmFlags.ToString());
        var encoderErrors = (uint)(*(amp + 27));
        torrevik_xml.WriteString(servo + "/ENCERR", encoderErrors.ToString());
        var maxFollowingError = (uint)(*(ushort*)(amp + 28));
        torrevik_xml.WriteString(servo + "/MAX_FERR", maxFollowingError.ToString());
        // The byte at 31 divided by 16 (80 gives 5.0) and the byte at 32 divided by 4 (96 gives
        // 24.0), both with one decimal.
        double ext5V = *(amp + 31) / 16.0;
        torrevik_xml.WriteString(servo + "/EXT5V", ext5V.ToString("F1", invariant));
        double vcc24 = *(amp + 32) / 4.0;
        torrevik_xml.WriteString(servo + "/VCC24", vcc24.ToString("F1", invariant));
    }
}

/// <summary>
/// Returns false without sending when the socket is already closed, when byte 42144 of the
/// torrevik_ip block is zero, or when send returns -1. In the last two cases the socket is closed,
/// s is set to -1 and the connect flag is cleared, so DiagPoll will try to reconnect. Any other
/// send result, including a count below len, returns true.
/// </summary>
internal static bool SendBuffer(TORREVIK_Diag_t* torrevik_diag, sbyte* buff, __int32 len)
{
    if (torrevik_diag->s == -1) return false;
    if (*((byte*)torrevik_ip + 42144) == 0) { closesocket((uint)torrevik_diag->s); torrevik_diag->s = -1; torrevik_diag->torrevik_connect_success = 0; return false; }
    if (send((uint)torrevik_diag->s, buff, len, 0) == -1) { closesocket((uint)torrevik_diag->s); torrevik_diag->s = -1; torrevik_diag->torrevik_connect_success = 0; return false; }
    return true;
}

internal static void StringVectorDestroy(std.ce* @this) { StringVectorDestructor((std.ci*)(@this)); return; }

internal static void AlarmVectorDestroy(std.cg* @this) { AlarmVectorDestructor((std.ck*)(@this)); return; }

/// <summary>
/// Vector layout: the allocator is at +0x8, the first element at +0xc, the end of used elements at
/// +0x10, and the end of capacity at +0x14; begin and end wrap +0xc and +0x10 in checked iterators.
/// </summary>
internal static std.ch* StringVectorBegin(std.cb* @this, std.ch* _Result) { StringIteratorInit(_Result, *(std.basic_string**)((byte*)(@this) + 0xc), (std._Container_base_aux*)(@this)); return _Result; }

internal static std.ch* StringVectorEnd(std.cb* @this, std.ch* _Result) { StringIteratorInit(_Result, *(std.basic_string**)((byte*)(@this) + 0x10), (std._Container_base_aux*)(@this)); return _Result; }

/// <summary>
/// All three pointers are nulled first, so a capacity of 0 leaves an empty vector and returns
/// false. A capacity above StringVectorMaxSize goes to StringVectorTooLong. Otherwise storage is
/// allocated with last set to first and the capacity end set at 28 bytes per element, so a capacity
/// of 4 ends 112 bytes past first.
/// </summary>
internal static bool StringVectorBuy(std.cb* @this, uint _Capacity) { *(std.basic_string**)((byte*)(@this) + 0xc) = *(std.basic_string**)((byte*)(@this) + 0x10) = *(std.basic_string**)((byte*)(@this) + 0x14) = null; if (_Capacity == 0) { return false; } if (StringVectorMaxSize(@this) < _Capacity) { StringVectorTooLong(); } else { *(std.basic_string**)((byte*)(@this) + 0xc) = StringAllocatorAllocate((std.cd*)((byte*)(@this) + 0x8), _Capacity); *(std.basic_string**)((byte*)(@this) + 0x10) = *(std.basic_string**)((byte*)(@this) + 0xc); *(std.basic_string**)((byte*)(@this) + 0x14) = (std.basic_string*)((byte*)(*(std.basic_string**)((byte*)(@this) + 0xc)) + _Capacity * 28); } return true; }

/// <summary>
/// Destroys the used range, releases storage by element count from capacity ((end - first)/28), and
/// nulls all three pointers; a second call finds first null and only re-nulls them.
/// </summary>
internal static void StringVectorTidy(std.cb* @this) { if (*(std.basic_string**)((byte*)(@this) + 0xc) != null) { StringVectorDestroyRange(@this, *(std.basic_string**)((byte*)(@this) + 0xc), *(std.basic_string**)((byte*)(@this) + 0x10)); StringAllocatorDeallocate((std.cd*)((byte*)(@this) + 0x8), *(std.basic_string**)((byte*)(@this) + 0xc), (uint)(((byte*)(*(std.basic_string**)((byte*)(@this) + 0x14)) - (byte*)(*(std.basic_string**)((byte*)(@this) + 0xc))) / 28)); } *(std.basic_string**)((byte*)(@this) + 0xc) = *(std.basic_string**)((byte*)(@this) + 0x10) = *(std.basic_string**)((byte*)(@this) + 0x14) = null; return; }

internal static std.cd* StringAllocatorSelf(std.cd* _Al) { return _Al; }

[SpecialName] internal static std.cd* StringAllocatorSelf(std.cd* _Al2, std.cd* _Al1) { return _Al2; }

internal static std.cj* AlarmVectorBegin(std.cc* @this, std.cj* _Result) { AlarmIteratorInit(_Result, *(xmlAlarmTag**)((byte*)(@this) + 0xc), (std._Container_base_aux*)(@this)); return _Result; }

internal static std.cj* AlarmVectorEnd(std.cc* @this, std.cj* _Result) { AlarmIteratorInit(_Result, *(xmlAlarmTag**)((byte*)(@this) + 0x10), (std._Container_base_aux*)(@this)); return _Result; }

/// <summary>
/// Same steps as StringVectorBuy with 40-byte alarm tags, so a capacity of 3 ends 120 bytes past
/// first.
/// </summary>
internal static bool AlarmVectorBuy(std.cc* @this, uint _Capacity) { *(xmlAlarmTag**)((byte*)(@this) + 0xc) = *(xmlAlarmTag**)((byte*)(@this) + 0x10) = *(xmlAlarmTag**)((byte*)(@this) + 0x14) = null; if (_Capacity == 0) { return false; } if (AlarmVectorMaxSize(@this) < _Capacity) { AlarmVectorTooLong(); } else { *(xmlAlarmTag**)((byte*)(@this) + 0xc) = AlarmAllocatorAllocate((std.cf*)((byte*)(@this) + 0x8), _Capacity); *(xmlAlarmTag**)((byte*)(@this) + 0x10) = *(xmlAlarmTag**)((byte*)(@this) + 0xc); *(xmlAlarmTag**)((byte*)(@this) + 0x14) = (xmlAlarmTag*)((byte*)(*(xmlAlarmTag**)((byte*)(@this) + 0xc)) + _Capacity * 40); } return true; }

/// <summary>
/// Mirrors StringVectorTidy, with the capacity count taken as (end - first)/40.
/// </summary>
internal static void AlarmVectorTidy(std.cc* @this) { if (*(xmlAlarmTag**)((byte*)(@this) + 0xc) != null) { AlarmVectorDestroyRange(@this, *(xmlAlarmTag**)((byte*)(@this) + 0xc), *(xmlAlarmTag**)((byte*)(@this) + 0x10)); AlarmAllocatorDeallocate((std.cf*)((byte*)(@this) + 0x8), *(xmlAlarmTag**)((byte*)(@this) + 0xc), (uint)(((byte*)(*(xmlAlarmTag**)((byte*)(@this) + 0x14)) - (byte*)(*(xmlAlarmTag**)((byte*)(@this) + 0xc))) / 40)); } *(xmlAlarmTag**)((byte*)(@this) + 0xc) = *(xmlAlarmTag**)((byte*)(@this) + 0x10) = *(xmlAlarmTag**)((byte*)(@this) + 0x14) = null; return; }

internal static std.cf* AlarmAllocatorSelf(std.cf* _Al) { return _Al; }

[SpecialName] internal static std.cf* AlarmAllocatorSelf(std.cf* _Al2, std.cf* _Al1) { return _Al2; }

internal static uint StringVectorMaxSize(std.cb* @this) { return StringAllocatorMaxSize((std.cd*)((byte*)(@this) + 0x8)); }

internal static void StringVectorDestroyRange(std.cb* @this, std.basic_string* _First, std.basic_string* _Last) { DestroyStringRange(_First, _Last, (std.cd*)((byte*)(@this) + 0x8)); return; }

/// <summary>
/// The count is not used because delete releases the whole block in one call.
/// </summary>
internal static void StringAllocatorDeallocate(std.cd* @this, std.basic_string* _Ptr, uint count) { delete((void*)(_Ptr)); return; }

internal static std.basic_string* StringAllocatorAllocate(std.cd* @this, uint _Count) { return AllocateStrings(_Count, null); }

internal static void AuxAllocatorDeallocate(std.cl* @this, std._Aux_cont* _Ptr, uint count) { delete((void*)(_Ptr)); return; }

internal static uint AlarmVectorMaxSize(std.cc* @this) { return AlarmAllocatorMaxSize((std.cf*)((byte*)(@this) + 0x8)); }

internal static void AlarmVectorDestroyRange(std.cc* @this, xmlAlarmTag* _First, xmlAlarmTag* _Last) { DestroyAlarmRange(_First, _Last, (std.cf*)((byte*)(@this) + 0x8)); return; }

internal static void AlarmAllocatorDeallocate(std.cf* @this, xmlAlarmTag* _Ptr, uint count) { delete((void*)(_Ptr)); return; }

internal static xmlAlarmTag* AlarmAllocatorAllocate(std.cf* @this, uint _Count) { return AllocateAlarms(_Count, null); }

internal static std.ch* StringIteratorInit(std.ch* @this, std.basic_string* _Ptr, std._Container_base_aux* _Pvector) { StringConstIteratorInit((std.bz*)(@this), _Ptr, _Pvector); return @this; }

internal static bool StringIteratorNotEqual(std.bz* @this, std.bz* _Right) { return !StringConstIteratorEqual(@this, _Right); }

internal static std.cj* AlarmIteratorInit(std.cj* @this, xmlAlarmTag* _Ptr, std._Container_base_aux* _Pvector) { AlarmConstIteratorInit((std.ca*)(@this), _Ptr, _Pvector); return @this; }

internal static bool AlarmIteratorNotEqual(std.ca* @this, std.ca* _Right) { return !AlarmConstIteratorEqual(@this, _Right); }

/// <summary>
/// The value 153391689 is the largest uint divided by the 28-byte element size, rounded down, so
/// _Capacity*28 in StringVectorBuy stays at or below 4294967292 and never wraps. The guard always
/// returns it because it is nonzero.
/// </summary>
internal static uint StringAllocatorMaxSize(std.cd* @this) { uint __ret = 153391689; return __ret > 0 ? __ret : 1; }

internal static std._Aux_cont* AuxAllocatorAllocate(std.cl* @this, uint _Count) { return AllocateAuxConts(_Count, null); }

/// <summary>
/// The value 107374182 is the largest uint divided by 40, so _Capacity*40 stays at or below
/// 4294967280.
/// </summary>
internal static uint AlarmAllocatorMaxSize(std.cf* @this) { uint __ret = 107374182; return __ret > 0 ? __ret : 1; }

/// <summary>
/// Accepts _Ptr only when the container is non-null and first ≤ _Ptr ≤ last, so the end position
/// itself is a valid iterator; anything else calls _invalid_parameter_noinfo. The element pointer
/// is stored at +0x4, after the container word.
/// </summary>
internal static std.bz* StringConstIteratorInit(std.bz* @this, std.basic_string* _Ptr, std._Container_base_aux* _Pvector) { StringRanitInit((std.cm*)(@this)); if (_Pvector == null || *(std.basic_string**)((byte*)(_Pvector) + 0xc) > _Ptr || _Ptr > *(std.basic_string**)((byte*)(_Pvector) + 0x10)) { _invalid_parameter_noinfo(); } IteratorAdopt((std._Iterator_base_aux*)(@this), _Pvector); *(std.basic_string**)((byte*)(@this) + 0x4) = _Ptr; return @this; }

/// <summary>
/// Comparing requires this iterator to have a container and both iterators to share it; only then
/// are the element pointers at +0x4 compared.
/// </summary>
internal static bool StringConstIteratorEqual(std.bz* @this, std.bz* _Right) { if (IteratorHasContainer((std._Iterator_base_aux*)(@this)) == false || IteratorSameContainer((std._Iterator_base_aux*)(@this), (std._Iterator_base_aux*)(_Right)) == false) { _invalid_parameter_noinfo(); } return *(std.basic_string**)((byte*)(@this) + 0x4) == *(std.basic_string**)((byte*)(_Right) + 0x4); }

internal static std.ca* AlarmConstIteratorInit(std.ca* @this, xmlAlarmTag* _Ptr, std._Container_base_aux* _Pvector) { AlarmRanitInit((std.cn*)(@this)); if (_Pvector == null || *(xmlAlarmTag**)((byte*)(_Pvector) + 0xc) > _Ptr || _Ptr > *(xmlAlarmTag**)((byte*)(_Pvector) + 0x10)) { _invalid_parameter_noinfo(); } IteratorAdopt((std._Iterator_base_aux*)(@this), _Pvector); *(xmlAlarmTag**)((byte*)(@this) + 0x4) = _Ptr; return @this; }

internal static bool AlarmConstIteratorEqual(std.ca* @this, std.ca* _Right) { if (IteratorHasContainer((std._Iterator_base_aux*)(@this)) == false || IteratorSameContainer((std._Iterator_base_aux*)(@this), (std._Iterator_base_aux*)(_Right)) == false) { _invalid_parameter_noinfo(); } return *(xmlAlarmTag**)((byte*)(@this) + 0x4) == *(xmlAlarmTag**)((byte*)(_Right) + 0x4); }

/// <summary>
/// StringRanitInit, StringIteratorBaseInit and IteratorBaseAuxInit form a chain whose only effect
/// is to zero the iterator's container word.
/// </summary>
internal static std.cm* StringRanitInit(std.cm* @this) { StringIteratorBaseInit((std.co*)(@this)); return @this; }

internal static std.cn* AlarmRanitInit(std.cn* @this) { AlarmIteratorBaseInit((std.cp*)(@this)); return @this; }

internal static std.co* StringIteratorBaseInit(std.co* @this) { IteratorBaseAuxInit((std._Iterator_base_aux*)(@this)); return @this; }

internal static std.cp* AlarmIteratorBaseInit(std.cp* @this) { IteratorBaseAuxInit((std._Iterator_base_aux*)(@this)); return @this; }

/// <summary>
/// Allocator rebinding holds no state, so the target allocator is returned unchanged and other is
/// ignored.
/// </summary>
internal static std.cl* AuxAllocatorFromString(std.cl* @this, std.cd* other) { return @this; }

internal static std.cl* AuxAllocatorFromAlarm(std.cl* @this, std.cf* other) { return @this; }

/// <summary>
/// Passes a default tag to select the overload that dereferences the iterator and returns its raw
/// element pointer.
/// </summary>
internal static std.basic_string* CheckedBaseString(std.basic_string** _It) { return CheckedBaseString(_It, default(std._Unchanged_checked_iterator_base_type_tag)); }

internal static std.random_access_iterator_tag* StringIteratorCategory(std.random_access_iterator_tag* tag, std.basic_string** first, std.basic_string** last) { return tag; }

internal static std._Nonscalar_ptr_iterator_tag StringPtrCategory(std.basic_string** first, std.basic_string** last) { return default(std._Nonscalar_ptr_iterator_tag); }

internal static xmlAlarmTag* CheckedBaseAlarm(xmlAlarmTag** _It) { return CheckedBaseAlarm(_It, default(std._Unchanged_checked_iterator_base_type_tag)); }

internal static std.random_access_iterator_tag* AlarmIteratorCategory(std.random_access_iterator_tag* tag, xmlAlarmTag** first, xmlAlarmTag** last) { return tag; }

internal static std._Nonscalar_ptr_iterator_tag AlarmPtrCategory(xmlAlarmTag** first, xmlAlarmTag** last) { return default(std._Nonscalar_ptr_iterator_tag); }

/// <summary>
/// Walks 28 bytes at a time, destroying each string in place; equal bounds do nothing, and the tag
/// only selects this overload.
/// </summary>
internal static void DestroyStringRange(std.basic_string* _First, std.basic_string* _Last, std.cd* _Al, std._Nonscalar_ptr_iterator_tag tag) { while (_First != _Last) { StringAllocatorDestroy(_Al, _First); _First = (std.basic_string*)((byte*)(_First) + 28); } }

internal static void DestroyAlarmRange(xmlAlarmTag* _First, xmlAlarmTag* _Last, std.cf* _Al, std._Nonscalar_ptr_iterator_tag tag) { while (_First != _Last) { AlarmAllocatorDestroy(_Al, _First); _First = (xmlAlarmTag*)((byte*)(_First) + 40); } }

internal static void StringAllocatorDestroy(std.cd* @this, std.basic_string* _Ptr) { DestroyStringElement(_Ptr); return; }

internal static void AlarmAllocatorDestroy(std.cf* @this, xmlAlarmTag* _Ptr) { DestroyAlarmElement(_Ptr); return; }

internal static std.basic_string* CheckedBaseString(std.basic_string** _It, std._Unchanged_checked_iterator_base_type_tag tag) { return *_It; }

/// <summary>
/// Copy-constructs each source string into raw destination storage and returns the position after
/// the last copy, so copying 3 strings advances _Dest by 84 bytes.
/// </summary>
internal static std.basic_string* UninitializedCopyStrings(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest, std.forward_iterator_tag categoryTag, std._Nonscalar_ptr_iterator_tag ptrTag, std._Range_checked_iterator_tag checkedTag) { while (_First != _Last) { StringCopy(_Dest, _First); _Dest = (std.basic_string*)((byte*)(_Dest) + 28); _First = (std.basic_string*)((byte*)(_First) + 28); } return _Dest; }

internal static xmlAlarmTag* CheckedBaseAlarm(xmlAlarmTag** _It, std._Unchanged_checked_iterator_base_type_tag tag) { return *_It; }

/// <summary>
/// Each 40-byte alarm tag is three 4-byte words followed by a 28-byte string at 0xc, copied by
/// CopyAlarmTag.
/// </summary>
internal static xmlAlarmTag* UninitializedCopyAlarms(xmlAlarmTag* _First, xmlAlarmTag* _Last, xmlAlarmTag* _Dest, std.forward_iterator_tag categoryTag, std._Nonscalar_ptr_iterator_tag ptrTag, std._Range_checked_iterator_tag checkedTag) { while (_First != _Last) { CopyAlarmTag(_Dest, _First); _Dest = (xmlAlarmTag*)((byte*)(_Dest) + 40); _First = (xmlAlarmTag*)((byte*)(_First) + 40); } return _Dest; }

internal static void DestroyStringElement(std.basic_string* _Ptr) { StringDeletingDestructor(_Ptr, 0); return; }

internal static void DestroyAlarmElement(xmlAlarmTag* _Ptr) { AlarmDeletingDestructor(_Ptr, 0); return; }

/// <summary>
/// The three leading words are copied bitwise; the string at 0xc is copied through StringCopy so
/// each tag owns its own text.
/// </summary>
internal static xmlAlarmTag* CopyAlarmTag(xmlAlarmTag* @this, xmlAlarmTag* s) { *(uint32_t*)(@this) = *(uint32_t*)(s); *(uint32_t*)((byte*)(@this) + 0x4) = *(uint32_t*)((byte*)(s) + 0x4); *(uint32_t*)((byte*)(@this) + 0x8) = *(uint32_t*)((byte*)(s) + 0x8); StringCopy((std.basic_string*)((byte*)(@this) + 0xc), (std.basic_string*)((byte*)(s) + 0xc)); return @this; }

/// <summary>
/// As with strings, bit 0 of _Addr decides whether the tag is freed; DestroyAlarmElement passes 0.
/// </summary>
internal static void* AlarmDeletingDestructor(xmlAlarmTag* @this, uint _Addr) { AlarmDestructor(@this); if ((_Addr & 1) != 0) { delete((void*)(@this)); } return @this; }

internal static void AlarmDestructor(xmlAlarmTag* @this) { StringDestroy((std.basic_string*)((byte*)(@this) + 0xc)); return; }

/// <summary>
/// Math.Abs on int.MinValue throws OverflowException instead of returning a value.
/// </summary>
internal static int abs(int _X) { return global::System.Math.Abs(_X); }

internal static double abs(double _X) { return global::System.Math.Abs(_X); }

/// <summary>
/// Counts bytes equal to 128 at 16 entries spaced 14 bytes apart starting at offset 937 (the last
/// is at 1147), plus the bytes at offsets 1161, 1184 and 1211. The BootDialog is shown modally once
/// if any match, whatever the count, and is disposed when the method ends.
/// </summary>
internal static void piExtModulesCheck()
{
    var ip = (byte*)(torrevik_ip);
    using var bootDialog = new TORREVIK_IP_P_plugin.BootDialog();
    var pending = 0;
    for (var i = 0; i < 16; i++)
    {
        if (*(ip + 931 + i * 14 + 6) == 128) pending++;
    }
    if (*(ip + 1161) == 128) pending++;
    if (*(ip + 1184) == 128) pending++;
    if (*(ip + 1211) == 128) pending++;
    if (pending != 0) bootDialog.ShowDialog();
}

/// <summary>
/// Scans to the terminating zero and writes the bytes unchanged to a fixed file. The terminator is
/// not written and no line break is added, so successive records follow each other directly. An
/// empty record still creates or opens the file and writes zero bytes.
/// </summary>
internal static void PI_PROBEFINISHED(sbyte* proberec)
{
    var end = proberec;
    while (*end != 0) end++;
    var length = (int)(end - proberec);
    var path = "c:\\TORREVIK_IP_PROBE.txt";
    var data = new byte[length];
    for (var i = 0; i < length; i++) data[i] = (byte)proberec[i];
    global::System.IO.FileStream stream;
    // An existing file is opened for appending and a missing one is created; the finally block
    // closes the stream even if Write throws.
    if (global::System.IO.File.Exists(path)) stream = new global::System.IO.FileStream(path, global::System.IO.FileMode.Append);
    else stream = new global::System.IO.FileStream(path, global::System.IO.FileMode.Create);
    try { stream.Write(data, 0, length); }
    finally { stream.Close(); }
}

/// <summary>
/// Returns false only when __native_dllmain_reason is 0 or 1 and __native_vcclrit_reason equals
/// uint.MaxValue; every other combination counts as valid.
/// </summary>
internal static bool IsLoadReasonValid() { return (__native_dllmain_reason == uint.MaxValue) || (__native_vcclrit_reason != uint.MaxValue) || (__native_dllmain_reason != 1 && __native_dllmain_reason != 0); }

internal static int KeepAliveCallback(void* cookie) { GC.KeepAlive(int.MaxValue); return 0; }

/// <summary>
/// True for the default domain when it is not yet initialized, or for another domain when neither
/// that domain nor the native startup state shows prior initialization.
/// </summary>
internal static bool NeedsNativeInit() { return (IsDefaultDomain() && defaultDomainInitialized == false) || (IsNotDefaultDomain() && otherDomainInitialized == false && __native_startup_state == 0); }

internal static void ResetDomainReady() { domainReady = 0; return; }

internal static void ResetExitHandlerEntered() { exitHandlerEntered = 0; return; }

internal static void ResetInitFlag() { initFlag = false; return; }

internal static void ResetInitStageC() { initStageC = global::CrtImplementationDetails.Progress.State.NotStarted; return; }

internal static void ResetInitStageB() { initStageB = global::CrtImplementationDetails.Progress.State.NotStarted; return; }

internal static void ResetInitStageD() { initStageD = global::CrtImplementationDetails.Progress.State.NotStarted; return; }

internal static void ResetInitStageA() { initStageA = global::CrtImplementationDetails.Progress.State.NotStarted; return; }

/// <summary>
/// The gcroot message is set before InitializeNative runs, so if that throws, Initialize's catch
/// reports this text through GcRootGet.
/// </summary>
internal static void InitializeDefaultDomain(global::CrtImplementationDetails.LanguageSupport* __this) { GcRootSet((gcroot*)(__this), "The C++ module failed to load while attempting to initialize the default appdomain.\n"); InitializeNative(); }

[DebuggerStepThrough]
internal static void RegisterUnloadEvents(global::CrtImplementationDetails.LanguageSupport* __this) { GcRootSet((gcroot*)(__this), "The C++ module failed to load during registration for the unload events.\n"); RegisterUnloadHandler(new global::System.EventHandler(DomainUnload)); }

internal static void RunAppExitCallbacks() { _app_exit_callback(); return; }

/// <summary>
/// Order matters: exit callbacks run first, and _cexit runs only if runtimeStartedHere is set,
/// after which native startup state and that flag are cleared. Both domain-initialized flags end up
/// false, and the result is always 0.
/// </summary>
internal static __int32 ProcessExitCallback(void* cookie) { _exit_callback(); defaultDomainInitialized = false; if (runtimeStartedHere) { _cexit(); __native_startup_state = 0; runtimeStartedHere = false; } otherDomainInitialized = false; return 0; }

[ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success), PrePrepareMethod]
internal static void DomainUnload(object source, System.EventArgs arguments)
{
    if (domainReady != 0 && Interlocked.Exchange(ref exitHandlerEntered, 1) == 0)
    {
        var last = Interlocked.Decrement(ref domainCount) == 0;
        _app_exit_callback();
        if (last) RunProcessExitCallback();
    }
}

[DebuggerStepThrough, ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
internal static void Cleanup(global::CrtImplementationDetails.LanguageSupport* __this, global::System.Exception innerException)
{
    try
    {
        var last = global::System.Threading.Interlocked.Decrement(ref domainCount) == 0;
        RunAppExitCallbacks();
        if (last) RunProcessExitCallback();
    }
    catch (Exception e) { ReportNestedFailure(innerException, e); }
    catch { ReportNestedFailure(innerException, (global::System.Exception)(null)); }
}

[DebuggerStepThrough, ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
internal static void Initialize(global::CrtImplementationDetails.LanguageSupport* __this)
{
    var flag = false;
    RuntimeHelpers.PrepareConstrainedRegions();
    try
    {
        GcRootSet((gcroot*)(__this), "The C++ module failed to load.\n");
        RuntimeHelpers.PrepareConstrainedRegions();
        try { } finally { global::System.Threading.Interlocked.Increment(ref domainCount); flag = true; }
        RunInitializationStages(__this);
    }
    catch (Exception e) { if (flag) Cleanup(__this, e); ReportLoadFailure(GcRootGet((gcroot*)(__this)), e); }
    catch { if (flag) Cleanup(__this, (global::System.Exception)(null)); ReportLoadFailure(GcRootGet((gcroot*)(__this)), (global::System.Exception)(null)); }
}

/// <summary>
/// The LanguageSupport object starts with a gcroot that holds the current failure message; it is
/// allocated here and must be released with LanguageSupportDestroy.
/// </summary>
internal static global::CrtImplementationDetails.LanguageSupport* LanguageSupportInit(global::CrtImplementationDetails.LanguageSupport* __this) { GcRootInit((gcroot*)(__this)); return __this; }

internal static void LanguageSupportDestroy(global::CrtImplementationDetails.LanguageSupport* __this) { GcRootFree((gcroot*)(__this)); return; }

/// <summary>
/// Allocates a normal GCHandle with no target and keeps it in the first 4 bytes through ToInt32; in
/// a 64-bit process ToInt32 throws OverflowException for handle values that do not fit.
/// </summary>
[DebuggerStepThrough]
internal static gcroot* GcRootInit(gcroot* param_0) { var handle = (IntPtr)GCHandle.Alloc(null); *(int*)(param_0) = handle.ToInt32(); return param_0; }

/// <summary>
/// Frees the handle and zeroes the stored word, so the gcroot no longer refers to a live handle.
/// </summary>
[DebuggerStepThrough]
internal static void GcRootFree(gcroot* param_0) { var handle = (GCHandle)new IntPtr(*(int*)(param_0)); handle.Free(); *(int*)(param_0) = 0; return; }

/// <summary>
/// Replaces the handle's target, so only the latest message is kept.
/// </summary>
[DebuggerStepThrough]
internal static gcroot* GcRootSet(gcroot* param_0, System.String message) { var handle = (GCHandle)new IntPtr(*(int*)(param_0)); handle.Target = message; return param_0; }

/// <summary>
/// The target is cast to String, so it must be a string or null.
/// </summary>
internal static System.String GcRootGet(gcroot* param_0) { var handle = (GCHandle)new IntPtr(*(int*)(param_0)); return (System.String)handle.Target; }

/// <summary>
/// Boxes the GCHandle rebuilt from lockCookie, or returns null when no cookie is set.
/// </summary>
[DebuggerStepThrough]
internal static System.ValueType GetLockHandle() { if (lockCookie != null) { var value = (IntPtr)(lockCookie); return (ValueType)(GCHandle.FromIntPtr(value)); } return (System.ValueType)(null); }

[DebuggerStepThrough]
internal static bool IsLockCreated()
{
    return GetLockObject() != null;
}

/// <summary>
/// The first entry creates a fresh lock object and sets the depth to 0, and every entry then adds
/// 1. For example, Enter, Enter, Leave, Leave goes 1, 2, 1, 0, and the object is freed at 0.
/// </summary>
[DebuggerStepThrough]
internal static void EnterLockScope()
{
    if (IsLockCreated() == false)
    {
        var value = new object();
        lockCookie = null;
        SetLockObject(value);
        lockDepth = 0;
    }
    lockDepth = lockDepth + 1;
}

[DebuggerStepThrough]
internal static bool EnsureLockScope() { EnterLockScope(); return IsLockCreated(); }

[DebuggerStepThrough]
internal static void LeaveLockScope() { lockDepth = lockDepth - 1; if (lockDepth == 0) { FreeLockObject(); } return; }

[DebuggerStepThrough]
internal static int _initatexit_m()
{
    var result = 0;
    { var flag = true; if (EnsureLockScope() == flag) { var handle = Marshal.AllocHGlobal(128); __onexitbegin_m = (void**)(_encode_pointer(handle.ToPointer())); __onexitend_m = __onexitbegin_m; __exit_list_size_m = 32; result = 1; } }
    return result;
}

[DebuggerStepThrough]
internal static int _initatexit_app_domain()
{
    { var flag = true; if (EnsureLockScope() == flag) { var handle = Marshal.AllocHGlobal(128); __onexitbegin_app_domain = (void**)(_encode_pointer(handle.ToPointer())); __onexitend_app_domain = __onexitbegin_app_domain; __exit_list_size_app_domain = 32; } }
    return 1;
}

		[DebuggerStepThrough]
    internal static ModuleHandle GetThisModule()
    {
        var type = typeof(CrtImplementationDetails.ThisModule);
        ModuleHandle functionPointer = (System.ModuleHandle)(type.Module.ModuleHandle);
		return functionPointer;
    }

[DebuggerStepThrough]
    internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        var handle = (System.RuntimeMethodHandle)(GetThisModule().ResolveMethodHandle((int)methodToken));
        var functionPointer = (IntPtr)(handle.GetFunctionPointer());
        return (delegate*<void*>)(functionPointer.ToPointer());
    }
}
