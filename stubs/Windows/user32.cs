// Stand-in for user32.dll, the Windows user-interface DLL: the thread message queue. Each thread id
// (the managed thread id) has its own queue, made by whichever of the two calls comes first.
using System.Collections.Concurrent;
using System.Threading;

internal static unsafe class user32
{
    private const uint WM_QUIT = 0x12;

    private struct Message { public uint message; public nuint wParam; public nint lParam; }

    private static readonly ConcurrentDictionary<uint, BlockingCollection<Message>> queues = new ConcurrentDictionary<uint, BlockingCollection<Message>>();

    private static BlockingCollection<Message> Queue(uint threadId) { return queues.GetOrAdd(threadId, id => new BlockingCollection<Message>()); }

    /// <summary>
    /// Blocks until a message reaches the calling thread's queue; returns 0 for WM_QUIT.
    /// </summary>
    public static int GetMessageA(tagMSG* msg, HWND__* hwnd, uint filterMin, uint filterMax)
    {
        var m = Queue((uint)Thread.CurrentThread.ManagedThreadId).Take();
        msg->hwnd = null;
        msg->message = m.message;
        msg->wParam = m.wParam;
        msg->lParam = m.lParam;
        return m.message == WM_QUIT ? 0 : 1;
    }

    public static int PostThreadMessageA(uint threadId, uint message, nuint wParam, nint lParam)
    {
        Queue(threadId).Add(new Message { message = message, wParam = wParam, lParam = lParam });
        return 1;
    }
}
