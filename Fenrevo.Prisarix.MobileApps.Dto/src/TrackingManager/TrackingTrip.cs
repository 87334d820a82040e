/*
 * Tracks a trip by its integer key TripId and an integer status.
 */
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto.TrackingManager
{
    public class TrackingTrip
    {
        [Key]
        public int TripId { get; set; }
        public int TrackingTripStatus { get; set; }
    }
}
