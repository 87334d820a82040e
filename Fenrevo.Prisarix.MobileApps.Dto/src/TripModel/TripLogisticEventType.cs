/*
 * Identifies each row by the pair TripId and LogisticEvenTypeId, both marked [Key], and holds the
 * row's timing and status.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class TripLogisticEventType
    {
        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "TripId")]
        [Key]
        public int TripId { get; set; }

        [XmlElement]
        [System.Runtime.Serialization.DataMember(Name = "LogisticEvenTypeId")]
        [Key]
        public int LogisticEvenTypeId { get; set; }

        public DateTime CreatedDateUTC { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Only EndDate is nullable, so an entry can exist without an end. The non-nullable dates
        /// default to DateTime.MinValue when unset.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public int MaxAllowedDuration { get; set; }
        public int StatusCode { get; set; }
    }
}
