using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using IO = System.IO;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.Services.App_Helper;
using Math = System.Math;
using Reflect = System.Reflection;
using Android.Net;
using Xamarin.Essentials;

namespace Fenrevo.Prisarix.MobileApps.Services.LocationService
{
    [Service]
    public class LocationService : Service
    {
        readonly string TAG = typeof(LocationService).Name;
        #region Variables Locales


        private static int MODEM_MODEL_LOCATION_ID = 12;

        private const int MONITORING_STARTED_EVENT_TYPE_ID = 69;
        private const int MONITORING_FINISH_EVENT_TYPE_ID = 70;
        private const int PERIODIC_MONITORING_EVENT_TYPE_ID = 3;
        private const int LOW_BATTERY_EVENT_TYPE_ID = 19;
        private const int EMERGENCY_BUTTON_EVENT_TYPE_ID = 8;

        private const string DATA_BASE_NAME = "LocationServiceDb.db3";
        private const int BATTERY_LOW_UMBRAL_MINIMUN = 20;
        private const int KILOMETER_IN_METERS = 1000;

        private LocationHelper _LocationHelper;
        private LocationFrameRepository _LocationFrameRepository;

        public LocationParameter _LocationParameter;
        private PrisarixServiceClient _PrisarixServiceClient;
        [ThreadStatic]
        private LocalDBHelper _LocalDBHelper;

        #endregion
        #region Variables - Propiedades
        /// <summary>
        /// Gets or sets the base path
        /// </summary>
        private string LocationDataBasePath
        {
            get { return SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData"); }
            set { SharedPreferencesHelper.Add(ServicesKeys.LocationDataBasePath, value, "SessionData"); }
        }
        /// <summary>
        /// Gets the Location Helper
        /// </summary>
        private LocationHelper LocationHelper
        {
            get
            {
                if (_LocationHelper == null)
                {
                    _LocationHelper = new LocationHelper();
                }
                return _LocationHelper;
            }
        }
        /// <summary>
        /// Gets the Location Database Repository
        /// </summary>
        private LocationFrameRepository LocationFrameRepository
        {
            get
            {
                if (_LocationFrameRepository == null)
                {
                    _LocationFrameRepository = new LocationFrameRepository(LocationDataBasePath);
                }
                return _LocationFrameRepository;
            }
        }
        /// <summary>
        /// Gets or sets the modem imeil
        /// </summary>
        public string IMEI { get { return SharedPreferencesHelper.Get(SessionKeys.IMEI, "SessionData"); } set { SharedPreferencesHelper.Add(SessionKeys.IMEI, value, "SessionData"); } }
        public int Odometer
        {
            get { return SharedPreferencesHelper.GetInt(SessionKeys.Odometer, "SessionData"); }
            set { SharedPreferencesHelper.AddInt(SessionKeys.Odometer, value, "SessionData"); }
        }
        public double InitialLatitude
        {
            get { return SharedPreferencesHelper.GetDouble(SessionKeys.InitialLatitude, "SessionData"); }
            set { SharedPreferencesHelper.AddDouble(SessionKeys.InitialLatitude, value, "SessionData"); }
        }
        public double InitialLongitude
        {
            get { return SharedPreferencesHelper.GetDouble(SessionKeys.InitialLongitude, "SessionData"); }
            set { SharedPreferencesHelper.AddDouble(SessionKeys.InitialLongitude, value, "SessionData"); }
        }
        /// <summary>
        /// Get or Set the user token
        /// </summary>
        public string UserToken { get { return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData"); } set { SharedPreferencesHelper.Add(SessionKeys.UserToken, value, "SessionData"); } }
        /// <summary>
        /// Get the user name
        /// </summary>
        public string UserName { get { return SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData"); } }
        /// <summary>
        /// Get or Set the Location's Parameters
        /// </summary>
        public LocationParameter LocationParameter
        {
            get { return _LocationParameter; }
            set
            {
                _LocationParameter = value;
                // Persists credentials and ids alongside the in-memory value; assigning null
                // throws here before anything is stored.
                SharedPreferencesHelper.Add(SessionKeys.Password, value.UserPassword, "SessionData");
                SharedPreferencesHelper.Add(SessionKeys.UserName, value.UserName, "SessionData");
                SharedPreferencesHelper.AddInt(SessionKeys.ApplicationId, value.ApplicationId, "SessionData");
            }
        }
        /// <summary>
        /// gets the Service Client
        /// </summary>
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
        /// <summary>
        /// Sets the base path
        /// </summary>
        private string BasePath { set { SharedPreferencesHelper.Add(SessionKeys.BasePath, value, "SessionData"); } }
        /// <summary>
        /// Get the LocalDBHelper
        /// </summary>
        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    // SourceActivity must be set before first use, because the helper is created
                    // only once and keeps whatever value it had then.
                    _LocalDBHelper = new LocalDBHelper(SourceActivity);
                }
                return _LocalDBHelper;
            }
        }
        /// <summary>
        /// Used to save the source asctivity
        /// </summary>
        public Activity SourceActivity { get; set; }
        /// <summary>
        /// Gets or sets the service intent
        /// </summary>
        private Intent IntentService { get; set; }
        /// <summary>
        /// Gets or sets the binder
        /// </summary>
        private IBinder Binder { get; set; }
        /// <summary>
        /// Gets or sets the service status for register of the device 
        /// </summary>
        private bool IsDeviceRegister { get; set; }
        /// <summary>
        /// Gets or sets the update interval in seconds
        /// </summary>
        public int IntervalUpdates { get; set; }
        /// <summary>
        /// Gets or sets the running service status
        /// </summary>
        public bool IsRuningService { get; set; }
        /// <summary>
        /// Gets or sets the low battery status
        /// </summary>
        public bool IsLowBattery { get; private set; }
        /// <summary>
        /// Gets or sets an <see cref="IntentFilter"/> for 
        /// </summary>
        public IntentFilter Ifilter { get; private set; }
        /// <summary>
        /// Gets or sets an <see cref="Intent"/> for low battery status
        /// </summary>
        public Intent BatteryStatus { get; private set; }
        #endregion
        public override void OnCreate()
        {
            Log.Info(TAG, "OnCreate");
            base.OnCreate();
        }
        public override IBinder OnBind(Intent intent)
        {
            // While an activity is bound, the foreground notification is dropped; it is shown
            // again in OnUnbind.
            StopForeground(true);
            Log.Info(TAG, "OnBind");
            IntentService = intent;
            Binder = new LocationServiceBinder(this);
            return Binder;
        }
        public override bool OnUnbind(Intent intent)
        {
            Log.Info(TAG, "OnUnbind");
            var message = GetString(Resource.String.notification_message_periodic) + " " + LocationParameter.VehicleName + ".";
            var notification = NotificationApplication(message, LocationParameter.IconId, ServicesKeys.LocationServiceChanelNotification, false);
            StartForeground(ServicesKeys.LocationServiceChanelNotification, notification);
            // Returning true asks the system to call OnRebind when a client binds again.
            return true;
        }
        public override void OnRebind(Intent intent)
        {
            Log.Info(TAG, "OnUnbind");
            StopForeground(true);
            base.OnRebind(intent);
        }
        public override void OnDestroy()
        {
            Log.Info(TAG, "OnDestroy");
            Battery.BatteryInfoChanged -= Battery_BatteryInfoChanged;
            Binder = null;
            base.OnDestroy();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Log.Info(TAG, "OnStartCommand");
            // LocationParameter is set through the bound connection before the service is started;
            // without it, as after a sticky restart, the service stops itself.
            if (LocationParameter == null)
            {
                StopSelf();
                return StartCommandResult.NotSticky;
            }
            var initialMessage = GetString(Resource.String.notification_message_init) + " " + LocationParameter.VehicleName + ".";
            var notification = NotificationApplication(initialMessage, LocationParameter.IconId, ServicesKeys.LocationServiceChanelNotification, false);
            StartForeground(ServicesKeys.LocationServiceChanelNotification, notification);
            InitializeComponents();
            // Sticky: after the process is killed the system may restart the service, possibly
            // with a null intent.
            return StartCommandResult.StickyCompatibility;
        }

        /// <summary>
        /// Start Service in Activity AKA connect s service 
        /// </summary>
        /// <param name="sourceActivity">Represent Source Activity</param>
        /// <param name="parameters">represent parameter for connect service</param>
        public void GetActivityParentAndStartService(Activity sourceActivity, LocationParameter parameters)
        {
            LocationParameter = parameters;
            IntervalUpdates = parameters.ElapseTime;
            SourceActivity = sourceActivity;
            // Changes the action and data of the bind intent, which is then used to start the
            // service itself.
            EvadeBatteryOptimization(IntentService);
            // API 26 and later require StartForegroundService, and OnStartCommand then has to call
            // StartForeground promptly.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                this.StartForegroundService(IntentService);
            }
            else
            {
                this.StartService(IntentService);
            }
        }
        /// <summary>
        /// Initializes the <see cref="LocationService"/> Service components
        /// </summary>
        public void InitializeComponents()
        {
            // Set first, because the periodic loop started below stops as soon as this turns
            // false.
            var isLoopRunning = IsRuningService;
            IsRuningService = true;
            InitilizePaths();
            // The database must exist before stale frames are deleted and the event mappings are
            // saved into it.
            LocalDBHelper.InitializeDataBase();
            DeleteLocationFrameSended();
            // The IMEI must be known before registration and before any frame is built, since both
            // carry it.
            GetModemImei();
            // Event mappings must be stored locally before any frame is built, because each save
            // looks up the event alias there.
            GetEventCodesByModemId();
            GetVehicleSettings();
            // An empty or whitespace result means registration succeeded; any other text triggers
            // the retry loop below.
            var result = RegisterMobileDeviceInfo();
            // Not awaited, so the start frame may be stored after the first periodic frame.
            _ = SendLocationFrameStartMonitoring();
            GetBatteryStatus();
            if (!isLoopRunning)
            {
                StartLocation();
            }
            if (!string.IsNullOrWhiteSpace(result))
            {
                IsDeviceRegister = false;
                TryRegisterMobileDevide();
            }
            // Subscribed on each start; the earlier handler is removed first so only one stays.
            Battery.BatteryInfoChanged -= Battery_BatteryInfoChanged;
            Battery.BatteryInfoChanged += Battery_BatteryInfoChanged;
        }

        public void GetBatteryStatus()
        {
            Ifilter = new IntentFilter("android.intent.action.BATTERY_CHANGED");

            // Registering a null receiver for this sticky broadcast only returns its last value
            // and does not subscribe to later changes.
            BatteryStatus = RegisterReceiver(null, Ifilter);
            var level = BatteryStatus.GetIntExtra("level", -1);
            var scale = BatteryStatus.GetIntExtra("scale", -1);
            // A missing extra gives -1 for both values, which yields 100 and so reads as not low;
            // a scale of 0 gives infinity or NaN, and neither passes the threshold.
            float batteryPct = level / (float)scale * 100;

            // The threshold includes 20 itself, so 20 of 100 already counts as low battery.
            if (batteryPct <= BATTERY_LOW_UMBRAL_MINIMUN)
            {
                IsLowBattery = true;
                _ = GetLocationAsync(LOW_BATTERY_EVENT_TYPE_ID);
            }
        }
        /// <summary>
        ///  Start Location in a background task for test it can send Location periodically
        /// </summary>
        public void StartLocation()
        {
            Task.Run(async () =>
            {
                // The interval is read once when the loop starts, so a later change to
                // IntervalUpdates does not affect an already running loop.
                var intervalUpdate = Convert.ToInt32(TimeSpan.FromSeconds(IntervalUpdates).TotalMilliseconds);
                // The flag is checked only between cycles, so one more periodic frame may be
                // stored after stop is requested.
                while (IsRuningService)
                {
                    await GetLocationAsync(PERIODIC_MONITORING_EVENT_TYPE_ID);
                    await Task.Delay(intervalUpdate);
                }
            });
        }

       public void StopLocationService()
        {
            // Cleared before the finish frame is requested so the periodic loop ends; the finish
            // call is not awaited.
            IsRuningService = false;
            SendLocationFrameFinishMonitoring();
            StopForeground(true);
            StopService(IntentService);
            StopSelf();
            OnDestroy();
        }

        public async Task SendLocationFrameStartMonitoring()
        {
            var locationFrame = new LocationFrame();
            locationFrame = await GetLocationAsync(MONITORING_STARTED_EVENT_TYPE_ID);
            if (locationFrame != null)
            {
                InitialLatitude = locationFrame.Latitude;
                InitialLongitude = locationFrame.Longitude;
            }
        }
        public async Task SendLocationFrameFinishMonitoring()
        {
            var locationFrame = await GetLocationAsync(MONITORING_FINISH_EVENT_TYPE_ID);
            if (locationFrame != null)
            {
                InitialLatitude = locationFrame.Latitude;
                InitialLongitude = locationFrame.Longitude;
            }
        }
        public async Task SendLocationFrameEmergency()
        {
            await SendEventType(EMERGENCY_BUTTON_EVENT_TYPE_ID);
        }

        public async Task SendEventType(int eventType) {
             await GetLocationAsync(eventType);
        }
        /// <summary>
        /// Initilize Paths For Service
        /// </summary>
        private void InitilizePaths()
        {
            // The database lives in internal files storage, while resources go in the cache
            // directory, which the system may clear.
            LocationDataBasePath = IO.Path.Combine(FilesDir.Path, DATA_BASE_NAME);
            var basePath = IO.Path.Combine(CacheDir.Path, "Resources");
            if (!IO.Directory.Exists(basePath))
            {
                IO.Directory.CreateDirectory(basePath);
            }
            BasePath = basePath;
        }

        private void GetVehicleSettings()
        {
            if (LocationParameter.VehicleId != 0 && !string.IsNullOrWhiteSpace(UserToken) && LocationParameter.ApplicationId != 0)
            {
                var vehicleSttings = PrisarixServiceClient.GetVehicleSettings(LocationParameter.VehicleId, UserToken, LocationParameter.ApplicationId);
                if (vehicleSttings != null)
                {
                    IntervalUpdates = vehicleSttings.SecondsTimespan;
                    Odometer = vehicleSttings.CurrentOdometer;
                }
                else
                {
                    // Fallback when the server returns no settings: one minute between updates and
                    // the odometer reset to zero. When the vehicle id, token or application id is
                    // missing, nothing here changes, and the interval from the parameters stays.
                    IntervalUpdates = 60;
                    Odometer = 0;
                }
            }
        }
        /// <summary>
        /// Register Device in selected vehicle
        /// </summary>
        private string RegisterMobileDeviceInfo()
        {
            var message = string.Empty;
            return PrisarixServiceClient.RegisterMobileDeviceInfo(IMEI, LocationParameter.VehicleId, LocationParameter.UserName, UserToken, LocationParameter.ApplicationId);
        }
        private void TryRegisterMobileDevide() {
            var result = string.Empty;
            // Registration is retried every 30 seconds until the server returns an empty result,
            // with no limit on the number of attempts.
            var tryInterval = Convert.ToInt32(TimeSpan.FromSeconds(30).TotalMilliseconds);
            Task.Run(async () =>
            {
                while (!IsDeviceRegister)
                {
                    result = RegisterMobileDeviceInfo();
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        IsDeviceRegister = true;
                    }
                    // The delay also runs once after a successful attempt before the loop ends.
                    await Task.Delay(tryInterval);
                }
            });
        }
        /// <summary>
        /// Gets Location for Service
        /// </summary>
        public async Task<LocationFrame> GetLocationAsync(int eventTypeId)
        {
            // Returns null only when no current fix could be read; a failing last-known fallback
            // still returns whatever it produced, possibly null.
            LocationFrame locationFrame = null;
          
            locationFrame = await GetCurrentLocationAsync();
            if (locationFrame != null)
            {
                // A frame is saved only when both coordinates are non-zero and the odometer is
                // positive; with a zero odometer, which happens until one is set, no frame is
                // stored at all.
                if (locationFrame.Longitude != default(double) && locationFrame.Latitude != default(double) && locationFrame.Odometer > 0)
                {
                    locationFrame.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                    LocalDBHelper.SaveLocationFrameLocalDb(locationFrame);
                }
                else
                {
                    // The current fix is replaced by the last known one, and that one is returned
                    // even when it fails the same checks and is not saved, so callers may get an
                    // unsaved frame.
                    locationFrame = await GetLastKnownLocationDeviceAsync();
                    if (locationFrame != null && locationFrame.Longitude != default(double) && locationFrame.Latitude != default(double) && locationFrame.Odometer > 0)
                    {
                        locationFrame.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                        LocalDBHelper.SaveLocationFrameLocalDb(locationFrame);
                    }
                }
            }
            return locationFrame;
        }
        /// <summary>
        /// Gets the Odometer from last lat and long
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public int GetOdometer(double latitude, double longitude)
        {
            int odometer = 0;
            // A coordinate of exactly 0.0 counts as unset, so a fix on the equator or prime
            // meridian, or before the first reference is stored, leaves the odometer unchanged.
            if (latitude != default(double) && latitude != default(double) && InitialLatitude != default(double) && InitialLongitude != default(double))
            {
                var initialLocation = new Location(InitialLatitude, InitialLongitude);
                var finalLocation = new Location(latitude, longitude);
                var previosOdometer = Odometer;
                // The Initial* pair acts as the last odometer reference point: each accepted fix
                // adds the straight-line distance from it in whole meters, then moves the
                // reference to the new fix. Example: 0.0125 km rounds to 13 m, so an odometer of
                // 1500 becomes 1513.
                var distance = Math.Round(LocationHelper.DistanceBetweenTwoLocationsInKilometer(initialLocation, finalLocation) * KILOMETER_IN_METERS); ;
                odometer = previosOdometer + Convert.ToInt32(distance);
                Odometer = odometer;
                InitialLatitude = latitude;
                InitialLongitude = longitude;
            }
            else
            {
                // Without a usable pair the stored odometer is returned as is, so a frame is never
                // given a smaller value than the one already persisted.
                odometer = Odometer;
            }
            return odometer;
        }

        /// <summary>
        /// Gets Current Location From Device
        /// </summary>
        /// <returns>Location information or null in case have had an error or not location</returns>
        public async Task<LocationFrame> GetCurrentLocationAsync()
        {
            LocationFrame currentLocation = null;
            var locationResult = await LocationHelper.GetCurrentLocationAsync();
            if (locationResult != null)
            {
                currentLocation = BuildLocationFrame(locationResult);
            }
            return currentLocation;
        }
        /// <summary>
        /// Gets the last know location from device
        /// </summary>
        /// <returns>Location information or null in case have had an error or not location</returns>
        public async Task<LocationFrame> GetLastKnownLocationDeviceAsync()
        {
            LocationFrame lastKnownLocation = null;
            var locationResult = await LocationHelper.GetLastKnownLocation();
            if (locationResult != null)
            {
                lastKnownLocation = BuildLocationFrame(locationResult);
            }
            return lastKnownLocation;
        }
        /// <summary>
        /// Build the <see cref="LocationFrame"/> object information
        /// </summary>
        /// <param name="locationResult"> represent the Location information device</param>
        /// <returns>A <see cref="LocationFrame"/> object</returns>
        public LocationFrame BuildLocationFrame(Location locationResult)
        {
            return new LocationFrame
            {
                LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss"),
                VehicleId = LocationParameter.VehicleId,
                ModemImei = IMEI,
                DateTimeUTC = DateTime.UtcNow,
                GpsStatus = true,
                Latitude = locationResult.Latitude,
                Longitude = locationResult.Longitude,
                Address = "",
                Altitude = Convert.ToInt32(locationResult.Altitude),
                Speed = Convert.ToInt32(locationResult.Speed),
                Odometer = GetOdometer(locationResult.Latitude, locationResult.Longitude),
                Heading = Convert.ToInt32(locationResult.Course),
                EngineStatus = true,
                DateTimeSaveLocalDb = DateTime.UtcNow,
                SendServerStatus = 0,
            };
        }
        /// <summary>
        /// Gets the Modem IMEI
        /// </summary>
        public void GetModemImei()
        {
            if (String.IsNullOrEmpty(IMEI))
            {
                TelephonyManager phone = GetSystemService(Context.TelephonyService) as TelephonyManager;
                string iMEI = string.Empty;
                iMEI=DeviceHelper.GetDeviceId( phone);
                if (string.IsNullOrEmpty(iMEI))
                {
                    // Without a device id, a substitute is made from the user name, cut to 8
                    // characters, followed by the minute-precision local time. Example:
                    // "operator01" at 14:05 on a day gives "operator" plus a 12-digit stamp.
                    if (UserName.Length > 7)
                    {
                        string username = UserName.Substring(0, 8);
                        string aunx = DateTime.Now.ToString("yyyyMMddHHmm");
                        iMEI = username + aunx;
                        IMEI = iMEI;
                    }
                    else
                    {
                        string aunx = DateTime.Now.ToString("yyyyMMddHHmm");
                        iMEI = UserName + aunx;
                        IMEI = iMEI;
                    }
                }
                // The result is stored even when empty, so the next start tries again.
                IMEI = iMEI;
            }
        }

        /// <summary>
        /// Gets the event codes by modem id
        /// </summary>
        public void GetEventCodesByModemId()
        {
            List<ModemModelEventMapping> eventTypeCodes;
            
            // When the server call fails the built-in table below is used, so frames can still get
            // aliases offline.
            try
            {
                eventTypeCodes = PrisarixServiceClient.GetEventTypeModemModelId(MODEM_MODEL_LOCATION_ID, UserToken, LocationParameter.ApplicationId).ToList();
            }
            catch (Exception)
            {
                eventTypeCodes = new List<ModemModelEventMapping>()
                {
                    new ModemModelEventMapping(){Alias="03",EventMappingId=116,EventTypeId=3,EventTypeName="Periódico - Vehículo en Movimiento",ModemModelId=12},
                    new ModemModelEventMapping(){Alias="08",EventMappingId=166,EventTypeId=8,EventTypeName="Botón de Emergencia",ModemModelId=12},
                    new ModemModelEventMapping(){Alias="19",EventMappingId=180,EventTypeId=19,EventTypeName="Batería baja",ModemModelId=12},
                    new ModemModelEventMapping(){Alias="04",EventMappingId=405,EventTypeId=59,EventTypeName="Interrupción abrupta de rastreo",ModemModelId=12},
                    new ModemModelEventMapping(){Alias="05",EventMappingId=406,EventTypeId=60,EventTypeName="Cierre de Sesión Durante Rastreo",ModemModelId=12},
                    new ModemModelEventMapping(){Alias="69",EventMappingId=178,EventTypeId=69,EventTypeName="Inicio de Rastreo Movil",ModemModelId=12},
                    new ModemModelEventMapping(){Alias="70",EventMappingId=179,EventTypeId=70,EventTypeName="Fin de Rastreo Movil",ModemModelId=12},

                };

            }
            LocalDBHelper.SaveModemModelEventMapping(eventTypeCodes);
        }
        /// <summary>
        /// Get an <param name="eventCodeId"> represent a event code </param> by id 
        /// </summary>
        public ModemModelEventMapping GetEventCodeById(int eventCodeId)
        {
            var eventCode = new ModemModelEventMapping();
            // Id 0 returns a blank mapping whose Alias is unset, without a database lookup.
            if (eventCodeId != 0)
            {
                eventCode = LocalDBHelper.GetEventCodeById(eventCodeId);
                if (eventCode != null)
                {
                    // A stored row with type 0 is replaced by the periodic mapping, id 3. A
                    // missing row returns null, and callers reading Alias then fail.
                    if (eventCode.EventTypeId == 0)
                    {
                        eventCode = LocalDBHelper.GetEventCodeById(3);
                    }
                }
            }
            return eventCode;
        }
        /// <summary>
        /// gets the battery status change
        /// </summary>
        private void Battery_BatteryInfoChanged(object sender, BatteryInfoChangedEventArgs e)
        {
            Ifilter = new IntentFilter("android.intent.action.BATTERY_CHANGED");
            BatteryStatus = RegisterReceiver(null, Ifilter);
            var level = BatteryStatus.GetIntExtra("level", -1);
            var scale = BatteryStatus.GetIntExtra("scale", -1);
            float batteryPct = level / (float)scale * 100;
            // Every battery change while at or below the threshold records another low-battery
            // frame, so a slowly draining phone sends several of these events.
            if (batteryPct <= BATTERY_LOW_UMBRAL_MINIMUN)
            {
                _ = GetLocationAsync(LOW_BATTERY_EVENT_TYPE_ID);
                return;
            }
            // The flag is cleared here only when the level rises back above the threshold; it is
            // set again only by the startup check.
            if (batteryPct > BATTERY_LOW_UMBRAL_MINIMUN)
            {
                IsLowBattery = false;
            }
        }
        private void DeleteLocationFrameSended()
        {
            // On each start, all stored frames are deleted before new ones are collected.
            LocalDBHelper.DeleteLocationsFrames();
        }

        private void EvadeBatteryOptimization(Intent intent)
        {
            // Battery-optimization settings exist only on API 23 (M) and later.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
            {
                var packageName = PackageName;
                var pm = (PowerManager)GetSystemService(PowerService);
                if (pm.IsIgnoringBatteryOptimizations(packageName))
                {
                    intent.SetAction(Android.Provider.Settings.ActionIgnoreBatteryOptimizationSettings);
                }
                else
                {
                    intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                    intent.SetData(Android.Net.Uri.Parse("package:" + packageName));
                }
            }
        }

        /// <summary>
        /// Create a notification for aplication
        /// </summary>
        /// <param name="message">represent message to the notification for system pop up</param>
        /// <param name="iconId">represent icon to show </param>
        /// <param name="channelId">channel Id for notification</param>
        /// <param name="notify">Represents notification status</param>
        public Notification NotificationApplication(string message, int iconId,int channelId, bool notify = true)
        {
            // The channel is created before every notification; it uses the tag as both name and
            // description.
            LayoutHelper.CreateNotificationChannel(this, TAG, TAG, channelId.ToString(), NotificationImportance.Default);
            return LayoutHelper.ShowNotification(this, GetString(Resource.String.notification_title), message, iconId,channelId, notify);
        }
    }


    /// <summary>
    /// Hands the running service instance to clients that bind in the same process.
    /// </summary>
    public class LocationServiceBinder : Binder {
        #region Propiedades y Variables Locales
        /// <summary>
        /// Gets or sets the active and connected <see cref="LocationService"/>.
        /// </summary>
        public LocationService Service { get; set; }

        /// <summary>
        /// Gets or sets if the <see cref="LocationService"/> is bound to this instance.
        /// </summary>
        public bool IsBound { get; set; }
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the  <see cref="LocationServiceBinder"/> class.
        /// </summary>
        /// <param name="service">Represents the <see cref="LocationService"/> for the binder.</param>
        public LocationServiceBinder(LocationService service) {
            this.Service = service;
        }
        #endregion
    }

    /// <summary>
    /// Starts the service through the binder once connected; members other than IsServiceActived
    /// assume that a connection has been made.
    /// </summary>
    public class LocationServiceConnection : Java.Lang.Object, IServiceConnection {

        #region Propiedades y Variables Locales
        /// <summary>
        /// Indicates whether this instance is connected.
        /// </summary>
        public bool IsConnected { get; set; }
        /// <summary>
        /// The <see cref="LocationServiceBinder"/> that provides access to this instance.
        /// </summary>
        public LocationServiceBinder Binder { get; set; } 
        /// <summary>
        /// Gets the source acitivity.
        /// </summary>
        public Activity SourceActivity { get; set; }
        /// <summary>
        /// Gets or sets the parameters of the <see cref="LocationParameter"/>.
        /// </summary>
        public LocationParameter LocationParameters { get; private set; }
        /// <summary>
        /// Gets the status of the <see cref="IsRuningService"/>.
        /// </summary>
        private bool IsRuningService
        {
            get
            {
                return Binder.Service.IsRuningService;
            }
        }
        #endregion
        #region Pubblic Methods
        /// <summary>
        /// Jobs the service connection.
        /// </summary>
        /// <param name="sourceActivity">Source activity.</param>
        /// <param name="parameters">Parameters.</param>
        public LocationServiceConnection(Activity sourceActivity, LocationParameter parameters)
        {
            SourceActivity = sourceActivity;
            LocationParameters = parameters;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Triggered when a connection is established to the designated service. Activates the <see cref="Binder"/> object and the service methods.
        /// </summary>
        /// <param name="name">The name of the connected service component.</param>
        /// <param name="service">The <see cref="IBinder"/> that provides access to the service instance.</param>
        public void OnServiceConnected(ComponentName name, IBinder service) {
            Binder = service as LocationServiceBinder;
            IsConnected = this.Binder != null;
            if (IsConnected)
            {
                Binder.IsBound = true;
                // Binding alone does not start location tracking; this call starts the service in
                // the foreground and begins collection.
                Binder.Service.GetActivityParentAndStartService(SourceActivity, LocationParameters);
            }

        }
        /// <summary>
        /// Triggered when the designaded service disconnects.
        /// </summary>
        /// <param name="name">the name of the disconnected service component</param>
        public void OnServiceDisconnected(ComponentName name)
        {
            IsConnected = false;
            // Keeps the last binder, so calls made after a disconnect still reach the old service
            // instance.
            Binder.IsBound = false;
        }
        /// <summary>
        /// Raised when the stop service menu option is selected.
        /// </summary>
        public void FinishedLocation()
        {
            Binder.IsBound = false;
            Binder.Service.StopLocationService();
        }
        /// <summary>
        /// returns a event code by its id
        /// </summary>
        /// <param name="eventCodeId"></param>
        /// <returns></returns>
        public ModemModelEventMapping GetEventCodeById(int eventCodeId)
        {
            return Binder.Service.GetEventCodeById(eventCodeId);
        }
        /// <summary>
        /// Sends the emergency alert when the user presses the button
        /// </summary>
        public void SendLocationFrameEmergency()
        {
            // Not awaited, so the caller cannot tell when the emergency frame has been stored.
            Binder.Service.SendLocationFrameEmergency();
        }
        /// <summary>
        /// Returns the status of the service
        /// </summary>
        /// <returns></returns>
        public bool IsServiceActived() {
            bool isAcitved = false;
            if (this.IsConnected)
            {
                // Reported as active only while connected and the service flag is still set.
                isAcitved = this.IsRuningService;
            }
            return isAcitved;
        }
        #endregion

        public async Task TryNotifyEvent(int eventId) {
            await Binder.Service.SendEventType(eventId);
        }
    }
}
