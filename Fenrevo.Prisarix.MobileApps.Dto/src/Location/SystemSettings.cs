/*
 * Setting keys used for location frames, with each key's text identical to its constant's name.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    public static class SystemSettings
    {
        /// <summary>
        /// Same text as Configuration.SystemSetting.ApplicationDateTimeOffset, so both name one
        /// stored setting.
        /// </summary>
        public const string ApplicationDateTimeOffset = "ApplicationDateTimeOffset";

        public const string GpsMobileFrameDateFormat = "GpsMobileFrameDateFormat";
    }
}
