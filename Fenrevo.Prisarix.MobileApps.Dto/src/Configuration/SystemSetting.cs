/*
 * Holds the key strings under which the app stores and looks up its configuration settings. Each
 * key's text is identical to its member name, so renaming a member in code does not change the
 * stored key. The value text is what any saved settings are matched against. Changing a value
 * orphans data already saved under the old key.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Configuration
{
    public static class SystemSetting
    {
        public const string TripTrackerRefreshTimespanHours = "TripTrackerRefreshTimespanHours";

        public const string TripTrackerOldDataExpirationHours = "TripTrackerOldDataExpirationHours";

        public const string DriverTripsNextDaysQuantity = "DriverTripsNextDaysQuantity";

        public const string DriverTripsBackDaysQuantity = "DriverTripsBackDaysQuantity";

        /// <summary>
        /// Shares its key text with Location.SystemSettings through ApplicationDateTimeOffset
        /// further down, which is a separate constant.
        /// </summary>
        public const string DeviceLocationUpdateTimespanMinutes = "DeviceLocationUpdateTimespanMinutes";

        public const string SharedStorageAccountName = "SharedStorageAccountName";

        /// <summary>
        /// Unlike its neighbours this is static readonly, not const, so it cannot be used where a
        /// compile-time constant is required, such as a switch case label or an attribute argument.
        /// </summary>
        public static readonly string AzureStorageConnectionString = "AzureStorageConnectionString";

        public const string AzureStorageAccountName = "AzureStorageAccountName";

        public const string BlobRootPathTemplate = "BlobRootPathTemplate";

        public const string LogisticsEventsEnabled = "LogisticsEventsEnabled";

        public const string DeviceId = "DeviceId";

        public const string TimespanMinutes = "TimespanMinutes";

        public const string IsGpsMobileVehicle = "IsGpsMobileVehicle";

        public const string TrackingEndingLaterTime = "TrackingEndingLaterTime";

        public const string AnticipationStartTrackingTime = "AnticipationStartTrackingTime";

        public const string HabeasDataAgreementAccepted = "HabeasDataAgreementAccepted";

        public const string TermsConditionsPageURL = "TermsConditionsPageURL";

        public const string HabeasDataValidationEnabled = "HabeasDataValidationEnabled";

        public const string RoutegramModuleEnable = "RoutegramModuleEnable";

        /// <summary>
        /// Location.SystemSettings.ApplicationDateTimeOffset holds the same text, so both constants
        /// address one stored setting.
        /// </summary>
        public const string ApplicationDateTimeOffset = "ApplicationDateTimeOffset";

        public const string MapViewCenterPoint = "MapViewCenterPoint";

        public const string TrackingEndingLaterTimeFinished = "TrackingEndingLaterTimeFinished";
    }
}
