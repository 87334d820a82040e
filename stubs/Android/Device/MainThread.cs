// Stand-in of the Android platform: the device's main (UI) thread, a message queue with a
// SynchronizationContext, as Android's main looper. Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Device
{
    /// <summary>
    /// Runs posted actions one at a time on a background thread named "main", which the first Start
    /// or post creates. The loop takes the entry due earliest, and among equal times the one posted
    /// first. Posters pulse the shared gate so the waiting loop checks the queue again. Invoke
    /// blocks the caller until its action has run, and rethrows any error wrapped in an
    /// AggregateException.
    /// </summary>
    public static class MainThread
    {
        static readonly object gate = new object();
        static readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)>();
        static long sequence;
        static Thread thread;
        static int busy;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>Exceptions thrown by posted work; the loop goes on as Android's would not, so a caller can read them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static SynchronizationContext Context { get; } = new UiSynchronizationContext();

        public static Thread Thread => thread;

        public static bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>
        /// Counts milliseconds from when this class was initialized, unlike Android's
        /// SystemClock.uptimeMillis, which counts from boot.
        /// </summary>
        public static long UptimeMillis => clock.ElapsedMilliseconds;

        /// <summary>Starts the thread once; later calls do nothing.</summary>
        public static void Start()
        {
            lock (gate)
            {
                if (thread != null) return;
                thread = new Thread(Loop) { IsBackground = true, Name = "main" };
                thread.Start();
            }
        }

        public static void Post(Action action) => PostDelayed(action, 0);

        public static void PostDelayed(Action action, long delayMillis)
        {
            Start();
            lock (gate)
            {
                queue.Add((UptimeMillis + Math.Max(0, delayMillis), sequence++, action));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the action on the main thread and waits for it; rethrows what it throws.</summary>
        public static T Invoke<T>(Func<T> func)
        {
            if (IsCurrent) return func();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        /// <summary>Waits until no work is due on the main thread for a short while, or the timeout passes.</summary>
        public static bool WaitIdle(int timeoutMillis = 10000, int quietMillis = 200)
        {
            var end = UptimeMillis + timeoutMillis;
            long quietSince = -1;
            while (UptimeMillis < end)
            {
                bool idle;
                lock (gate) idle = busy == 0 && !queue.Exists(q => q.due <= UptimeMillis);
                if (idle)
                {
                    if (quietSince < 0) quietSince = UptimeMillis;
                    if (UptimeMillis - quietSince >= quietMillis) return true;
                }
                else quietSince = -1;
                Thread.Sleep(10);
            }
            return false;
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    while (next == null)
                    {
                        long now = UptimeMillis;
                        int index = -1;
                        for (int i = 0; i < queue.Count; i++)
                            if (queue[i].due <= now && (index < 0 || queue[i].due < queue[index].due || (queue[i].due == queue[index].due && queue[i].seq < queue[index].seq)))
                                index = i;
                        if (index >= 0)
                        {
                            next = queue[index].action;
                            queue.RemoveAt(index);
                            busy++;
                        }
                        else
                        {
                            long wait = 1000;
                            foreach (var q in queue) wait = Math.Min(wait, q.due - now);
                            Monitor.Wait(gate, (int)Math.Max(1, wait));
                        }
                    }
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    lock (Errors) Errors.Add(e);
                    Console.Error.WriteLine("E/AndroidRuntime: " + e);
                }
                finally
                {
                    lock (gate) busy--;
                }
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => MainThread.Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
