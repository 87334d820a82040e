// Stand-in of the Android platform: the device's alarm clock. Alarms are kept as set; they fire
// when the device is told to fire them (as `adb shell cmd alarm` can), or at their time when
// FireOnTime is set. Not part of the real Android API.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Device
{
    public static class Alarms
    {
        sealed class Alarm
        {
            public long At;
            public PendingIntent Operation;
        }

        static readonly List<Alarm> alarms = new List<Alarm>();

        /// <summary>When set, each alarm also fires by itself at its time.</summary>
        public static bool FireOnTime { get; set; }

        /// <summary>The alarms set now: when each is due (SystemClock.ElapsedRealtime() time) and the intent it sends.</summary>
        public static IReadOnlyList<(long TriggerAtMillis, Intent Intent)> Scheduled
        {
            get { lock (alarms) return alarms.Select(a => (a.At, a.Operation.Intent)).ToList(); }
        }

        internal static void Set(long triggerAtMillis, PendingIntent operation)
        {
            var alarm = new Alarm { At = triggerAtMillis, Operation = operation };
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation == operation);
                alarms.Add(alarm);
            }
            if (FireOnTime) MainThread.PostDelayed(() => Fire(a => a == alarm), triggerAtMillis - MainThread.UptimeMillis);
        }

        internal static void Cancel(PendingIntent operation)
        {
            lock (alarms) alarms.RemoveAll(a => a.Operation == operation);
        }

        /// <summary>Fires every alarm set now, as if its time had come; returns how many fired.</summary>
        public static int FireAll() => Fire(a => true);

        /// <summary>Fires the alarms whose time has come; returns how many fired.</summary>
        public static int FireDue() => Fire(a => a.At <= MainThread.UptimeMillis);

        static int Fire(System.Func<Alarm, bool> which)
        {
            List<Alarm> due;
            lock (alarms)
            {
                due = alarms.Where(which).ToList();
                alarms.RemoveAll(due.Contains);
            }
            foreach (var alarm in due)
            {
                try { alarm.Operation.Send(); }
                catch (PendingIntent.CanceledException) { }
            }
            return due.Count;
        }

        internal static void Reset()
        {
            lock (alarms) alarms.Clear();
            FireOnTime = false;
        }
    }
}
