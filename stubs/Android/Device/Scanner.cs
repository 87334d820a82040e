// Stand-in of the Android platform: the device's barcode scanner. A scan the app opens waits for
// the text the user scans (a typed command); a text given while no scan is open waits for the next
// one. Not part of the real Android API.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Device
{
    public static class Scanner
    {
        static readonly object gate = new object();
        static readonly Queue<string> queued = new Queue<string>();
        static TaskCompletionSource<ZXing.Result> open;

        static Scanner()
        {
            Screen.Sections.Add(() => IsOpen ? "scanner: open, waiting for a code" : null);
        }

        /// <summary>Whether the app has a scan open now.</summary>
        public static bool IsOpen
        {
            get { lock (gate) return open != null; }
        }

        internal static Task<ZXing.Result> Open()
        {
            lock (gate)
            {
                if (queued.Count > 0) return Task.FromResult(new ZXing.Result(queued.Dequeue()));
                open?.TrySetResult(null);
                open = new TaskCompletionSource<ZXing.Result>(TaskCreationOptions.RunContinuationsAsynchronously);
                return open.Task;
            }
        }

        /// <summary>The user scans a code with this text.</summary>
        public static void Scan(string text)
        {
            lock (gate)
            {
                if (open == null)
                {
                    queued.Enqueue(text);
                    return;
                }
                open.TrySetResult(new ZXing.Result(text));
                open = null;
            }
        }

        /// <summary>The scan is closed without a code (the user backs out, or the app cancels it).</summary>
        public static void Cancel()
        {
            lock (gate)
            {
                open?.TrySetResult(null);
                open = null;
            }
        }

        internal static void Reset()
        {
            lock (gate)
            {
                queued.Clear();
                open?.TrySetResult(null);
                open = null;
            }
        }
    }
}
