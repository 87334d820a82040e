/*
 * Shared string key names and three integer constants for the services; the IMEI and
 * LocationParameters strings equal the matching SessionKeys entries.
 */
namespace Fenrevo.Prisarix.MobileApps.Services
{
	public class ServicesKeys
    {
        public ServicesKeys() { }

        public static readonly string IMEI = "IMEI";
        public static readonly string LocationParameters = "LocationParameters";
        public static readonly string LocationDataBasePath = "LocationDataBasePath";
        public static readonly int LocationServiceChanelNotification = 989898;
        public static readonly int LocationBufferChanelNotification = 878787;
        public static readonly int TrackingManagerChanelNotification = 767676;
    }
}
