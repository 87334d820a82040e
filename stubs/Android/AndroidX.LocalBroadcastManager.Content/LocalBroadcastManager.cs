// Stand-in of AndroidX (AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager): not the real
// library. One per process; a broadcast reaches every receiver registered for its action, on the
// main thread, after SendBroadcast has returned.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace AndroidX.LocalBroadcastManager.Content
{
    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager instance = new LocalBroadcastManager();

        readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();

        LocalBroadcastManager()
        {
        }

        public static LocalBroadcastManager GetInstance(Context context) => instance;

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((receiver, filter));
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>True when some receiver's filter matches.</summary>
        public bool SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> matching;
            lock (receivers) matching = receivers.Where(r => r.Filter.Matches(intent)).Select(r => r.Receiver).ToList();
            var context = Android.App.Application.Context;
            foreach (var receiver in matching) Device.MainThread.Post(() => receiver.OnReceive(context, intent));
            return matching.Count > 0;
        }

        internal static void Reset()
        {
            lock (instance.receivers) instance.receivers.Clear();
        }
    }
}
