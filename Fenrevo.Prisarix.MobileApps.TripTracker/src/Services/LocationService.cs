/*
 * Runs an Android foreground service that keeps capturing the device location, tags each fix with
 * an event code and saves it as a LocationFrame in a local database. OnStartCommand acts on the
 * intent action: start and restart register the notification and run InitializeComponents, which
 * prepares paths and the database, loads event mappings and vehicle settings through
 * PrisarixServiceClient, registers the device, records a start frame, checks the battery and
 * starts the polling loop. Every event goes through GetLocationAsync, which tries a fresh fix,
 * then the device's last known fix, then the last fresh frame, then default map coordinates.
 * Session values such as odometer, token and reference coordinates are read and written through
 * SharedPreferencesHelper on each access rather than kept in fields. Battery state changes raise
 * power-connection, power-disconnection and low-battery frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using AndroidX.LocalBroadcastManager.Content;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Fenrevo.Prisarix.MobileApps.TripTracker.Services;
using Fenrevo.Prisarix.MobileApps.Services.App_Helper;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Utils;
using Location = Xamarin.Essentials.Location;
using Fenrevo.Prisarix.MobileApps.Services;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using System.Collections.Generic;
using Fenrevo.Prisarix.MobileApps.AppFacade;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Services
{
    /// <summary>
    /// Not exported, so other apps cannot start it; the location foreground type declared here
    /// matches the type passed to StartForeground in RegisterForegroundService.
    /// </summary>
    [Service(Exported = false, Name = "prisarix_triptracker.servicelocation", ForegroundServiceType = ForegroundService.Location)]
    public class LocationService : Service
    {
        #region Constants

        //Database
        private const string DATA_BASE_NAME = "LocationServiceDb.db3";
        /// <summary>
        /// Converts kilometers to meters in GetOdometer, so Odometer is kept in whole meters, e.g.
        /// 1.2345 km becomes 1234.5 and rounds to 1234.
        /// </summary>
        private const int KILOMETER_IN_METERS = 1000;

        #endregion

        #region Attributes

        private readonly string TAG = typeof(LocationService).Name;
        /// <summary>
        /// Filled only by GetDefaultCoordinates and read only by the last fallback in
        /// GetLocationAsync; both stay 0 when no MapViewCenterPoint setting exists.
        /// </summary>
        private double DefaultLatitude { get; set; }
        private double DefaultLongitude { get; set; }

        /// <summary>
        /// Each get and set goes straight to SharedPreferencesHelper under the "SessionData" store
        /// with a ServicesKeys key; nothing is cached in the instance.
        /// </summary>
        private string LocationDataBasePath
        {
            get
            {
                var dataBasePath = SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData");
                return dataBasePath;
            }
            set
            {
                SharedPreferencesHelper.Add(ServicesKeys.LocationDataBasePath, value, "SessionData");
            }
        }

        private LocationHelper _LocationHelper;
        /// <summary>
        /// Created on first access and then reused for every current and last-known location
        /// request.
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

        public string IMEI
        {
            get
            {
                var iMEI = SharedPreferencesHelper.Get(SessionKeys.IMEI, "SessionData");
                return iMEI;
            }
        }

        /// <summary>
        /// Running total in meters; GetVehicleSettings seeds it from the server and GetOdometer
        /// adds each segment to it.
        /// </summary>
        public int Odometer
        {
            get
            {
                var odometer = SharedPreferencesHelper.GetInt(SessionKeys.Odometer, "SessionData");
                return odometer;
            }
            set
            {
                SharedPreferencesHelper.AddInt(SessionKeys.Odometer, value, "SessionData");
            }
        }

        /// <summary>
        /// Reference point for the next odometer segment, together with InitialLongitude.
        /// GetOdometer moves it to each new fix, and the start and finish monitoring frames
        /// overwrite it. A value of 0 means no reference, so no distance is added.
        /// </summary>
        public double InitialLatitude
        {
            get
            {
                var initialLatitude = SharedPreferencesHelper.GetDouble(SessionKeys.InitialLatitude, "SessionData");
                return initialLatitude;
            }
            set
            {
                SharedPreferencesHelper.AddDouble(SessionKeys.InitialLatitude, value, "SessionData");
            }
        }

        public double InitialLongitude
        {
            get
            {
                var initialLongitude = SharedPreferencesHelper.GetDouble(SessionKeys.InitialLongitude, "SessionData");
                return initialLongitude;
            }
            set
            {
                SharedPreferencesHelper.AddDouble(SessionKeys.InitialLongitude, value, "SessionData");
            }
        }

        /// <summary>
        /// Read by AppSettingsRepository when it is first created and by the PrisarixMobileContext
        /// opened in GetDefaultCoordinates.
        /// </summary>
        private string DatabasePath
        {
            get
            {
                var databasePath = SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
                return databasePath;
            }
        }

        public string UserToken
        {
            get
            {
                var userToken = SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
                return userToken;
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.UserToken, value, "SessionData");
            }
        }

        public string UserName
        {
            get
            {
                var userName = SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
                return userName;
            }
        }

        /// <summary>
        /// Deserialized in OnCreate from the LocationParameters JSON; supplies VehicleId,
        /// ApplicationId and UserName to the server calls and frames, so it must be set before
        /// InitializeComponents runs.
        /// </summary>
        public LocationParameter LocationParameter { get; set; }

        private PrisarixServiceClient _PrisarixServiceClient;
        /// <summary>
        /// Created on first access; every server call in the class (settings, registration, event
        /// mappings) goes through this single instance.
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

        private string BasePath
        {
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.BasePath, value, "SessionData");
            }
        }

        [ThreadStatic]
        private LocalDBHelper _LocalDBHelper;
        /// <summary>
        /// Created on first use with SourceActivity passed in; InitializeComponents calls
        /// InitializeDataBase on it before any frame or mapping is read or saved.
        /// </summary>
        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    _LocalDBHelper = new LocalDBHelper(SourceActivity);
                }
                return _LocalDBHelper;
            }
        }

        [ThreadStatic]
        private AppSettingsRepository _AppSettingsRepository;
        /// <summary>
        /// Created on first use with the DatabasePath read at that moment, and that instance is
        /// kept afterwards.
        /// </summary>
        public AppSettingsRepository AppSettingsRepository
        {
            get
            {
                if (_AppSettingsRepository == null)
                {
                    _AppSettingsRepository = new AppSettingsRepository(DatabasePath);
                }
                return _AppSettingsRepository;
            }
        }

        public Activity SourceActivity { get; set; }

        private Intent IntentService { get; set; }

        private bool IsDeviceRegister { get; set; }

        /// <summary>
        /// Last battery state seen; seeded in InitializeComponents and updated at the end of each
        /// battery callback, so power transitions are judged against it.
        /// </summary>
        private Xamarin.Essentials.BatteryState PreviousStatus;

        /// <summary>
        /// Seconds between loop passes. StartLocation reads it once when a loop begins, so a new
        /// value takes effect only with the next loop.
        /// </summary>
        public int IntervalUpdates { get; set; }

        /// <summary>
        /// Checked by the polling loop before each pass; clearing it ends the loop after its
        /// current delay.
        /// </summary>
        public Boolean IsRuningService { get; set; }

        /// <summary>
        /// Counts the tracking loops started; only the latest one goes on, so a restart ends the
        /// loop before it.
        /// </summary>
        private int LocationLoopNumber;

        /// <summary>
        /// Set when GetBatteryStatus finds 20% or less, and cleared by the battery callback once
        /// the level is above 20%.
        /// </summary>
        public Boolean IsLowBattery { get; private set; }

        public IntentFilter Ifilter { get; private set; }
        public Intent BatteryStatus { get; private set; }

        string LocationParameters
        {
            get
            {
                var locationParameters = SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData");
                return locationParameters;
            }
        }

        /// <summary>
        /// Last fresh fix saved by GetLocationAsync. Its third fallback reuses this same object, so
        /// the next use changes its id, event code and times in place.
        /// </summary>
        private LocationFrame LastKnownLocation { get; set; }

        #endregion

        #region Methods Services

        /// <summary>
        /// Runs before the first OnStartCommand, so LocationParameter is ready when
        /// InitializeComponents reads VehicleId and ApplicationId.
        /// </summary>
        public override void OnCreate()
        {
            EvadeBatteryOptimization(IntentService);
            LocationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);
            base.OnCreate();
        }

        /// <summary>
        /// Returning null means clients cannot bind; the service is controlled only through start
        /// intents and their actions.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnRebind(Intent intent)
        {
            base.OnRebind(intent);
        }

        /// <summary>
        /// Removes the running notification, stops the loop via IsRuningService and detaches the
        /// battery handler so no more power frames are raised.
        /// </summary>
        public override void OnDestroy()
        {
            var notMagr = (NotificationManager)GetSystemService(Context.NotificationService);
            notMagr.Cancel(SessionKeys.LOCATION_SERVICE_RUNNING_NOTIFICATION_ID);
            IsRuningService = false;
            Xamarin.Essentials.Battery.BatteryInfoChanged -= Battery_BatteryInfoChanged;
            base.OnDestroy();
        }

        /// <summary>
        /// Start and restart both check IsRuningService, so a repeated start request does not run
        /// InitializeComponents a second time.
        /// </summary>
        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // A null intent or null action, as delivered when this sticky service is recreated,
            // is handled as a start request.
            if (intent?.Action == null || intent.Action.Equals(SessionKeys.LOCATION_ACTION_START_SERVICE))
            {
                if (!IsRuningService)
                {
                    IsRuningService = true;
                    RegisterForegroundService();
                    InitializeComponents();
                }
            }
            else if (intent.Action.Equals(SessionKeys.LOCATION_ACTION_STOP_SERVICE))
            {
                //Enviar Frame Finish Monitoring
                SendLocationFrameFinishMonitoring();

                // Clearing the flag ends the polling loop at its next check; StopForeground(true)
                // also removes the notification before StopSelf.
                IsRuningService = false;
                StopForeground(true);
                StopSelf();
            }
            else if (intent.Action.Equals(SessionKeys.LOCATION_ACTION_RESTART_TIMER))
            {
                if (!IsRuningService)
                {
                    IsRuningService = true;
                    RegisterForegroundService();
                    InitializeComponents();
                }
                else
                {
                    // Restart path: a new loop is started at once, and the old loop ends on its
                    // next check, as it is no longer the latest.
                    IsRuningService = false;
                    // InitializeComponents reruns every setup step, including deleting stored
                    // frames and registering the device again.
                    StopForeground(true);
                    StopSelf();
                    IsRuningService = true;
                    RegisterForegroundService();
                    InitializeComponents();
                }
            }
            // Sticky for every action, so the system may recreate the service after killing it and
            // call OnStartCommand again.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// The order matters: the database must exist before frames are deleted and mappings saved;
        /// mappings must be saved before any frame, since GetLocationAsync reads its alias from the
        /// local table; GetVehicleSettings must set IntervalUpdates before StartLocation reads it.
        /// </summary>
        public void InitializeComponents()
        {
            GetDefaultCoordinates();
            PreviousStatus = Xamarin.Essentials.Battery.State;
            IsRuningService = true;
            //Initilize services
            InitilizePaths();
            LocalDBHelper.InitializeDataBase();
            //Eliminar datos enviados
            DeleteLocationFrameSended();
            //Obtener eventos
            GetEventCodesByModemId();
            //Obtener configuración del servicio
            GetVehicleSettings();
            //Registrar DeviceModem
            var resultRegister = RegisterMobileDeviceInfo();
            //Envía Frame Start Monitoring
            SendLocationFrameStartMonitoring();
            //Obtener nivel de carga
            GetBatteryStatus();
            //Iniciar proceso de localización
            StartLocation();

            // RegisterMobileDeviceInfo returns an empty or whitespace string on success, so any
            // other text starts the 30-second retry loop.
            if (!String.IsNullOrWhiteSpace(resultRegister))
            {
                IsDeviceRegister = false;
                TryRegisterMobileDevide();
            }

            // Subscribed on each InitializeComponents call. An earlier subscription is removed
            // first, and OnDestroy removes it as well.
            Xamarin.Essentials.Battery.BatteryInfoChanged -= Battery_BatteryInfoChanged;
            Xamarin.Essentials.Battery.BatteryInfoChanged += Battery_BatteryInfoChanged;
        }

        //Obtained default coordinates from settings
        public void GetDefaultCoordinates()
        {
            // Expects a value like "POINT (10.5 20.25)": removing "POINT" and the parentheses
            // leaves " 10.5 20.25", which splits into "", "10.5" and "20.25", so index 1 is
            // longitude and index 2 latitude. A space is needed after POINT for index 2 to exist.
            var mapViewCenterPoint = string.Empty;
            // The context is opened only for this lookup and disposed when the block ends.
            using (var repo = new PrisarixMobileContext(DatabasePath))
            {
                // If no MapViewCenterPoint row exists, the value is null and the defaults stay 0.
                mapViewCenterPoint = AppSettingsRepository.Search(x => x.SettingName.Equals("MapViewCenterPoint"), repo).FirstOrDefault()?.SettingValue;
                if (!string.IsNullOrEmpty(mapViewCenterPoint))
                {
                    mapViewCenterPoint = mapViewCenterPoint.Replace("POINT", "").Replace("(", "").Replace(")", "");
                    var location = mapViewCenterPoint.Split(new[] { " " }, StringSplitOptions.None);

                    DefaultLatitude = Convert.ToDouble(location[2], CultureInfo.InvariantCulture);
                    DefaultLongitude = Convert.ToDouble(location[1], CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// RegisterReceiver with a null receiver returns the current sticky battery intent without
        /// registering a receiver. With level 15 and scale 100 the result is 15%, which counts as
        /// low; when both extras are missing, -1 / -1 * 100 gives 100%.
        /// </summary>
        public void GetBatteryStatus()
        {
            //Obtener BatteryStatus
            Ifilter = new IntentFilter(Intent.ActionBatteryChanged);
            BatteryStatus = RegisterReceiver(null, Ifilter);

            var level = BatteryStatus.GetIntExtra("level", -1);
            var scale = BatteryStatus.GetIntExtra("scale", -1);
            var porcentaje = level / (float)scale * 100;

            if (porcentaje <= 20)
            {
                IsLowBattery = true;
                // Records a low-battery frame immediately at startup; the battery callback handles
                // later drops.
                GetLocationAsync((int)LocationEventType.LowBatteryEventTypeId);
            }
        }

        /// <summary>
        /// Each call bumps LocationLoopNumber and captures it, so any older loop exits on its next
        /// check. IntervalUpdates of 60 gives a 60000 ms delay; if GetVehicleSettings left it at 0,
        /// passes run without a pause.
        /// </summary>
        public void StartLocation()
        {
            var loopNumber = ++LocationLoopNumber;
            Task.Run(async () =>
            {
                var intervalUpdate = Convert.ToInt32(TimeSpan.FromSeconds(IntervalUpdates).TotalMilliseconds);
                var i = 0;

                while (IsRuningService && loopNumber == LocationLoopNumber)
                {
                    i++;
                    // Checked on every pass: when GPS is off, the UI gets a false status and a
                    // GPS-disabled frame is recorded, and the periodic frame below is still
                    // recorded through the fallbacks.
                    var isPovider = ((LocationManager)Application.Context.GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider);
                    if (!isPovider)
                    {
                        SendBroadcastInfo(false);
                        SendLocationFrameGPSDisabled();
                    }
                    Log.Info("ServiceLocationTT", "While-Ciclico: {0}", i);
                    await GetLocationAsync((int)LocationEventType.PeriodicMonitoringEventTypeId);

                    await Task.Delay(intervalUpdate);
                }
            });
        }

        /// <summary>
        /// Local broadcast with action "LocationService" and a bool "GpsStatus" extra, delivered
        /// only to receivers inside this app.
        /// </summary>
        void SendBroadcastInfo(bool gpsStatus)
        {
            var broadcastManager = LocalBroadcastManager.GetInstance(this);
            var intentLocationService = new Intent("LocationService");
            intentLocationService.PutExtra("GpsStatus", gpsStatus);
            broadcastManager.SendBroadcast(intentLocationService);
        }

        /// <summary>
        /// Also calls OnDestroy directly, which cancels the notification and detaches the battery
        /// handler.
        /// </summary>
        public void StopLocationService()
        {
            IsRuningService = false;
            //Finalizar Monitoreo
            SendLocationFrameFinishMonitoring();
            StopForeground(true);
            StopService(IntentService);
            StopSelf();
            OnDestroy();
        }

        #endregion

        #region Monitoring servicies

        /// <summary>
        /// The coordinates of the start frame become the odometer reference, so distance is
        /// measured from where monitoring began.
        /// </summary>
        public async Task SendLocationFrameStartMonitoring()
        {
            var locationFrameStartMonitoring = new LocationFrame();
            locationFrameStartMonitoring = await GetLocationAsync((int)LocationEventType.MonitoringStartedEventTypeId);
            if (locationFrameStartMonitoring != null)
            {
                InitialLatitude = locationFrameStartMonitoring.Latitude;
                InitialLongitude = locationFrameStartMonitoring.Longitude;
            }
        }

        /// <summary>
        /// The finish frame also resets the odometer reference to its coordinates.
        /// </summary>
        public async Task SendLocationFrameFinishMonitoring()
        {
            var locationFrameFinishMonitoring = await GetLocationAsync((int)LocationEventType.MonitoringFinishedEventTypeId);
            if (locationFrameFinishMonitoring != null)
            {
                InitialLatitude = locationFrameFinishMonitoring.Latitude;
                InitialLongitude = locationFrameFinishMonitoring.Longitude;
            }
        }

        public async Task SendLocationFrameEmergency()
        {
            await SendEventType((int)LocationEventType.EmergencyButtonEventTypeId);
        }

        public async Task SendLocationFramePowerDisconnect()
        {
            await SendEventType((int)LocationEventType.PowerDisconnect);
        }

        public async Task SendLocationFramePowerConnection()
        {
            await SendEventType((int)LocationEventType.PowerConnection);
        }

        public async Task SendLocationFrameGPSDisabled()
        {
            // The GPS switch-off is a system event id (118); it is looked up in the same event
            // mapping table.
            await SendEventType((int)LocationEventType.GPSDisabled);
        }

        /// <summary>
        /// All event senders go through GetLocationAsync, so each one captures and saves a full
        /// frame; the frame returned is discarded.
        /// </summary>
        public async Task SendEventType(int eventType)
        {
            await GetLocationAsync(eventType);
        }


        #endregion

        #region Helper methods

        /// <summary>
        /// The database path points into the app's files directory; a Resources folder in the cache
        /// directory is created if missing and saved as BasePath.
        /// </summary>
        private void InitilizePaths()
        {
            LocationDataBasePath = Path.Combine(FilesDir.Path, DATA_BASE_NAME);
            var basePath = Path.Combine(CacheDir.Path, "Resources");
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            BasePath = basePath;
        }

        /// <summary>
        /// The server is called only when VehicleId, UserToken and ApplicationId are all set;
        /// otherwise IntervalUpdates and Odometer keep their current values. A null result falls
        /// back to 60 seconds and a zero odometer.
        /// </summary>
        private void GetVehicleSettings()
        {
            if (LocationParameter.VehicleId != 0 && !String.IsNullOrWhiteSpace(UserToken) && LocationParameter.ApplicationId != 0)
            {
                var result = PrisarixServiceClient.GetVehicleSettings(LocationParameter.VehicleId, UserToken, LocationParameter.ApplicationId);
                if (result != null)
                {
                    IntervalUpdates = result.SecondsTimespan;
                    Odometer = result.CurrentOdometer;
                }
                else
                {
                    IntervalUpdates = 60;
                    Odometer = 0;
                }
            }
        }

        /// <summary>
        /// The server's string is returned as is; callers treat an empty or whitespace string as a
        /// successful registration.
        /// </summary>
        private string RegisterMobileDeviceInfo()
        {
            string result = string.Empty;
            result = PrisarixServiceClient.RegisterMobileDeviceInfo(IMEI, LocationParameter.VehicleId, LocationParameter.UserName, UserToken, LocationParameter.ApplicationId);
            return result;
        }

        /// <summary>
        /// Retries every 30 seconds (30000 ms) on a background task until a registration returns an
        /// empty result, which sets IsDeviceRegister and ends the loop after one more delay.
        /// </summary>
        private void TryRegisterMobileDevide()
        {
            string result = string.Empty;
            var tryInterval = Convert.ToInt32(TimeSpan.FromSeconds(30).TotalMilliseconds);
            Task.Run(async () =>
            {
                while (!IsDeviceRegister)
                {
                    result = RegisterMobileDeviceInfo();
                    if (String.IsNullOrWhiteSpace(result))
                    {
                        IsDeviceRegister = true;
                    }
                    await Task.Delay(tryInterval);
                }
            });
        }

        /// <summary>
        /// Recoger frame de ubicación
        /// </summary>
        /// <param name="eventTypeId"></param>
        /// <returns></returns>
        public async Task<LocationFrame> GetLocationAsync(int eventTypeId)
        {
            // Fallback order: fresh fix, then the device's last known fix, then LastKnownLocation,
            // then a frame at the default coordinates. Each branch stamps the event alias and
            // saves the frame locally.
            LocationFrame locationFrameCurrent = null;
            locationFrameCurrent = await GetCurrentLocationAsync();
            // A coordinate exactly 0 is treated as no fix, so a frame at latitude or longitude 0
            // moves on to the next fallback.
            if (locationFrameCurrent != null && locationFrameCurrent.Longitude != 0 && locationFrameCurrent.Latitude != 0)
            {
                //Guardar frame de ubicación en base de datos local
                locationFrameCurrent.EventTypeCode = GetEventCodeById(eventTypeId).Alias;

                LocalDBHelper.SaveLocationFrameLocalDb(locationFrameCurrent);
                // Only fresh fixes update LastKnownLocation; last-known device fixes and default
                // frames do not.
                LastKnownLocation = locationFrameCurrent;
            }
            else
            {
                // Building this frame also runs GetOdometer, so the odometer advances from the
                // device's last known fix too.
                locationFrameCurrent = await GetLastKnownLocationDeviceAsync();
                if (locationFrameCurrent != null && locationFrameCurrent.Longitude != 0 && locationFrameCurrent.Latitude != 0)
                {
                    locationFrameCurrent.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                    //Guardar frame de ubicación en base de datos local
                    LocalDBHelper.SaveLocationFrameLocalDb(locationFrameCurrent);
                }
                else if (LastKnownLocation != null && LastKnownLocation.Longitude != 0 && LastKnownLocation.Latitude != 0)
                {
                    // Ids use local time to the second, so two frames saved in the same second
                    // share an id.
                    LastKnownLocation.LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss");
                    LastKnownLocation.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                    LastKnownLocation.DateTimeUTC = DateTime.UtcNow;
                    LastKnownLocation.DateTimeSaveLocalDb = DateTime.UtcNow;
                    //Guardar frame de ubicación en base de datos local
                    LocalDBHelper.SaveLocationFrameLocalDb(LastKnownLocation);
                }
                else
                {
                    // Built when no usable fix exists; it carries DefaultLatitude and
                    // DefaultLongitude (0 when no setting), zero odometer and speed, and an
                    // address text marking the GPS sensor as off.
                    locationFrameCurrent = new LocationFrame
                    {
                        LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss"),
                        VehicleId = LocationParameter.VehicleId,
                        ModemImei = IMEI,
                        DateTimeUTC = DateTime.UtcNow,
                        GpsStatus = true,
                        Latitude = DefaultLatitude,
                        Longitude = DefaultLongitude,
                        Address = "Sensor GPS apagado.",
                        Altitude = 0,
                        Speed = 0,
                        Odometer = 0,
                        Heading = 0,
                        EngineStatus = false,
                        DateTimeSaveLocalDb = DateTime.UtcNow,
                        SendServerStatus = LocationFrameStatus.FRAME_NOT_SENT,
                        EventTypeCode = GetEventCodeById(eventTypeId).Alias
                    };

                    //Guardar frame de ubicación en base de datos local
                    LocalDBHelper.SaveLocationFrameLocalDb(locationFrameCurrent);
                }
            }
            // Returns the saved frame, except in the LastKnownLocation branch, where the value
            // from GetLastKnownLocationDeviceAsync (null or a zero-coordinate frame) is returned.
            return locationFrameCurrent;
        }

        /// <summary>
        /// Adds the distance from the reference point to the stored odometer and moves the
        /// reference. Example: Odometer 5000 and 0.75 km away gives 750 m, so 5750 is stored and
        /// returned. With any zero coordinate or no reference, the stored value is returned
        /// unchanged and the reference is not set.
        /// </summary>
        public int GetOdometer(double latitude, double longitude)
        {
            int odometer = 0;
            if (latitude != 0 && latitude != 0 && InitialLatitude != 0 && InitialLongitude != 0)
            {
                Location evaluateLocation = new Location(InitialLatitude, InitialLongitude);
                Location locationToEvaluate = new Location(latitude, longitude);
                var initialOdometer = Odometer;
                // After multiplying by KILOMETER_IN_METERS the value is in meters; Math.Round
                // rounds to the nearest whole meter, ties to even.
                var distanceBetweenTwoLocationsInKilometer = Math.Round(LocationHelper.DistanceBetweenTwoLocationsInKilometer(evaluateLocation, locationToEvaluate) * KILOMETER_IN_METERS);
                odometer = initialOdometer + Convert.ToInt32(distanceBetweenTwoLocationsInKilometer);
                Odometer = odometer;
                InitialLatitude = latitude;
                InitialLongitude = longitude;
            }
            else
            {
                odometer = Odometer;
            }
            return odometer;
        }

        /// <summary>
        /// Obtiene la ubicación actual del dispositivo
        /// </summary>
        /// <returns></returns>
        public async Task<LocationFrame> GetCurrentLocationAsync()
        {
            // Null when the helper returns no location; GetLocationAsync then tries the device's
            // last known fix.
            LocationFrame currentLocation = null;
            var currentLocationResult = await LocationHelper.GetCurrentLocationAsync();
            if (currentLocationResult != null)
            {
                currentLocation = BuildLocationFrame(currentLocationResult);
            }
            return currentLocation;
        }

        public async Task<LocationFrame> GetLastKnownLocationDeviceAsync()
        {
            LocationFrame lastKnownLocation = null;
            var lastKnownLocationResult = await LocationHelper.GetLastKnownLocation();
            if (lastKnownLocationResult != null)
            {
                lastKnownLocation = BuildLocationFrame(lastKnownLocationResult);
            }
            return lastKnownLocation;
        }

        /// <summary>
        /// Speed arrives in m/s and is multiplied by 3.6, so 10 m/s becomes 36 km/h; a missing
        /// altitude, speed or course converts to 0. GetOdometer is called here, so building a frame
        /// updates the stored odometer and reference point.
        /// </summary>
        public LocationFrame BuildLocationFrame(Location locationResult)
        {

            LocationFrame locationFrame = new LocationFrame();
            var actualTime = DateTime.Now;
            locationFrame.LocationFrameId = actualTime.ToString("yyyyMMddHHmmss");
            locationFrame.VehicleId = LocationParameter.VehicleId;
            locationFrame.ModemImei = IMEI;
            locationFrame.DateTimeUTC = DateTime.UtcNow;
            locationFrame.GpsStatus = true;
            locationFrame.Latitude = locationResult.Latitude;
            locationFrame.Longitude = locationResult.Longitude;
            locationFrame.Address = "";
            locationFrame.Altitude = Convert.ToInt32(locationResult.Altitude);
            locationFrame.Speed = Convert.ToInt32(locationResult.Speed * 3.6);//transformar en km/h
            locationFrame.Odometer = GetOdometer(locationResult.Latitude, locationResult.Longitude);
            locationFrame.Heading = Convert.ToInt32(locationResult.Course);
            locationFrame.EngineStatus = true;
            locationFrame.DateTimeSaveLocalDb = DateTime.UtcNow;
            locationFrame.SendServerStatus = LocationFrameStatus.FRAME_NOT_SENT;

            return locationFrame;
        }

        /// <summary>
        /// Any exception from the server call is replaced by the built-in mapping list; either list
        /// is saved locally, and GetEventCodeById reads aliases from that table.
        /// </summary>
        public void GetEventCodesByModemId()
        {
            List<ModemModelEventMapping> modemModelEventMappings;
            try
            {
                int modemModelId = 12;
                modemModelEventMappings = PrisarixServiceClient.GetEventTypeModemModelId(modemModelId, UserToken, LocationParameter.ApplicationId).ToList();
            }
            catch (Exception)
            {

                modemModelEventMappings = new List<ModemModelEventMapping>
                {
                    new ModemModelEventMapping { Alias= "03", EventMappingId=116, EventTypeId=3, EventTypeName="Periódico - Vehículo en Movimiento", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "08", EventMappingId=166, EventTypeId=8, EventTypeName="Botón de Emergencia", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "19", EventMappingId=180, EventTypeId=19, EventTypeName="Batería baja", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "04", EventMappingId=405, EventTypeId=59, EventTypeName="Interrupción abrupta de rastreo", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "05", EventMappingId=406, EventTypeId=60, EventTypeName="Cierre de Sesión Durante Rastreo", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "69", EventMappingId=178, EventTypeId=69, EventTypeName="Inicio de Rastreo Movil", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "70", EventMappingId=179, EventTypeId=70, EventTypeName="Fin de Rastreo Movil", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "06", EventMappingId=495, EventTypeId=18, EventTypeName="Desconexión de energía", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "07", EventMappingId=496, EventTypeId=43, EventTypeName="Conexión de energía", ModemModelId=12 },
                    new ModemModelEventMapping { Alias= "118", EventMappingId=497, EventTypeId=118, EventTypeName="Apagado de sensor GPS.", ModemModelId=12 },
                };
            }

            LocalDBHelper.SaveModemModelEventMapping(modemModelEventMappings);
        }

        public ModemModelEventMapping GetEventCodeById(int eventCodeId)
        {
            var eventMapping = new ModemModelEventMapping();
            // Event id 0 returns an empty mapping, whose Alias is the default for its type. Ids
            // that map to EventTypeId 0 are replaced by the periodic (3) mapping.
            if (eventCodeId != 0)
            {
                eventMapping = LocalDBHelper.GetEventCodeById(eventCodeId);
                if (eventMapping != null && eventMapping.EventTypeId == 0)
                {
                    eventMapping = LocalDBHelper.GetEventCodeById((int)LocationEventType.PeriodicMonitoringEventTypeId);
                }
            }
            return eventMapping;
        }

        #endregion

        #region Battery Receiver

        /// <summary>
        /// Charging after Discharging raises a power-connection frame, and Discharging after Full
        /// or Charging raises a power-disconnection frame; other transitions raise nothing. The
        /// level is then re-read, and a low-battery frame is recorded on every event while it stays
        /// at 20% or less.
        /// </summary>
        private void Battery_BatteryInfoChanged(object sender, Xamarin.Essentials.BatteryInfoChangedEventArgs e)
        {
            switch (Xamarin.Essentials.Battery.State)
            {
                case Xamarin.Essentials.BatteryState.Charging:
                    if (PreviousStatus == Xamarin.Essentials.BatteryState.Discharging)
                    {
                        SendLocationFramePowerConnection();
                    }
                    break;
                case Xamarin.Essentials.BatteryState.Discharging:
                    if (PreviousStatus == Xamarin.Essentials.BatteryState.Full || PreviousStatus == Xamarin.Essentials.BatteryState.Charging)
                    {
                        SendLocationFramePowerDisconnect();
                    }
                    break;
                default:
                    break;
            }

            PreviousStatus = Xamarin.Essentials.Battery.State;

            Ifilter = new IntentFilter(Intent.ActionBatteryChanged);
            BatteryStatus = RegisterReceiver(null, Ifilter);

            var level = BatteryStatus.GetIntExtra("level", -1);
            var scale = BatteryStatus.GetIntExtra("scale", -1);

            var porcentaje = level / (float)scale * 100;

            if (porcentaje <= 20)
            {
                GetLocationAsync((int)LocationEventType.LowBatteryEventTypeId);
            }
            else if (porcentaje > 20)
            {
                IsLowBattery = false;
            }
        }

        #endregion  

        #region Private Methods

        /// <summary>
        /// Removes stored frames through LocalDBHelper.DeleteLocationsFrames before any frame of
        /// the new session is saved.
        /// </summary>
        private void DeleteLocationFrameSended()
        {
            LocalDBHelper.DeleteLocationsFrames();
        }

        /// <summary>
        /// Evadir el problema de optimización de bateria.
        /// </summary>
        private void EvadeBatteryOptimization(Intent intent)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                var packageName = PackageName;
                var pm = (PowerManager)GetSystemService(PowerService);
            }
        }

        /// <summary>
        /// Registrar servicio como servicio activo.
        /// </summary>
        void RegisterForegroundService()
        {
            // The channel is created on every registration with Max importance; the notification
            // is ongoing and opens MainActivity when tapped.
            var channel = new NotificationChannel("ServiceChannel", "Demo del servicio", NotificationImportance.Max);
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);

            var notification = new Notification.Builder(this, "ServiceChannel")
                .SetContentTitle(Resources.GetString(Resource.String.app_name))
                .SetContentText(Resources.GetString(Resource.String.notification_message))
                .SetSmallIcon(Resource.Drawable.maponline_icon)
                .SetContentIntent(BuildIntentToShowMainActivity())
                .SetOngoing(true)
                .Build();

            // Enlist this instance of the service as a foreground service
            StartForeground(SessionKeys.LOCATION_SERVICE_RUNNING_NOTIFICATION_ID, notification, ForegroundService.Location);
        }

        /// <summary>
        /// Pendiente de notificación
        /// </summary>
        /// <returns></returns>
        PendingIntent BuildIntentToShowMainActivity()
        {
            // SingleTop with ClearTask reopens MainActivity in a fresh task; the boolean extra
            // tells it the service is running. UpdateCurrent replaces the extras of an existing
            // pending intent with these.
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetAction(SessionKeys.LOCATION_ACTION_MAIN_ACTIVITY);
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            notificationIntent.PutExtra(SessionKeys.LOCATION_SERVICE_STARTED_KEY, true);

            var pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            return pendingIntent;
        }

        Notification.Action BuildStopServiceAction()
        {
            // Targets this service with the stop action, which OnStartCommand handles by recording
            // a finish frame and stopping.
            var stopServiceIntent = new Intent(this, GetType());
            stopServiceIntent.SetAction(SessionKeys.LOCATION_ACTION_STOP_SERVICE);

            var stopServicePendingIntent = PendingIntent.GetService(this, 0, stopServiceIntent, PendingIntentFlags.Immutable);

            var builder = new Notification.Action.Builder(17301539, "Detener servicio de ubicación.",
                stopServicePendingIntent);

            return builder.Build();
        }

        #endregion
    }
}
