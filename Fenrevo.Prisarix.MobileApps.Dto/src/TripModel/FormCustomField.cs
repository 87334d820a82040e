/*
 * Integer ids of custom fields attached to trip forms, currently with a single entry.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public enum FormCustomField : int
    {
        CollectedMilkQuantity = 1
    }
}
