/*
 * Keeps a bound location service in step with the trip that should be tracked now. About once a
 * minute, a background loop reads the local trip table and then starts, restarts or stops that
 * service. The host binds first, so OnBind keeps the intent. It then calls
 * InitializeTrackingManager, which sets the activity, location parameters and database path and
 * starts the service with that intent, reaching OnStartCommand and the loop. The id of the trip
 * being tracked is kept in shared preferences and checked on each cycle. While no client is bound,
 * the service runs in the foreground with a notification.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.TrackingManager;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Services.LocationBufferService;
using Fenrevo.Prisarix.MobileApps.Services.LocationService;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.Services.TrackingManager
{
    [Service]
    public class TrackingManagerService : Service
    {
        /// <summary>
        /// Repositories Parameters
        /// </summary>
        [ThreadStatic] private TripInfoRepository _TripInfoRepository;
        [ThreadStatic] private AppSettingsRepository _AppSettingsRepository;
        [ThreadStatic] private TrackingTripRepository _TrackingTripRepository;
        /// <summary>
        /// Location Parameters
        /// </summary>
        private readonly string TAG = typeof(TrackingManagerService).Name;
        /// <summary>
        /// Pause between cycles, turned into 60000 ms in StartTrackingManager; it is added after
        /// each cycle's work, so cycles start at least a minute apart.
        /// </summary>
        private readonly int ELAPSE_TIME_MINUTES_FOR_UPDATE = 1;
        private LocationServiceConnection LocationServiceConnection;
        private LocationParameter LocationParameter { get; set; }
        /// <summary>
        /// Refreshed from the location service connection at the start of every DoWork cycle.
        /// </summary>
        public bool IsLocationServiceActived = false;
        /// <summary>
        /// Tracking Manager Parameters
        /// </summary>
        private readonly int LOGOUT_EVENT_TYPE = 60;
        /// <summary>
        /// Used both as the foreground notification id and, as text, as the notification channel
        /// id.
        /// </summary>
        private readonly int CHANNEL_ID = 456;
        public Activity SourceActivity { get; private set; }
        protected int CurrentTripId
        {
            // Stored in the "SessionData" preferences file, so the last started trip can still be
            // compared after this object is recreated.
            get { return SharedPreferencesHelper.GetInt(SessionKeys.CurrentTripId, "SessionData"); }
            set { SharedPreferencesHelper.AddInt(SessionKeys.CurrentTripId, value, "SessionData"); }
        }
        /// <summary>
        /// The setting is negated so it can be added to the departure time: a value of 15 gives
        /// -15, and a 10:00 departure starts tracking at 9:45. Each read of this or the next
        /// property queries the settings table again.
        /// </summary>
        public int AnticipationStartTrackingTime { get { return Convert.ToInt32(GetLocalAppSetting("AnticipationStartTrackingTime")) * -1; } }
        /// <summary>
        /// Added as is to the arrival time: 30 with a 12:00 arrival keeps tracking until 12:30.
        /// </summary>
        public int TrackingEndingLaterTime { get { return Convert.ToInt32(GetLocalAppSetting("TrackingEndingLaterTime")); } }
        /// <summary>
        /// Location Buffer Service
        /// </summary>
        private LocationBufferServiceConnection LocationBufferServiceConnection;
        /// <summary>
        /// Set by OnUnbind and cleared by OnRebind.
        /// </summary>
        public bool ServiceRunningInForeground = false;
        private string DataBasepath { get; set; }
        /// <summary>
        /// Each repository is built on first access with whatever DataBasepath holds then and
        /// reused afterward, so first access should come after InitializeTrackingManager sets the
        /// path.
        /// </summary>
        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == null)
                    _TripInfoRepository = new TripInfoRepository(DataBasepath);
                return _TripInfoRepository;
            }
        }
        public AppSettingsRepository AppSettingsRepository
        {
            get
            {
                if (_AppSettingsRepository == null)
                    _AppSettingsRepository = new AppSettingsRepository(DataBasepath);
                return _AppSettingsRepository;
            }
        }
        public TrackingTripRepository TrackingTripRepository
        {
            get
            {
                if (_TrackingTripRepository == null)
                    _TrackingTripRepository = new TrackingTripRepository(DataBasepath);
                return _TrackingTripRepository;
            }
        }
        public bool IsTrackingServiceRunning { get; set; } = false;
        /// <summary>
        /// Bumped by every StartTrackingManager call; a loop keeps running only while its captured
        /// value still matches, so at most the newest loop continues past its next check.
        /// </summary>
        private volatile int _trackingLoopGeneration = 0;
        /// <summary>
        /// Reads the buffer connection created in StartTrackingManager, so it needs a started loop
        /// first.
        /// </summary>
        public bool IsLocationBufferActived { get => LocationBufferServiceConnection.IsLocationBufferActived(); }
        public IBinder Binder { get; private set; }
        private Intent CurrentIntent { get; set; }

        /// <summary>
        /// Clears the running flag so any loop stops at its next check and leaves the foreground;
        /// the stored intent is what InitializeTrackingManager later starts the service with.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            IsTrackingServiceRunning = false;
            this.StopForeground(true);
            Binder = new TrackingManagerBinder(this);
            CurrentIntent = intent;
            Log.Info(TAG, "OnBind");
            return Binder;
        }

        public override void OnDestroy()
        {
            IsTrackingServiceRunning = false;
            Binder = null;
            Log.Info(TAG, "OnDestroy()");
            base.OnDestroy();
        }

        /// <summary>
        /// Each start command starts a fresh loop; NotSticky means the system does not recreate the
        /// service after killing it.
        /// </summary>
        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            StartTrackingManager();
            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// Without a bound client, the service goes to the foreground so tracking can go on;
        /// returning true makes later binds arrive at OnRebind.
        /// </summary>
        public override bool OnUnbind(Intent intent)
        {
            Log.Info(TAG, "OnUnBind()");
            var notification = TryNotify("Usted esta siendo monitoreado", CHANNEL_ID, false);
            this.StartForeground(CHANNEL_ID, notification);
            ServiceRunningInForeground = true;
            return true;
        }

        public override void OnRebind(Intent intent)
        {
            Log.Info(TAG, "OnRebind()");
            this.StopForeground(true);
            ServiceRunningInForeground = false;
            base.OnRebind(intent);
        }

        /// <summary>
        /// Has to follow OnBind, because CurrentIntent comes from there; StartService leads to
        /// OnStartCommand, which begins the loop. On an exception the running flag stays false.
        /// </summary>
        public void InitializeTrackingManager(Activity sourceActivity, object serviceParameter, string dataBasePath)
        {
            try
            {
                Log.Info(TAG, "InitializeTrackingManager()");
                LocationParameter = serviceParameter as LocationParameter;
                SourceActivity = sourceActivity;
                DataBasepath = dataBasePath;

                this.StartService(CurrentIntent);
            }
            catch
            {
                IsTrackingServiceRunning = false;
            }
        }

        private void StartTrackingManager()
        {
            var loopGeneration = ++_trackingLoopGeneration;
            IsTrackingServiceRunning = true;
            // New connections replace any from an earlier start, so later cycles use only these.
            LocationServiceConnection = new LocationServiceConnection(SourceActivity, LocationParameter);
            LocationBufferServiceConnection = new LocationBufferServiceConnection();

            var executionTime = Convert.ToInt32(TimeSpan.FromMinutes(ELAPSE_TIME_MINUTES_FOR_UPDATE).TotalMilliseconds);

            // Not awaited: OnStartCommand returns at once while the loop runs on the thread pool.
            _ = Task.Run(async () =>
            {
                // The loop ends only after IsTrackingServiceRunning turns false, and the current
                // cycle still finishes; a later OnStartCommand starts a new loop and any earlier
                // one stops at its next check.
                while (IsTrackingServiceRunning && loopGeneration == _trackingLoopGeneration)
                {
                    await DoWork();
                    await Task.Delay(executionTime);
                }
            });
        }

        /// <summary>
        /// No trip stops location updates. A trip with the service inactive starts it. An active
        /// service on a different trip is stopped and restarted. The same trip leaves things as
        /// they are. Exceptions from the inner task come out at the await and are only logged.
        /// </summary>
        private async Task DoWork()
        {
            try
            {
                IsLocationServiceActived = LocationServiceConnection.IsServiceActived();
                await Task.Factory.StartNew(() =>
                  {
                      Log.Info(TAG, "DoWork()");
                      var trip = GetMobileTrackingTrips();

                      if (trip == null)
                      {
                          StopLocationService();
                      }
                      else
                      {
                          if (!IsLocationServiceActived)
                              StartLocationService(trip);
                          else
                          {
                              if (!CurrentTripId.Equals(trip.TripId))
                              {
                                  StopLocationService();
                                  StartLocationService(trip);
                              }
                          }
                      }
                  });
            }
            catch (Exception exc)
            {
                Log.Info(TAG, exc.Message);
            }
        }

        /// <summary>
        /// FinishedLocation is called only while the service reports itself active; errors are
        /// logged, not rethrown.
        /// </summary>
        private void StopLocationService()
        {
            Log.Info(TAG, "StopLocationService()");
            try
            {
                if (LocationServiceConnection.IsServiceActived())
                {
                    LocationServiceConnection.FinishedLocation();
                }
            }
            catch (Exception exc)
            {
                Log.Info(TAG, $"StopLocationService() {exc.Message }");
            }
        }

        /// <summary>
        /// Copies the trip's vehicle and interval into the shared LocationParameter and passes it
        /// to the location service as a JSON extra. The buffer service is bound alongside it.
        /// AutoCreate creates either service if it is not running.
        /// </summary>
        private void StartLocationService(TripInfo trip)
        {
            Log.Info(TAG, "StartLocationService()");
            if (trip != null)
            {
                LocationParameter.VehicleId = trip.VehicleId;
                LocationParameter.ElapseTime = trip.TimespanMinutes;
                LocationParameter.VehicleName = trip.VehicleName;

                var parameters = JsonHelper.Serialize<LocationParameter>(LocationParameter);
                // Recorded before binding, so the next cycle sees this trip as current and does
                // not restart it.
                CurrentTripId = trip.TripId;

                var serviceIntent = new Intent(ApplicationContext, typeof(LocationService.LocationService));
                serviceIntent.PutExtra(ServicesKeys.LocationParameters, parameters);
                BindService(serviceIntent, LocationServiceConnection, Bind.AutoCreate);
                StartLocationBufferService();
            }
        }

        /// <summary>
        /// Creates the channel before building the notification that uses it.
        /// </summary>
        private Notification TryNotify(string message, int channelId, bool notify = true)
        {
            LayoutHelper.CreateNotificationChannel(this, TAG, TAG, channelId.ToString(), NotificationImportance.High);
            // OnUnbind passes notify false, since StartForeground posts the notification itself.
            return LayoutHelper.ShowNotification(this, GetString(Resource.String.notification_title), message, LocationParameter.IconId, channelId, notify);
        }

        private void StartLocationBufferService()
        {
            var serviceIntent = new Intent(this, typeof(LocationBufferService.LocationBufferService));
            BindService(serviceIntent, LocationBufferServiceConnection, Bind.AutoCreate);
        }

        #region Repository
        /// <summary>
        /// Picks the trip to track. It must be a GPS mobile vehicle, its status id must be neither
        /// 4 nor 3, and now must fall between departure plus the anticipation offset and arrival
        /// plus the later-ending offset. Among matches, the one with the latest departure wins. Any
        /// error returns null, which DoWork treats as no trip.
        /// </summary>
        private TripInfo GetMobileTrackingTrips()
        {
            TripInfo tripInfo = null;
            var FINISHED_TRIP_OPERATING_STATUD_ID = 4;
            var CANCELED_TRIP_OPERATING_STATUD_ID = 3;
            try
            {
                // The context is passed into the search and disposed here, so the query is ordered
                // and read inside this block.
                using (var context = new PrisarixMobileContext(DataBasepath))
                {
                    var currentTime = DateTime.Now;
                    var searchQuery = TripInfoRepository.Search(x => x.IsGpsMobileVehicle &&
                  x.OperatingStatusId != FINISHED_TRIP_OPERATING_STATUD_ID &&
                  x.OperatingStatusId != CANCELED_TRIP_OPERATING_STATUD_ID &&
                  x.ProgrammedDepartureTime.AddMinutes(Convert.ToDouble(AnticipationStartTrackingTime)).CompareTo(currentTime) <= 0 &&
                  x.ProgrammedArrivalTime.AddMinutes(Convert.ToDouble(TrackingEndingLaterTime)).CompareTo(currentTime) >= 0, context);

                    tripInfo = searchQuery.OrderByDescending(o => o.ProgrammedDepartureTime).FirstOrDefault();
                }
            }
            catch (Exception exc)
            {
                Log.Info(TAG, $"GetMobileTrackingTrips() Error: {exc.Message}");
            }
            return tripInfo;
        }

        /// <summary>
        /// Returns the value of the first row with a matching name. If none matches, FirstOrDefault
        /// yields null and reading SettingValue throws, which is not caught here.
        /// </summary>
        public string GetLocalAppSetting(string appSettingName)
        {
            var settingValue = string.Empty;

            using (var context = new PrisarixMobileContext(DataBasepath))
            {
                settingValue = AppSettingsRepository.Search(x => x.SettingName.Equals(appSettingName), context).FirstOrDefault().SettingValue;
            }
            return settingValue;
        }
        #endregion

        /// <summary>
        /// Not awaited, so callers never see whether sending the event worked; it uses the location
        /// connection created by StartTrackingManager.
        /// </summary>
        public void TryNotifyLogoutEvent()
        {
            Task.Run(async () =>
            {
                await LocationServiceConnection.TryNotifyEvent(LOGOUT_EVENT_TYPE);
            });
        }
    }
}
