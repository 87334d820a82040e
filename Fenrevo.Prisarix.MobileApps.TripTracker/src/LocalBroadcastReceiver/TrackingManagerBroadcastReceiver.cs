/*
 * Relays the local "TrackingManagerService" broadcast, sent after a trip refresh, to OnMessenger
 * subscribers with its UpdateTrips flag, which is true when missing.
 */
using Android.App;
using Android.Content;
using System;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "TrackingManagerService" })]
    public class TrackingManagerBroadcastReceiver : BroadcastReceiver
    {
        public event Action<bool> OnMessenger;

        public override void OnReceive(Context context, Intent intent)
        {
            var updateTrips = intent.GetBooleanExtra("UpdateTrips", true);

            //Check the event is listener is null or not
            OnMessenger?.Invoke(updateTrips);
        }
    }
}
