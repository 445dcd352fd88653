using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
// The VC++ runtime's start-up state for a mixed module. All of this module's code is managed, so
// no native initialiser is left to run and vi stays false.
[FixedAddressValueType] internal static int vf;
[FixedAddressValueType] internal static bool vc;
[FixedAddressValueType] internal static bool ve;
[FixedAddressValueType] internal static bool vi;
[FixedAddressValueType] internal static int __native_startup_state;
[FixedAddressValueType] internal static uint __native_dllmain_reason = uint.MaxValue;
[FixedAddressValueType] internal static uint __native_vcclrit_reason = uint.MaxValue;
[FixedAddressValueType] internal static uint vp;
[FixedAddressValueType] internal static void** vq;
[FixedAddressValueType] internal static void** vr;

internal static bool aan() { return AppDomain.CurrentDomain.IsDefaultAppDomain(); }

internal static bool aao() { return !aan(); }

/// <summary>
/// The native start-up: nothing native is left to initialise, so it records itself as done.
/// </summary>
internal static void aaq()
{
    __native_startup_state = 2;
    if (aan()) vc = true; else ve = true;
}

internal static void abe(global::b.LanguageSupport* __this)
{
    if (aao()) InitializeDefaultDomain(__this);
    GcRootSet((du*)(__this), "The C++ module failed to load during native initialization.\n");
    initStageA = global::b.Progress.State.Started;
    if (NeedsNativeInit()) aaq();
    initStageA = global::b.Progress.State.Completed;
    GcRootSet((du*)(__this), "The C++ module failed to load during process initialization.\n");
    initStageB = global::b.Progress.State.Started;
    _initatexit_m();
    initStageB = global::b.Progress.State.Completed;
    GcRootSet((du*)(__this), "The C++ module failed to load during appdomain initialization.\n");
    initStageC = global::b.Progress.State.Started;
    _initatexit_app_domain();
    domainReady = 1;
    initStageC = global::b.Progress.State.Completed;
    initStageD = global::b.Progress.State.Started;
    RegisterUnloadEvents(__this);
    initStageD = global::b.Progress.State.Completed;
}

internal static void abh() { ProcessExitCallback(null); }

internal static void _app_exit_callback() { RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain); }

internal static void _exit_callback() { RunExitList(ref vq, ref vr); }

/// <summary>
/// Runs an exit list backwards, each entry a decoded function pointer, then frees it.
/// </summary>
private static void RunExitList(ref void** begin, ref void** end)
{
    if (begin == null) return;
    var first = (void**)_decode_pointer(begin);
    var last = (void**)_decode_pointer(end);
    while (--last >= first)
    {
        var function = (delegate*<void>)_decode_pointer(*last);
        if (function != null) function();
    }
    Marshal.FreeHGlobal((IntPtr)first);
    begin = end = null;
}

internal static void abu(object value) { lockCookie = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer(); }

internal static object abv() { return lockCookie == null ? null : GCHandle.FromIntPtr((IntPtr)lockCookie).Target; }

internal static void abw() { if (lockCookie != null) { GCHandle.FromIntPtr((IntPtr)lockCookie).Free(); lockCookie = null; } }

// The vectors' template code, in their 32-bit layout.
internal static void zn(std.p* _First, std.p* _Last, std.cd* _Al) { DestroyStringRange(_First, _Last, _Al, StringPtrCategory(&_First, &_Last)); }

internal static void zq(xmlAlarmTag* _First, xmlAlarmTag* _Last, std.cf* _Al) { DestroyAlarmRange(_First, _Last, _Al, AlarmPtrCategory(&_First, &_Last)); }

internal static std.p* zp(uint _Count, std.p* hint) { return (std.p*)@new(_Count * 28); }

internal static xmlAlarmTag* zs(uint _Count, xmlAlarmTag* hint) { return (xmlAlarmTag*)@new(_Count * 40); }

internal static std._Aux_cont* zt(uint _Count, std._Aux_cont* hint) { return (std._Aux_cont*)@new(_Count * 4); }

internal static void xx(std.ci* @this) { StringVectorTidy((std.cb*)(@this)); }

internal static void yf(std.ck* @this) { AlarmVectorTidy((std.cc*)(@this)); }

internal static void yk() { throw new InvalidOperationException("vector<T> too long"); }

internal static void ys() { throw new InvalidOperationException("vector<T> too long"); }
}
