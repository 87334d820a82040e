/*
 * Central set of string keys, plus three integer notification ids, that the app's screens and
 * services share so they read and write the same preference entries. Activities pass these names
 * to SharedPreferencesHelper.Get, Add and AddInt along with the store name "SessionData". A value
 * written under a key on one screen, such as DatabasePath in SplashActivity, is then found by that
 * same key on another, such as TripNewsActivity. The string values, not the field names, are what
 * get stored, so renaming a field is harmless but changing a value orphans anything already saved
 * under the old text.
 */
namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public static class SessionKeys
    {
        /// <summary>
        /// Name of the preferences store that holds the session keys.
        /// </summary>
        public static readonly string SessionData = "SessionData";
        /// <summary>
        /// SplashActivity reads UserName and UserToken back and passes them, with the ApplicationId
        /// integer, to the driver form-status request that runs at the end of startup.
        /// </summary>
        public static readonly string UserName = "UserName";
        public static readonly string UserToken = "UserToken";
        public static readonly string VehicleName = "VehicleName";
        public static readonly string TripId = "TripId";
        public static readonly string FleetId = "FleetId";
        public static readonly string FleetName = "FleetName";
        /// <summary>
        /// TripNewsActivity reads this and parses the stored text as an invariant-culture integer;
        /// when the entry is empty or missing, that screen hides its option menu bar.
        /// </summary>
        public static readonly string SelectedTripId = "SelectedTripId";
        public static readonly string NavigationTripId = "NavigationTripId";
        public static readonly string TripRouteTemplateName = "TripRouteTemplateName";
        public static readonly string ProgrammedDepartureTime = "ProgrammedDepartureTime";
        public static readonly string TemplateId = "TemplateId";

        public static readonly string DriverId = string.Empty;
        public static readonly string DriverName = "DriverName";
        public static readonly string DriverDocument = "DriverDocument";
        public static readonly string UserPermissionSetting = "UserPermissionSetting";
        public static readonly string UserPermissionForms = "UserPermissionForms";
        public static readonly string TripsByUser = "TripsByUser";
        public static readonly string TripScales = "TripScales";
        public static readonly string RouteTemplate = "RouteTemplate";
        public static readonly string PointsToDraw = "PointsToDraw";

        public static readonly string TripTemplateId = "TripTemplateId";

        /// <summary>
        /// The exact spelling inside these three values is part of the stored key, so it must be
        /// kept as it is for already saved data to be found.
        /// </summary>
        public static readonly string TemplatesDatasouce = "TemplatesDatasouce";
        public static readonly string EstatesDatasouce = "EstatesDatasouce";
        public static readonly string TripsDatasouce = "TripsDatasouce";

        public static readonly string LastLoginDate = "LastLoginDate";

        public static readonly string TripExternalCode = "TripExternalCode";
        public static readonly string QuantityMilk = "QuantityMilk";


        public static readonly string TripSummary = "TripSummary";

        public static readonly string LogsQuantityMilk = "LogsQuantityMilk";

        public static readonly string VehicleId = "VehicleId";

        public static readonly string ItemSelected = "ItemSelected";

        public static readonly string OperatingStatusName = "OperatingStatusName";

        public static readonly string OperatingStatusId = "OperatingStatusId";

        /// <summary>
        /// SplashActivity writes an integer here with AddInt and reads it back with GetInt, so this
        /// entry is stored as an int rather than as text.
        /// </summary>
        public static readonly string ApplicationId = "ApplicationId";

        /// <summary>
        /// SplashActivity sets this to the database file inside the app's internal files directory.
        /// Repositories on other screens open the database from whatever path this key holds, so it
        /// must be written before any of them is created.
        /// </summary>
        public static readonly string DatabasePath = "DatabasePath";

        /// <summary>
        /// SplashActivity sets this to a Resources folder under the cache directory, creating the
        /// folder if it is missing, and TripNewsActivity reads it back.
        /// </summary>
        public static readonly string BasePath = "BasePath";

        public static readonly string SymmetricEncryptionKey = "SymmetricEncryptionKey";

        public static readonly string EncryptedPassword = "EncryptedPassword";

        public static readonly string LogisticEventTypeEnabled = "LogisticEventTypeEnabled";

        public static readonly string ServiceTestOperationalNews = "ServiceTestOperationalNews";

        public static readonly string PlayStoreVersion = "PlayStoreVersion";

        public static readonly string DecryptedPassword = "DecryptedPassword";

        #region Tacking

        public static readonly string LocationParameters = "LocationParameters";
        public static readonly string LastKnownLocation = "LastKnownLocation";
        public static readonly string CurrentTripId = "CurrentTripId";

        public static readonly string Password = "Password";
        public static readonly string IntervalUpdates = "IntervalUpdates";

        public static readonly string IMEI = "IMEI";
        public static readonly string Odometer = "Odometer";
        public static readonly string InitialLatitude = "InitialLatitude";
        public static readonly string InitialLongitude = "InitialLongitude";

        /// <summary>
        /// DataBasePath and DatabasePath differ only in letter case, and their stored values differ
        /// as well, so they name two separate entries.
        /// </summary>
        public static readonly string DataBasePath = "DataBasePath";

        #region Tracking Controle

        /// <summary>
        /// Each control group in these regions holds four action names, a key for a
        /// has-been-started flag and a notification id for one service. The three groups use
        /// distinct prefixes and flag suffixes so their entries never collide.
        /// </summary>
        public static readonly string ACTION_START_SERVICE = "TrackingManager.action.START_SERVICE";
        public static readonly string ACTION_STOP_SERVICE = "TrackingManager.action.STOP_SERVICE";
        public static readonly string ACTION_RESTART_TIMER = "TrackingManager.action.RESTART_TIMER";
        public static readonly string ACTION_MAIN_ACTIVITY = "TrackingManager.action.MAIN_ACTIVITY";
        public static readonly string SERVICE_STARTED_KEY = "has_service_been_started_manager";
        /// <summary>
        /// The three notification ids, 10000, 10001 and 10002, are all different, so each service's
        /// running notification can be posted or updated without replacing another service's
        /// notification.
        /// </summary>
        public static readonly int SERVICE_RUNNING_NOTIFICATION_ID = 10000;

        #endregion

        #region Location Controle

        public static readonly string LOCATION_ACTION_START_SERVICE = "LocationService.action.START_SERVICE";
        public static readonly string LOCATION_ACTION_STOP_SERVICE = "LocationService.action.STOP_SERVICE";
        public static readonly string LOCATION_ACTION_RESTART_TIMER = "LocationService.action.RESTART_TIMER";
        public static readonly string LOCATION_ACTION_MAIN_ACTIVITY = "LocationService.action.MAIN_ACTIVITY";
        public static readonly string LOCATION_SERVICE_STARTED_KEY = "has_service_been_started_location";
        public static readonly int LOCATION_SERVICE_RUNNING_NOTIFICATION_ID = 10001;

        #endregion

        #region Location Frame Controle

        public static readonly string LOCATION_FRAME_ACTION_START_SERVICE = "LocationServiceFrame.action.START_SERVICE";
        public static readonly string LOCATION_FRAME_ACTION_STOP_SERVICE = "LocationServiceFrame.action.STOP_SERVICE";
        public static readonly string LOCATION_FRAME_ACTION_RESTART_TIMER = "LocationServiceFrame.action.RESTART_TIMER";
        public static readonly string LOCATION_FRAME_ACTION_MAIN_ACTIVITY = "LocationServiceFrame.action.MAIN_ACTIVITY";
        public static readonly string LOCATION_FRAME_SERVICE_STARTED_KEY = "has_service_been_started_frame";
        public static readonly int LOCATION_FRAME_SERVICE_RUNNING_NOTIFICATION_ID = 10002;


        #endregion

    


        #endregion

        public static readonly string ActiveWork = "ActiveWork";

        public static readonly string ActiveWorkComment = "ActiveWorkComment";

        public static readonly string TripNewsEventTypes = "TripNewsEventTypes";

        public static readonly string StatusList = "StatusList";

        public static readonly string ProgressPercentaje = "ProgressPercentaje"; 

        public static readonly string CurrentTargetLatitude = "CurrentTargetLatitude";
        public static readonly string CurrentTargetLongitude = "CurrentTargetLongitude";
        public static readonly string CurrentZoom = "CurrentZoom";
        public static readonly string CurrentBearing = "CurrentBearing";
        public static readonly string CurrentTilt = "CurrentTilt";

    }
}
