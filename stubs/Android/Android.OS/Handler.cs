// Stand-in of the Android platform (Android.OS.Handler, Looper): not the real Android API.
// The device has one looper, the main thread's (Device.MainThread).
using System;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>The main looper on the main thread; null on any other thread, as on Android.</summary>
        public static Looper MyLooper() => Device.MainThread.IsCurrent ? MainLooper : null;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Device.MainThread.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Device.MainThread.PostDelayed(action, delayMillis);
            return true;
        }
    }
}
