/*
 * Pairs a numeric field id and a field name with one string value.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class TripExtendedInfo
    {
        public int FieldId { get; set; }

        public string TripCustomFieldName { get; set; }

        public string FieldValue { get; set; }
    }
}
