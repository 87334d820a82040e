/*
 * Maps an event type to an alias for a modem model; the key is EventTypeId, not EventMappingId.
 */
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    public class ModemModelEventMapping
    {
        public string Alias { get; set; }
        public int EventMappingId { get; set; }
        [Key]
        public int EventTypeId { get; set; }
        public string EventTypeName { get; set; }
        public int ModemModelId { get; set; }
    }
}
