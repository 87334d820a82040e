/*
 * Per-vehicle settings: a span in seconds, a display name, the current odometer and the plate.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class VehicleSettings
    {
        public int SecondsTimespan { get; set; }
        public string DisplayName { get; set; }
        public int CurrentOdometer { get; set; }
        public string Plate { get; set; }
    }
}
