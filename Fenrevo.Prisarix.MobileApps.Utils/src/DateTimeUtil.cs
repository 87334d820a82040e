using System;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public static class DateTimeUtil
    {
        /// <summary>
        /// Hora estandar Local con DayLight Saving
        /// </summary>
        public static DateTime GetLocalDateTime()
        {
            double timeOffset = 0;

            // The offset keeps fractional hours, so zones with half-hour offsets
            // such as +5:30 and -3:30 are applied exactly.
            timeOffset = TimeZoneInfo.Local.GetUtcOffset(DateTimeOffset.Now).TotalHours;


            var globalLocalTime = DateTime.UtcNow.AddHours(timeOffset);

            return globalLocalTime;
        }

        /// <summary>
        /// Hora estandar Local con DayLight Saving
        /// </summary>
        public static DateTime GetLocalDateTime(string dateTimeOffset)
        {
            // This value is never used; the result comes from the second UtcNow call below.
            var serverTimeOffset = DateTime.UtcNow;

            double timeOffset = 0;

            if (!string.IsNullOrEmpty(dateTimeOffset))
            {
                // The offset string must be a whole number of hours such as "-4"; anything else
                // makes Convert throw FormatException.
                timeOffset = Convert.ToInt32(dateTimeOffset);
            }
            else
            {
                timeOffset = TimeZoneInfo.Local.GetUtcOffset(DateTimeOffset.Now).TotalHours;
            }


            var globalLocalTime = DateTime.UtcNow.AddHours(timeOffset);

            return globalLocalTime;
        }
    }
}
