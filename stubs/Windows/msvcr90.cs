// Stand-in for msvcr90.dll, the VC++ 2008 C runtime: operator new and delete on unmanaged memory,
// and the pointer encoding, an XOR with a cookie chosen once per process.
using System;
using System.Runtime.InteropServices;

internal static unsafe class msvcr90
{
    private static readonly nuint cookie = (nuint)(ulong)new Random().Next(1, int.MaxValue) << 4;

    public static void* @new(uint size) { return Marshal.AllocHGlobal((int)Math.Max(size, 1u)).ToPointer(); }

    public static void delete(void* block) { if (block != null) Marshal.FreeHGlobal((IntPtr)block); }

    public static void* _encode_pointer(void* ptr) { return (void*)((nuint)ptr ^ cookie); }

    public static void* _decode_pointer(void* ptr) { return (void*)((nuint)ptr ^ cookie); }
}
