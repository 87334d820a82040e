/*
 * Names a vehicle and the fleet it belongs to, each by id and display name.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class VehicleInfo
    {
        public int VehicleId { get; set; }
        public string DisplayName { get; set; }
        public int FleetId { get; set; }
        public string FleetName { get; set; }
    }
}
