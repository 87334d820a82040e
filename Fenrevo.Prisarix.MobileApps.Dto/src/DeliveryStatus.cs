/*
 * Pairs a delivery status id with its name.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class DeliveryStatus
    {
        public int StatusId { get; set; }
        public string Name { get; set; }
    }
}
