// Stand-in of the Android platform (Android.Content.BroadcastReceiver, IServiceConnection, Bind,
// ContentResolver): not the real Android API.
using System;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }

        public string Name { get; set; }

        public string Permission { get; set; }
    }

    public interface IServiceConnection : Android.Runtime.IJavaObject
    {
        void OnServiceConnected(ComponentName name, Android.OS.IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1,
        DebugUnbind = 2,
        NotForeground = 4
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }
    }
}
