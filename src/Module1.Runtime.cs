/*
 * Runs the mixed module's start-up in stages, runs and frees the two exit lists, keeps a lock
 * object behind a GCHandle, and supplies the vector helpers for strings and alarm tags.
 * RunInitializationStages walks four stages in a fixed order. Each stage is marked Started and
 * then Completed in its own progress field. Before each of the first three stages, the root inside
 * the LanguageSupport block is pointed at a message naming that stage. The exit lists live in
 * unmanaged memory with encoded pointers, and RunExitList both calls and frees a list, then nulls
 * its fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
// The VC++ runtime's start-up state for a mixed module. All of this module's code is managed, so
// no native initialiser is left to run and runtimeStartedHere stays false.
[FixedAddressValueType] internal static int domainCount;
[FixedAddressValueType] internal static bool defaultDomainInitialized;
[FixedAddressValueType] internal static bool otherDomainInitialized;
[FixedAddressValueType] internal static bool runtimeStartedHere;
[FixedAddressValueType] internal static int __native_startup_state;
[FixedAddressValueType] internal static uint __native_dllmain_reason = uint.MaxValue;
[FixedAddressValueType] internal static uint __native_vcclrit_reason = uint.MaxValue;
[FixedAddressValueType] internal static uint __exit_list_size_m;
[FixedAddressValueType] internal static void** __onexitbegin_m;
[FixedAddressValueType] internal static void** __onexitend_m;

internal static bool IsDefaultDomain() { return AppDomain.CurrentDomain.IsDefaultAppDomain(); }

internal static bool IsNotDefaultDomain() { return !IsDefaultDomain(); }

/// <summary>
/// The native start-up: nothing native is left to initialise, so it records itself as done.
/// </summary>
internal static void InitializeNative()
{
    __native_startup_state = 2;
    if (IsDefaultDomain()) defaultDomainInitialized = true; else otherDomainInitialized = true;
}

internal static void RunInitializationStages(global::CrtImplementationDetails.LanguageSupport* __this)
{
    // A domain other than the default one first has the default domain initialised, before any of
    // its own stages start.
    if (IsNotDefaultDomain()) InitializeDefaultDomain(__this);
    // The root at __this is set to the message of the stage about to run. Stage D sets none, so it
    // keeps the appdomain message while it runs.
    GcRootSet((gcroot*)(__this), "The C++ module failed to load during native initialization.\n");
    initStageA = global::CrtImplementationDetails.Progress.State.Started;
    if (NeedsNativeInit()) InitializeNative();
    initStageA = global::CrtImplementationDetails.Progress.State.Completed;
    GcRootSet((gcroot*)(__this), "The C++ module failed to load during process initialization.\n");
    initStageB = global::CrtImplementationDetails.Progress.State.Started;
    _initatexit_m();
    initStageB = global::CrtImplementationDetails.Progress.State.Completed;
    GcRootSet((gcroot*)(__this), "The C++ module failed to load during appdomain initialization.\n");
    initStageC = global::CrtImplementationDetails.Progress.State.Started;
    _initatexit_app_domain();
    // domainReady becomes 1 only after both at-exit initialisers have run.
    domainReady = 1;
    initStageC = global::CrtImplementationDetails.Progress.State.Completed;
    initStageD = global::CrtImplementationDetails.Progress.State.Started;
    RegisterUnloadEvents(__this);
    initStageD = global::CrtImplementationDetails.Progress.State.Completed;
}

internal static void RunProcessExitCallback() { ProcessExitCallback(null); }

internal static void _app_exit_callback() { RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain); }

internal static void _exit_callback() { RunExitList(ref __onexitbegin_m, ref __onexitend_m); }

/// <summary>
/// Runs an exit list backwards, each entry a decoded function pointer, then frees it.
/// </summary>
private static void RunExitList(ref void** begin, ref void** end)
{
    // A list that was never set up, or has already run, has a null begin and is left alone. The
    // nulling at the end is what makes a second call return here.
    if (begin == null) return;
    // The list bounds are stored encoded, as is each entry, so all of them are decoded with the
    // same per-process key before use.
    var first = (void**)_decode_pointer(begin);
    var last = (void**)_decode_pointer(end);
    // The pre-decrement walks from the last entry down to the first, so the function added last
    // runs first. With entries f, g, h the calls are h, g, f. An empty list, where last equals
    // first, calls nothing.
    while (--last >= first)
    {
        var function = (delegate*<void>)_decode_pointer(*last);
        // An entry that decodes to null is skipped rather than called.
        if (function != null) function();
    }
    // The block is freed through the decoded begin, so the list must have come from an HGlobal
    // allocation.
    Marshal.FreeHGlobal((IntPtr)first);
    begin = end = null;
}

/// <summary>
/// The GCHandle keeps the object alive while only its raw pointer sits in lockCookie.
/// FreeLockObject must release it.
/// </summary>
internal static void SetLockObject(object value) { lockCookie = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer(); }

internal static object GetLockObject() { return lockCookie == null ? null : GCHandle.FromIntPtr((IntPtr)lockCookie).Target; }

/// <summary>
/// Clearing lockCookie makes a second call do nothing and makes GetLockObject return null.
/// </summary>
internal static void FreeLockObject() { if (lockCookie != null) { GCHandle.FromIntPtr((IntPtr)lockCookie).Free(); lockCookie = null; } }

// The vectors' template code, in their 32-bit layout.
internal static void DestroyStringRange(std.basic_string* _First, std.basic_string* _Last, std.cd* _Al) { DestroyStringRange(_First, _Last, _Al, StringPtrCategory(&_First, &_Last)); }

internal static void DestroyAlarmRange(xmlAlarmTag* _First, xmlAlarmTag* _Last, std.cf* _Al) { DestroyAlarmRange(_First, _Last, _Al, AlarmPtrCategory(&_First, &_Last)); }

/// <summary>
/// Each element takes 28 bytes, the size of std.basic_string, so 3 strings get 84 bytes. The hint
/// is ignored.
/// </summary>
internal static std.basic_string* AllocateStrings(uint _Count, std.basic_string* hint) { return (std.basic_string*)@new(_Count * 28); }

/// <summary>
/// Uses 40 bytes per xmlAlarmTag, matching its declared size, so 2 tags take 80 bytes.
/// </summary>
internal static xmlAlarmTag* AllocateAlarms(uint _Count, xmlAlarmTag* hint) { return (xmlAlarmTag*)@new(_Count * 40); }

internal static std._Aux_cont* AllocateAuxConts(uint _Count, std._Aux_cont* hint) { return (std._Aux_cont*)@new(_Count * 4); }

/// <summary>
/// The ci vector is viewed as cb for tidying; both are 24-byte layouts.
/// </summary>
internal static void StringVectorDestructor(std.ci* @this) { StringVectorTidy((std.cb*)(@this)); }

internal static void AlarmVectorDestructor(std.ck* @this) { AlarmVectorTidy((std.cc*)(@this)); }

internal static void StringVectorTooLong() { throw new InvalidOperationException("vector<T> too long"); }

internal static void AlarmVectorTooLong() { throw new InvalidOperationException("vector<T> too long"); }
}
