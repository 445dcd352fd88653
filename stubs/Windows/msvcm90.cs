// Stand-in for msvcm90.dll, the VC++ 2008 runtime's managed part: the load-failure reports throw
// with the message and exceptions they are given, and the unload handler hooks the domain's
// unload and the process exit.
using System;

internal static class msvcm90
{
    public static void ReportLoadFailure(string message, Exception innerException) { throw new Exception(message, innerException); }

    public static void ReportNestedFailure(Exception innerException, Exception nestedException)
    {
        throw new AggregateException("A nested exception occurred while the module was failing to load.", Array.FindAll(new[] { innerException, nestedException }, e => e != null));
    }

    public static void RegisterUnloadHandler(EventHandler handler)
    {
        AppDomain.CurrentDomain.DomainUnload += handler;
        AppDomain.CurrentDomain.ProcessExit += handler;
    }
}
