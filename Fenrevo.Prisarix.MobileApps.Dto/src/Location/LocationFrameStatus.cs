/*
 * Integer status codes for a location frame: not yet sent, sent, or failed by a communication
 * error.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    public static class LocationFrameStatus
    {
        public const int FRAME_NOT_SENT = 0;

        public const int FRAME_SENDED = 1;

        public const int ERROR_COMMUNICATION = -2;
    }
}
