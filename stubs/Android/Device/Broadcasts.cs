// Stand-in of the Android platform: the device's broadcasts. An explicit broadcast reaches a new
// instance of its receiver class; an implicit one reaches the receivers registered for its action.
// OnReceive runs on the main thread. Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Device
{
    public static class Broadcasts
    {
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> registered = new List<(BroadcastReceiver, IntentFilter)>();

        static Broadcasts()
        {
            State.BatteryChanged += () => Send(BatteryIntent());
        }

        /// <summary>The sticky battery intent: level and scale, as the system keeps it.</summary>
        static Intent BatteryIntent() => new Intent(Intent.ActionBatteryChanged).PutExtra("level", State.BatteryLevel).PutExtra("scale", 100);

        internal static Intent Register(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (receiver != null)
                lock (registered) registered.Add((receiver, filter));
            return filter.Actions.Contains(Intent.ActionBatteryChanged) ? BatteryIntent() : null;
        }

        internal static void Send(Intent intent)
        {
            var context = Android.App.Application.Context;
            var type = intent.Component?.Type;
            if (type != null)
            {
                MainThread.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(context, intent));
                return;
            }
            List<BroadcastReceiver> receivers;
            lock (registered) receivers = registered.Where(r => r.Filter.Matches(intent)).Select(r => r.Receiver).ToList();
            foreach (var receiver in receivers) MainThread.Post(() => receiver.OnReceive(context, intent));
        }

        internal static void Reset()
        {
            lock (registered) registered.Clear();
        }
    }
}
