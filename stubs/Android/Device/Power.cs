// Stand-in of the Android platform: switching the device off and on again. Not part of the real
// Android API.
namespace Device
{
    public static class Power
    {
        /// <summary>
        /// Restarts the device as a fresh install would find it: no activity, service, job, alarm,
        /// receiver, notification, dialog or pending scan is left, and its state is back to its
        /// defaults. Work already posted to the main thread is let finish first.
        /// </summary>
        public static void Restart()
        {
            MainThread.WaitIdle(5000, 100);
            Activities.Reset();
            Services.Reset();
            Jobs.Reset();
            Alarms.Reset();
            Broadcasts.Reset();
            AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.Reset();
            Android.Locations.LocationManager.Reset();
            Android.Hardware.SensorManager.Reset();
            Notifications.Reset();
            Screen.Reset();
            Scanner.Reset();
            State.Reset();
            Android.Content.Context.ResetPreferences();
            lock (MainThread.Errors) MainThread.Errors.Clear();
        }
    }
}
