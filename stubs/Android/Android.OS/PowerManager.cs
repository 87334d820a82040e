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
            bool referenceCounted = true;
            int count;

            internal WakeLock(WakeLockFlags flags)
            {
                this.flags = flags;
            }

            public bool IsHeld => count > 0;

            public void SetReferenceCounted(bool value) => referenceCounted = value;

            /// <summary>Holds the lock; one that wakes the device turns the screen on.</summary>
            public void Acquire()
            {
                count = referenceCounted ? count + 1 : 1;
                if ((flags & WakeLockFlags.AcquireCausesWakeup) != 0) Device.State.Interactive = true;
            }

            public void Release()
            {
                if (count == 0) throw new Java.Lang.RuntimeException("WakeLock under-locked");
                count = referenceCounted ? count - 1 : 0;
            }
        }
    }

    [Flags]
    public enum WakeLockFlags
    {
        Partial = 0x1,
        ScreenDim = 0x6,
        ScreenBright = 0xa,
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
