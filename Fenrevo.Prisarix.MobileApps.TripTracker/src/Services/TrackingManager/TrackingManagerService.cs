/*
 * Keeps a foreground service running that drives location tracking for the driver's trips from
 * local data. On a start command it posts an ongoing notification and starts a loop that runs
 * until IsTrackingServiceRunning is cleared. Every second pass with internet access, the loop
 * refreshes trips from the server into the local database and broadcasts UpdateTrips. Every pass,
 * it picks the trip to track now and starts, restarts or stops the location and location-buffer
 * jobs to match. State shared between passes and with the receivers lives in the SessionData
 * preferences, chiefly CurrentTripId, LocationParameters and Odometer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.LocalBroadcastManager.Content;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Security;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xamarin.Essentials;
using Application = Android.App.Application;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Services.TrackingManager
{
    [Service(ForegroundServiceType = Android.Content.PM.ForegroundService.TypeDataSync,
        Exported = false, Name = "prisarix_triptracker.trackingmanager")]
    public class TrackingManagerService : Service
    {
        private readonly string TAG = "TrackingManagerService";
        /// <summary>
        /// Drives both the loop interval and the buffer-cancel delay in StopLocationService: 1
        /// minute becomes 60000 ms.
        /// </summary>
        private readonly int ELAPSE_TIME_MINUTES_FOR_UPDATE = 1;
        /// <summary>
        /// The loop in StartTrackingManager runs while this is true. The stop command and OnDestroy
        /// clear it, and the loop then exits after its current delay.
        /// </summary>
        public bool IsTrackingServiceRunning { get; set; }
        [ThreadStatic] private TripInfoRepository _TripInfoRepository;
        [ThreadStatic] private AppSettingsRepository _AppSettingsRepository;
        [ThreadStatic] private PrisarixServiceClient _PrisarixServiceClient;
        /// <summary>
        /// Kept in preferences rather than a field, so it survives the service being recreated and
        /// is also readable by NotificationBroadcastReceiver.
        /// </summary>
        protected int CurrentTripId
        {
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.CurrentTripId, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.AddInt(SessionKeys.CurrentTripId, value, "SessionData");
            }
        }
        /// <summary>
        /// Negated so it can be added to a departure time. A setting of 30 returns -30, which lets
        /// tracking begin 30 minutes before departure.
        /// </summary>
        public int AnticipationStartTrackingTime
        {
            get
            {
                var anticipation = Convert.ToInt32(GetLocalAppSetting("AnticipationStartTrackingTime"));
                return -anticipation;
            }
        }
        /// <summary>
        /// Minutes added to the programmed arrival time to extend the tracking window past arrival.
        /// </summary>
        public int TrackingEndingLaterTime
        {
            get
            {
                var trackingEndingLate = Convert.ToInt32(GetLocalAppSetting("TrackingEndingLaterTime"));
                return trackingEndingLate;
            }
        }
        private string DataBasepath
        {
            get
            {
                var dataBasepath = SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
                return dataBasepath;
            }
        }
        /// <summary>
        /// Holds the JSON form of the LocationParameter built in BuildLocationParameter.
        /// </summary>
        private string LocationParameters
        {
            get
            {
                var locationParameters = SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData");
                return locationParameters;
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.LocationParameters, value, "SessionData");
            }
        }
        [ThreadStatic] private LocationDBHelper _LocationDBHelper;
        /// <summary>
        /// Built on first use with the DataBasepath of that moment and then reused, so a later
        /// change to the stored path is not seen.
        /// </summary>
        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == null)
                {
                    _TripInfoRepository = new TripInfoRepository(DataBasepath);
                }
                return _TripInfoRepository;
            }
        }
        public AppSettingsRepository AppSettingsRepository
        {
            get
            {
                if (_AppSettingsRepository == null)
                {
                    _AppSettingsRepository = new AppSettingsRepository(DataBasepath);
                }
                return _AppSettingsRepository;
            }
        }

        private PrisarixServiceClient PrisarixServiceClient
        {
            get
            {
                if (_PrisarixServiceClient == null)
                {
                    _PrisarixServiceClient = new PrisarixServiceClient();
                }
                return _PrisarixServiceClient;
            }
        }

        public LocationDBHelper LocationDBHelper
        {
            get
            {
                if (_LocationDBHelper == null)
                {
                    _LocationDBHelper = new LocationDBHelper(ApplicationContext);
                }
                return _LocationDBHelper;
            }
        }

        public string UserToken => SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
        public string UserName => SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
        /// <summary>
        /// Decrypted on every read from the stored encrypted value and key. In the shown code it is
        /// used only to fill the LocationParameter.
        /// </summary>
        private string DecryptedPassword => PrisarixSecurityManager.DecryptText(SharedPreferencesHelper.Get(SessionKeys.EncryptedPassword, "SessionData"), SharedPreferencesHelper.Get(SessionKeys.SymmetricEncryptionKey, "SessionData"));
        private int ApplicationId => SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId, "SessionData");
        public int Odometer
        {
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.Odometer, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.AddInt(SessionKeys.Odometer, value, "SessionData");
            }
        }

        /// <summary>
        /// Pass counter for the loop. Starting at 1 makes the first pass odd, so the first trip
        /// refresh happens on the second pass.
        /// </summary>
        public int UpdateLocalInfo = 1;

        /// <summary>
        /// Set in OnCreate and used as the context for the buffer job's ComponentName.
        /// </summary>
        private Context SourceContext;

        /// <summary>
        /// Incremented on every StartLocationService call. StopLocationService compares a snapshot
        /// of it to detect a start that happened during its delay.
        /// </summary>
        private int _locationStartCount;

        
        /// <summary>
        /// Returning null makes the service start-only; nothing can bind to it.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            SourceContext = ApplicationContext;
            base.OnCreate();
        }


        /// <summary>
        /// Removes the foreground notification by the id used in RegisterForegroundService and
        /// clears the flag so the loop ends.
        /// </summary>
        public override void OnDestroy()
        {
            var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            notificationManager.Cancel(SessionKeys.SERVICE_RUNNING_NOTIFICATION_ID);
            IsTrackingServiceRunning = false;
            base.OnDestroy();
        }

        /// <summary>
        /// Sticky, so Android recreates the service after killing it. A redelivered null intent
        /// is handled as a start command.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // The null check comes first, so a null intent never reaches the Action comparisons.
            if (intent == null || intent.Action.Equals(SessionKeys.ACTION_START_SERVICE))
            {
                // Guards against repeated start commands, so a second loop is never started while
                // one is running.
                if (!IsTrackingServiceRunning)
                {
                    IsTrackingServiceRunning = true;
                    RegisterForegroundService(intent);
                    StartTrackingManager();
                }
            }
            else if (intent.Action.Equals(SessionKeys.ACTION_STOP_SERVICE))
            {
                IsTrackingServiceRunning = false;
                StopForeground(true);
                StopSelf();
            }
            else if (intent.Action.Equals(SessionKeys.ACTION_RESTART_TIMER))
            {
                Android.Util.Log.Info(TAG, "OnStartCommand: Restarting the timer.");
            }

            return StartCommandResult.Sticky;
        }

        public override void OnRebind(Intent intent)
        {
            Android.Util.Log.Info(TAG, "OnRebind()");
            StopForeground(true);
            base.OnRebind(intent);
        }

         
         
        /// <summary>
        /// Each pass refreshes trips on even counts only, then advances the counter, reconciles the
        /// jobs, and sleeps 60000 ms. With counts 1, 2, 3, 4, refreshes happen on passes 2 and 4,
        /// about every two minutes.
        /// </summary>
        private void StartTrackingManager()
        {
            IsTrackingServiceRunning = true;
            var executionTime = Convert.ToInt32(TimeSpan.FromMinutes(ELAPSE_TIME_MINUTES_FOR_UPDATE).TotalMilliseconds);
            _ = Task.Run(async () =>
            { 
                while (IsTrackingServiceRunning)
                {
                    var onEven = Math.DivRem(UpdateLocalInfo, 2, out var remainder);
                    if (remainder==0 && Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        // This method contains no await, so it runs to completion on this thread
                        // and the local trips are already updated when the broadcast below goes
                        // out.
                        GetTripsByUserNameAsync();
                        SendBroadcastInfo(true);
                    }
                    UpdateLocalInfo += 1;

                    await DoWork();
                    await Task.Delay(executionTime);
                }
            });
        }
         
         
        /// <summary>
        /// Fetches the driver's trips for a window around now and mirrors them into the local
        /// database. For example, back 2 and next 5 fetches from two days ago to five days ahead.
        /// An empty result clears the local trips. Returns the message of the last inner
        /// AggregateException failure, or an empty string. Exceptions of other types are not caught
        /// here.
        /// </summary>
        public async Task<string> GetTripsByUserNameAsync()
        {
            var errorMsg = string.Empty;
            try
            {
                var driverId = Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData"));

                var driverTripsBackDaysQuantity = Convert.ToInt32(GetLocalAppSettingValue("DriverTripsBackDaysQuantity"));
                var driverTripsNextDaysQuantity = Convert.ToInt32(GetLocalAppSettingValue("DriverTripsNextDaysQuantity"));

                var fromDate = DateTime.Now.AddDays(-driverTripsBackDaysQuantity);
                var toDate = DateTime.Now.AddDays(driverTripsNextDaysQuantity);
                // Result blocks until the server call ends, and a failure arrives wrapped in
                // AggregateException.
                var trips = PrisarixServiceClient.GetTripsAsync(fromDate, toDate).Result;
         
                if (trips.Any())
                {
                    TripInfoRepository.CreateWithScales(trips);
                }
                else
                {
                    TripInfoRepository.ClearWhitScales();
                }
            }
            catch (AggregateException ex)
            {

                // Every inner message overwrites errorMsg, but only SoapException failures are
                // logged.
                foreach (var innerException in ex.Flatten().InnerExceptions)
                {
                    errorMsg = innerException.Message;
                    if (innerException is  SoapException)
                    {
                        Android.Util.Log.Error(TAG, $"{innerException.Message}");
                    }
                }
            }
            return errorMsg;
        }
        /// <summary>
        /// Uses an in-process broadcast whose action matches the filter of
        /// TrackingManagerBroadcastReceiver.
        /// </summary>
        private void SendBroadcastInfo(bool updateTrips)
        {
            var manager = LocalBroadcastManager.GetInstance(this);
            var intent = new Intent("TrackingManagerService");
            intent.PutExtra("UpdateTrips", updateTrips);
            manager.SendBroadcast(intent);
        }

        /// <summary>
        /// Opens a fresh database context for the lookup and disposes it afterwards. The first
        /// setting whose name matches supplies the value.
        /// </summary>
        public string GetLocalAppSettingValue(string appSettingName)
        {
            using (var context = new PrisarixMobileContext(DataBasepath))
            { 
                return AppSettingsRepository.Search(x => x.SettingName.Equals(appSettingName), context).FirstOrDefault().SettingValue;
            }
        }


        /// <summary>
        /// Reconciles the jobs with the trip that should be tracked now. With no such trip,
        /// tracking stops. With a trip but no pending location job, tracking starts. With a pending
        /// job for a different CurrentTripId, tracking stops and restarts so the new trip's
        /// parameters are built. With the same trip, nothing changes.
        /// </summary>
        private async Task DoWork()
        {
            await Task.Factory.StartNew(() =>
            {
                var currentTrip = GetMobileTrackingTrips();
                if (currentTrip == null)
                {
                    StopLocationService();
                }
                else
                {
                    if (!IsJobServiceRunning((int)JobServiceType.JobServiceLocationId))
                    {
                        StartLocationService(currentTrip);
                    }
                    else
                    if (!CurrentTripId.Equals(currentTrip.TripId))
                    {
                        StopLocationService();
                        StartLocationService(currentTrip);
                    }
                }
            });
        }
         
         
        /// <summary>
        /// CurrentTripId is stored and the start counter raised before the jobs start. This way the
        /// parameters match the trip, and a buffer cancel still pending from an earlier stop is
        /// skipped.
        /// </summary>
        private void StartLocationService(TripInfo currentTrip)
        {
            if (currentTrip != null)
            {
                CurrentTripId = currentTrip.TripId;
                _locationStartCount++;
                BuildLocationParameter(currentTrip);
                RunLocationJobService();
                StartLocationBufferService();
            }
        }
         
         
        private void RunLocationJobService()
        {
            try
            {
                var isRunning = IsJobServiceRunning((int)JobServiceType.JobServiceLocationId);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error(TAG, ex.Message);
                _ = Task.Run(() =>
                {
                    Task.Delay(30000).Wait();
                    RunLocationJobService();
                });
            }
        }

        /// <summary>
        /// Schedules the buffer job only when it is not already pending. It runs within a 5000 ms
        /// deadline, retries with a linear 30000 ms backoff, and is persisted across reboots. On
        /// any exception it logs and tries again after 30 seconds on a pool thread, repeating until
        /// scheduling succeeds.
        /// </summary>
        private void StartLocationBufferService()
        {
            try
            {
                var isRunning = IsJobServiceRunning((int)JobServiceType.JobServiceLocationBufferId);
                if (!isRunning)
                {
                    // Called before scheduling, so the buffer job starts with its components
                    // ready.
                    LocationDBHelper.InitializeComponents();
                    var serviceComponent = new ComponentName(SourceContext, Java.Lang.Class.FromType(typeof(JobServiceLocationBuffer)));
                    var jobServiceLocationBuffer = new JobInfo.Builder((int)JobServiceType.JobServiceLocationBufferId, serviceComponent)
                        .SetOverrideDeadline(5000)
                        .SetBackoffCriteria(30000, BackoffPolicy.Linear)
                        .SetPersisted(true)
                        .Build();
                    var jobScheduler = (JobScheduler)GetSystemService(JobSchedulerService);
                    jobScheduler.Schedule(jobServiceLocationBuffer);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error(TAG, ex.Message);
                _ = Task.Run(() =>
                {
                    Task.Delay(30000).Wait();
                    StartLocationBufferService();
                });
            }
        }
         
        /// <summary>
        /// Sends an Inactive frame and cancels the location job at once, but cancels the buffer job
        /// only one interval later, which gives buffered locations time to flush. The buffer job is
        /// kept when a start follows within that interval.
        /// </summary>
        private void StopLocationService()
        {
            LocationDBHelper.SendLocationFrameEvent((int)LocationEventType.MonitoringFinishedEventTypeId);
            CancelJobServiceRunning((int)JobServiceType.JobServiceLocationId);
            var executionTime = Convert.ToInt32(TimeSpan.FromMinutes(ELAPSE_TIME_MINUTES_FOR_UPDATE).TotalMilliseconds);
            // Snapshot of the start counter. If StartLocationService runs during the delay, the
            // counter differs and the buffer job is left running.
            var startCount = _locationStartCount;
            _ = Task.Run(async () =>
            {
                await Task.Delay(executionTime);
                if (startCount == _locationStartCount)
                {
                    CancelJobServiceRunning((int)JobServiceType.JobServiceLocationBufferId);
                }
            });
        }
         
        /// <summary>
        /// Builds the parameters for the location job and stores them as JSON in
        /// LocationParameters. The vehicle settings call runs synchronously on the DoWork thread.
        /// It is made only when the vehicle id, token and application id are all set; otherwise
        /// IntervalUpdates keeps its default and Odometer is left unchanged.
        /// </summary>
        private void BuildLocationParameter(TripInfo currentTrip)
        {
            var locationParameter = new LocationParameter()
            {
                VehicleId = currentTrip.VehicleId,
                ElapseTime = currentTrip.TimespanMinutes,
                VehicleName = currentTrip.VehicleName,
                UserToken = UserToken,
                UserName = UserName,
                UserPassword = DecryptedPassword,
                ApplicationId = ApplicationId
            };
            if(locationParameter.VehicleId != 0 && !string.IsNullOrWhiteSpace(UserToken) &&
                locationParameter.ApplicationId != 0)
            {
                var vehicleSettings = PrisarixServiceClient.GetVehicleSettings(locationParameter.VehicleId, UserToken,
                    locationParameter.ApplicationId);
                // A null result or an empty DisplayName counts as no settings. In that case the
                // medium update interval is used and the odometer is reset to 0.
                if(vehicleSettings != null &&
                    !string.IsNullOrWhiteSpace(vehicleSettings.DisplayName))
                { 
                    locationParameter.IntervalUpdates = vehicleSettings.SecondsTimespan;
                    Odometer =vehicleSettings.CurrentOdometer;
                }
                else
                {
                    locationParameter.IntervalUpdates = (int)IntervalUpdateType.UpdateMediumLocation;
                    Odometer = 0;
                }
            }

            LocationParameters = JsonHelper.Serialize(locationParameter);
        }

        /// <summary>
        /// A job counts as running here when JobScheduler still holds it as pending.
        /// </summary>
        private bool IsJobServiceRunning(int jobId)
        {
            var jobServiceRunning = false;
            var jobScheduler = (JobScheduler)GetSystemService(JobSchedulerService);
            var jobInfo = jobScheduler.GetPendingJob(jobId);
            if (jobInfo != null)
            {
                jobServiceRunning = true;
            }
            return jobServiceRunning;
        }
        
        /// <summary>
        /// Cancels only ids that are pending, so cancelling an id that is not pending does nothing.
        /// </summary>
        private void CancelJobServiceRunning(int jobId)
        {
            var isJobServiceRunning = IsJobServiceRunning(jobId);
            if(isJobServiceRunning)
            {
                var jobScheduler = (JobScheduler)GetSystemService(JobSchedulerService);
                jobScheduler.Cancel(jobId); 
            }
        }

        /// <summary>
        /// Picks the trip to track from the local database: a GPS-mobile trip that is neither
        /// finished nor cancelled and whose window contains now. Among several matches, the one
        /// with the latest programmed departure wins.
        /// </summary>
        private TripInfo GetMobileTrackingTrips()
        {
            TripInfo currentTrip = null;
            var FINISHED_TRIP_OPERATING_STATUD_ID = (int)OperatingStatusType.Finish;
            var CANCELED_TRIP_OPERATING_STATUD_ID = (int)OperatingStatusType.Canceled;
            using (var context = new PrisarixMobileContext(DataBasepath))
            {
                var currentTime = DateTime.Now;
                // Example with settings 30 and 20, departure 10:00, arrival 12:00 and
                // TimespanMinutes 5: the trip qualifies from 9:30 through 12:15 (12:00 + 20 − 5).
                currentTrip =TripInfoRepository.Search(x => x.IsGpsMobileVehicle && x.OperatingStatusId != FINISHED_TRIP_OPERATING_STATUD_ID &&
                                                                 x.OperatingStatusId != CANCELED_TRIP_OPERATING_STATUD_ID &&
                                                                 x.ProgrammedDepartureTime.AddMinutes(AnticipationStartTrackingTime).CompareTo(currentTime) <= 0 &&
                                                                 x.ProgrammedArrivalTime.AddMinutes(TrackingEndingLaterTime).AddMinutes(-x.TimespanMinutes).CompareTo(currentTime) >= 0
                                                                 , context).OrderByDescending(o => o.ProgrammedDepartureTime).FirstOrDefault();
            }
            return currentTrip;
        }


        public string GetLocalAppSetting(string appSettingName)
        {
            var appSettingValue = string.Empty;
            using (var context = new PrisarixMobileContext(DataBasepath))
            {
                appSettingValue = AppSettingsRepository.Search(x => x.SettingName.Equals(appSettingName), context).FirstOrDefault().SettingValue;
            }
            return appSettingValue;
        }

        /// <summary>
        /// Creates the channel and posts an ongoing notification under
        /// SERVICE_RUNNING_NOTIFICATION_ID, the same id that OnDestroy cancels.
        /// </summary>
        private void RegisterForegroundService(Intent intent)
        {
            var channelNavigation = new NotificationChannel("ServiceChannel", "Servicio Tracking Manager", NotificationImportance.Max);
            var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            notificationManager.CreateNotificationChannel(channelNavigation);
            var notification = new Notification.Builder(this, "ServiceChannel")
                .SetContentTitle(Resources.GetString(Resource.String.app_name))
                .SetContentText(Resources.GetString(Resource.String.service_running))
                .SetSmallIcon(Resource.Drawable.icon)
                .SetContentIntent(BuildIntentToShowMainActivity())
                .SetOngoing(true)
                .Build();
             
            StartForeground(SessionKeys.SERVICE_RUNNING_NOTIFICATION_ID, notification);
        }
         
        /// <summary>
        /// A tap on the service notification opens SplashActivity with SERVICE_STARTED_KEY set to
        /// true. UpdateCurrent refreshes the extras of an existing PendingIntent with request code
        /// 0.
        /// </summary>
        private PendingIntent BuildIntentToShowMainActivity()
        {
            var notificationIntent = new Intent(this, typeof(SplashActivity));
            notificationIntent.SetAction(SessionKeys.ACTION_MAIN_ACTIVITY);
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            notificationIntent.PutExtra(SessionKeys.SERVICE_STARTED_KEY, true);

            var pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent,
                PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            return pendingIntent;
        }

     
    }
}
