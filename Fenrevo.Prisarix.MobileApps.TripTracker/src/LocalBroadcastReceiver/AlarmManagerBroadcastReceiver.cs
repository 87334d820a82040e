/*
 * Runs as a self-rearming alarm that keeps the trip-tracking jobs alive and prompts the driver
 * every 45 minutes. OnReceive first stores the context that the lazily built helpers need. When
 * the tracking-manager job is not running, it clears all three job ids and schedules that job
 * again. While the location job runs, it wakes the screen, posts a Yes/No notification whose
 * buttons go to NotificationBroadcastReceiver, and removes it 30 seconds later. Each delivery that
 * reaches the end of OnReceive schedules the next alarm, which keeps the chain going.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using System;
using Fenrevo.Prisarix.MobileApps.TripTracker.Services.TrackingManager;
using Fenrevo.Prisarix.MobileApps.Utils;
using Java.Lang;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver
{
    [BroadcastReceiver(Enabled = true)]
    public class AlarmManagerBroadcastReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Notification id used by both Notify in CreateNotification and Cancel in
        /// CancelNotification; the two must match for the delayed removal to reach the posted
        /// prompt.
        /// </summary>
        private const int NOTIFICATION_CHANEL_ID = 9099;
        /// <summary>
        /// Set at the top of OnReceive. The lazy helper properties below read it when first built,
        /// so they must not be used before OnReceive has run.
        /// </summary>
        private Context SourcerContext;
        private NotificationManager NotificationInfo;

        /// <summary>
        /// Overwritten on each AlarmManagerService run, so these hold only the most recently
        /// scheduled alarm.
        /// </summary>
        public AlarmManager AlarmManager { get; set; }
        public PendingIntent PendingIntent { get; set; }
        [ThreadStatic] private JobServiceHelper _JobServiceHelper;
        [ThreadStatic] private AlarmManagerHelper _AlarmManagerHelper;
        public JobServiceHelper JobServiceHelper
        {
            get
            {
                if (_JobServiceHelper == null)
                {
                    _JobServiceHelper = new JobServiceHelper(SourcerContext);
                }
                return _JobServiceHelper;
            }
        }

        public AlarmManagerHelper AlarmManagerHelper
        {
            get
            {
                if (_AlarmManagerHelper == null)
                {
                    _AlarmManagerHelper = new AlarmManagerHelper(SourcerContext);
                }
                return _AlarmManagerHelper;
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            SourcerContext = context;

            var isTrackingManagerServiceRunning = JobServiceHelper.IsJobServiceRunning((int)JobServiceType.JobServiceTrackingManagerId);
            if (!isTrackingManagerServiceRunning)
            {
                // Clears the tracking-manager, location-buffer and location job ids first, so no
                // location or buffer job stays scheduled without the manager job.
                StopAllService();

                var serviceComponentManager = new ComponentName(context, Java.Lang.Class.FromType(typeof(JobService_Helper.JobServiceTrackingManager)));
                JobServiceHelper.RunJobService(serviceComponentManager, 60000, (int)JobServiceType.JobServiceTrackingManagerId);
            }

            var isRunningManagerService = JobServiceHelper.IsJobServiceRunning((int)JobServiceType.JobServiceLocationId);
            if (isRunningManagerService)
            {
                var powerManger = (PowerManager)context.GetSystemService(Context.PowerService);
                if (!powerManger.IsInteractive)
                {
                    // Wakes the screen so the prompt is seen. The lock is held for as long as the notification is shown.
                    var wakeLock = powerManger.NewWakeLock(WakeLockFlags.Full | WakeLockFlags.AcquireCausesWakeup | WakeLockFlags.OnAfterRelease, "AlarmManagerTest");
                    // Not reference-counted, so repeated alarms do not stack acquisitions. The
                    // 30000 ms timeout releases it on its own, matching the delay in
                    // CancelNotification.
                    wakeLock.SetReferenceCounted(false);
                    wakeLock.Acquire(30000);
                }
                CreateNotification(context);
                CancelNotification(context);
            }

            // Runs whether or not the branches above fired, so every delivery that gets this far
            // arms the next one.
            AlarmManagerService(context);
        }
         
        /// <summary>
        /// Builds the driver prompt with two actions that broadcast to
        /// NotificationBroadcastReceiver with extra YES=1 or NO=2, and a body tap that opens
        /// MainActivity.
        /// </summary>
        public void CreateNotification(Context context)
        {
            Intent yesIntent = new Intent(context, typeof(NotificationBroadcastReceiver))
               .PutExtra("YES", 1);

            // The separate request codes 406 and 407 keep the two PendingIntents apart. Android
            // ignores extras when matching intents, so with a shared code UpdateCurrent would make
            // both buttons send the same extras.
            PendingIntent yesPendingIntent = PendingIntent.GetBroadcast(context, 406, yesIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            Intent noIntent = new Intent(context, typeof(NotificationBroadcastReceiver))
                   .PutExtra("NO", 2);

            PendingIntent noPendingIntent = PendingIntent.GetBroadcast(context, 407, noIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            this.NotificationInfo = (NotificationManager)context.GetSystemService(Context.NotificationService);

            Intent resultIntent = new Intent(context, typeof(MainActivity));
            PendingIntent pending = PendingIntent.GetActivity(context, 0, resultIntent, PendingIntentFlags.Immutable);
              
            var notificationBuiler = new NotificationCompat.BigTextStyle()
                .SetBigContentTitle("Servicio de rastreo PRISARIX");

            var notification = new NotificationCompat.Builder(context, "notify_001")
                .SetContentIntent(pending)
                .SetSmallIcon(Resource.Drawable.logo_prisarix_c)
                .SetContentTitle("Sistema de Rastreo PRISARIX")
                .SetContentText("¿Desea reportar alguna novedad?")
                .SetStyle(notificationBuiler)
                .SetAutoCancel(true)
                .AddAction(Resource.Drawable.botondenegro, "No", noPendingIntent)
                .AddAction(Resource.Drawable.botondenegro, "Si", yesPendingIntent);

            // On API 26 and later a notification needs a registered channel. The builder's initial
            // channel id is replaced here, and creating a channel that already exists leaves it in
            // place.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                string channelId = "Your_channel_id";
                NotificationChannel channel = new NotificationChannel(channelId, "¿Desea reportar alguna novedad?.", NotificationImportance.High);
                this.NotificationInfo.CreateNotificationChannel(channel);
                notification.SetChannelId(channelId);
            }
            this.NotificationInfo.Notify(NOTIFICATION_CHANEL_ID, notification.Build());
        }


        public void StopAllService()
        {
            JobServiceHelper.CancelJobServiceRunning((int)JobServiceType.JobServiceTrackingManagerId);
            JobServiceHelper.CancelJobServiceRunning((int)JobServiceType.JobServiceLocationBufferId);
            JobServiceHelper.CancelJobServiceRunning((int)JobServiceType.JobServiceLocationId);
        }

        /// <summary>
        /// Removes the prompt after 30 seconds on a pool thread, so an unanswered prompt does not
        /// linger. The task is not awaited.
        /// </summary>
        private void CancelNotification(Context context)
        {
            _ = System.Threading.Tasks.Task.Run(async () =>
            {
                await System.Threading.Tasks.Task.Delay(30000);
                NotificationInfo = (NotificationManager)context.GetSystemService(Context.NotificationService);
                NotificationInfo.Cancel(NOTIFICATION_CHANEL_ID);
            });
        }

        /// <summary>
        /// Arms the next delivery to this receiver. 45 minutes is 2,700,000 ms, added to
        /// ElapsedRealtime, so the alarm counts time spent asleep and, being a wakeup type, wakes
        /// the device. Request code 1111 with UpdateCurrent yields the same PendingIntent each
        /// time, so setting it again replaces the earlier alarm instead of adding another.
        /// </summary>
        public void AlarmManagerService(Context context)
        {
            _ = System.Threading.Tasks.Task.Run(() =>
            {
                var minutes = 45;
                var interval = Convert.ToInt32(System.TimeSpan.FromMinutes(minutes).TotalMilliseconds);
                var triggerTime = interval + SystemClock.ElapsedRealtime();
                AlarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
                var alarmIntent = new Intent(context, typeof(AlarmManagerBroadcastReceiver));
                PendingIntent = PendingIntent.GetBroadcast(context, 1111, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                // API 23+ uses the variant that still fires in Doze, API 21–22 get an exact alarm,
                // and older versions get an inexact one.
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    AlarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, triggerTime, PendingIntent);
                }
                else if ((int)Build.VERSION.SdkInt >= 21)
                {
                    AlarmManager.SetExact(AlarmType.ElapsedRealtimeWakeup, triggerTime, PendingIntent);
                }
                else
                {
                    AlarmManager.Set(AlarmType.ElapsedRealtimeWakeup, triggerTime, PendingIntent);
                }

            });
        }
    }
}
