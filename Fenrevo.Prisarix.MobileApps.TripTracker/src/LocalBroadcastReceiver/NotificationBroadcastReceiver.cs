/*
 * Handles the Yes and No buttons of the prompt posted by AlarmManagerBroadcastReceiver. Yes opens
 * TripNewsActivity and, if no trip is selected yet, selects the currently tracked trip. No asks
 * LocationFrameHelper for a location report of type OperationReportWithoutNews.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using System;
using System.Globalization;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver
{
    [BroadcastReceiver(Enabled = true)]
    public class NotificationBroadcastReceiver : BroadcastReceiver
    {
        Context mContext;
        /// <summary>
        /// Both trip ids come from the SessionData preferences. CurrentTripId is the value
        /// TrackingManagerService stores when it starts tracking a trip.
        /// </summary>
        private int SelectedTripId => Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
        protected int CurrentTripId
        {
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.CurrentTripId, "SessionData");
            }
        }
        [ThreadStatic] private LocationFrameHelper _LocationFrameHelper;
        public LocationFrameHelper LocationFrameHelper
        {
            get
            {
                if (_LocationFrameHelper == null)
                {
                    _LocationFrameHelper = new LocationFrameHelper(mContext);
                }
                return _LocationFrameHelper;
            }
        }
        public override void OnReceive(Context context, Intent intent)
        {
            mContext = context;
            // Each button's intent carries only its own extra, so the other reads the default 0
            // and only the matching branch runs.
            var action = intent.GetIntExtra("YES", 0);
            var actionNo = intent.GetIntExtra("NO", 0);
            if (action == 1)
            { 
                Intent notification = new Intent(context, typeof(TripNewsActivity));
                // NewTask is required because a receiver's context is not an activity.
                notification.SetFlags(ActivityFlags.NewTask);
                context.StartActivity(notification);
                if (SelectedTripId == 0)
                {
                    SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, CurrentTripId.ToString(CultureInfo.InvariantCulture), "SessionData");
                }
            }
            if (actionNo == 2)
            {
                LocationFrameHelper.GetLocationAsync(context, (int)LocationEventType.OperationReportWithoutNews);
            }
        }
    }
}
