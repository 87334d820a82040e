/*
 * Describes a kind of logistic event within an operation type: its name, a maximum allowed
 * duration, a description and whether it may occur only once per trip.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class LogisticEventType
    {
        /// <summary>
        /// EventTypeId and OperationTypeId are both marked as key, so one event type id can appear
        /// once for each operation type.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "EventTypeId")]
        [Key]
        public int EventTypeId { get; set; }

        public string EventTypeName { get; set; }

        public int MaxAllowedDuration { get; set; }

        [XmlElement]
        [DataMember(Name = "OperationTypeId")]
        [Key]
        public int OperationTypeId { get; set; }

        public string OperationTypeName { get; set; }

        public string Description { get; set; }

        public bool IsUniqueByTrip { get; set; }
    }
}
