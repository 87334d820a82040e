/*
 * Relays a local "LocationService" broadcast to OnMessenger subscribers as its GpsStatus flag.
 */
using Android.App;
using Android.Content;
using System;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "LocationService" })]
    public class LocationBroadcastReceiver : BroadcastReceiver
    {
        public event Action<bool> OnMessenger;

        public override void OnReceive(Context context, Intent intent)
        {
            // A missing GpsStatus extra reads as true.
            var status = intent.GetBooleanExtra("GpsStatus", true);

            //Check the event is listener is null or not
            OnMessenger?.Invoke(status);
        }
    }
}
