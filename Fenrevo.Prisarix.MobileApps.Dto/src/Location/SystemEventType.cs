/*
 * Integer ids for the panic, tracking-start and tracking-finish events, equal to the matching
 * LocationEventType values.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    public static class SystemEventType
    {
        public const int PANIC = 8;

        public const int MOBILE_TRACKING_START = 69;

        public const int MOBILE_TRACKING_FINISH = 70;
    }
}
