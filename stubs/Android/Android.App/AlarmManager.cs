// Stand-in of the Android platform (Android.App.AlarmManager): not the real Android API.
// The device keeps the alarms (Device.Alarms) and fires them when told to, or when due.
namespace Android.App
{
    public class AlarmManager : Java.Lang.Object
    {
        internal AlarmManager()
        {
        }

        /// <summary>Sets an alarm at triggerAtMillis (SystemClock.ElapsedRealtime() time), replacing one with the same pending intent.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Device.Alarms.Set(triggerAtMillis, operation);

        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Device.Alarms.Set(triggerAtMillis, operation);

        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation) => Device.Alarms.Set(triggerAtMillis, operation);

        public void Cancel(PendingIntent operation) => Device.Alarms.Cancel(operation);
    }

    public enum AlarmType
    {
        ElapsedRealtimeWakeup = 2
    }
}
