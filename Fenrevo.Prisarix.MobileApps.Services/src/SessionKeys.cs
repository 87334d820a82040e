/*
 * Preference key names for session and trip data; the shown SessionHelper uses only UserName,
 * UserToken and LastLoginDate, all with the "SessionData" store.
 */
namespace Fenrevo.Prisarix.MobileApps.Services
{
	public static class SessionKeys
    {
        public static readonly string UserToken = "UserToken";
        public static readonly string UserName = "UserName";
        public static readonly string Password = "Password";
        public static readonly string IntervalUpdates = "IntervalUpdates";
        public static readonly string VehicleId = "VehicleId";
        public static readonly string VehicleName = "VehicleName";
        public static readonly string ApplicationId = "ApplicationId";
        public static readonly string IMEI = "IMEI";
        public static readonly string Odometer = "Odometer";
        public static readonly string InitialLatitude = "InitialLatitude";
        public static readonly string InitialLongitude = "InitialLongitude";
        public static readonly string LocationParameters = "LocationParameters";
        public static readonly string DataBasePath = "DataBasePath";
        public static readonly string BasePath = "BasePath";
        public static readonly string CurrentTripId = "CurrentTripId";
        /// <summary>
        /// Holds the date-only string written at registration, which ValidateSessionActive parses
        /// back and compares with today's date.
        /// </summary>
        public static readonly string LastLoginDate = "LastLoginDate";
    }
}
