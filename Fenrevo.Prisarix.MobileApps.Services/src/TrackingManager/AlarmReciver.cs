/*
 * Broadcast receiver that shows a long toast through LayoutHelper for every delivered intent; the
 * intent's contents are not read.
 */
using Android.Content;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.Services.TrackingManager
{
	[BroadcastReceiver(Enabled = true)]
	public class AlarmReciver : BroadcastReceiver
	{
		private const string CHANNEL_ID = "123";

		public override void OnReceive(Context context, Intent intent)
		{
            LayoutHelper.ShowToast(context, "alarma iniciada", Android.Widget.ToastLength.Long);
		}
	}
}
