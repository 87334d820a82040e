// Stand-in of the Android platform (Android.OS.PowerManager, SystemClock, Binder): not the real Android API.
using System;

namespace Android.OS
{
    public class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        /// <summary>Whether the screen is on (Device.State.Interactive).</summary>
        public bool IsInteractive => Device.State.Interactive;

        public bool IsIgnoringBatteryOptimizations(string packageName) => Device.State.IgnoringBatteryOptimizations;

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(levelAndFlags);

        public class WakeLock : Java.Lang.Object
        {
            readonly WakeLockFlags flags;

            internal WakeLock(WakeLockFlags flags)
            {
                this.flags = flags;
            }

            /// <summary>Only the count of holds changes with it; the device never sleeps.</summary>
            public void SetReferenceCounted(bool value)
            {
            }

            /// <summary>A lock that wakes the device turns the screen on.</summary>
            public void Acquire()
            {
                if ((flags & WakeLockFlags.AcquireCausesWakeup) != 0) Device.State.Interactive = true;
            }

            /// <summary>The timeout only bounds the hold; the device never sleeps.</summary>
            public void Acquire(long timeout) => Acquire();
        }
    }

    [Flags]
    public enum WakeLockFlags
    {
        Full = 0x1a,
        AcquireCausesWakeup = 0x10000000,
        OnAfterRelease = 0x20000000
    }

    public sealed class SystemClock
    {
        SystemClock()
        {
        }

        /// <summary>Milliseconds since the device started.</summary>
        public static long ElapsedRealtime() => Device.MainThread.UptimeMillis;
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
