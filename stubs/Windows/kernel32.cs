// Stand-in for kernel32.dll, the Windows kernel DLL: the two functions the plugin calls, done with
// .NET's thread and clock.

internal static class kernel32
{
    public static void Sleep(uint milliseconds) { System.Threading.Thread.Sleep((int)milliseconds); }

    public static uint GetTickCount() { return (uint)System.Environment.TickCount; }
}
