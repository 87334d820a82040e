/*
 * Relays a local "PermissionBroadcastReceiver" broadcast to OnMessenger subscribers as its
 * PermissionStatus integer, which is 0 when the extra is missing.
 */
using Android.App;
using Android.Content;
using System;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "PermissionBroadcastReceiver" })]
    public class PermissionBroadcastReceiver : BroadcastReceiver
    {
        public event Action<int> OnMessenger;

        public override void OnReceive(Context context, Intent intent)
        {
            var permissionStatus = intent.GetIntExtra("PermissionStatus", 0);

            //Check the event is listener is null or not
            OnMessenger?.Invoke(permissionStatus);
        }
    }
}
