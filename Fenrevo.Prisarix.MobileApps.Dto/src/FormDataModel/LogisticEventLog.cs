/*
 * Logs one logistic event on a trip, with its start time, an optional end time, a comment, a float
 * position and two status codes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class LogisticEventLog
    {
        /// <summary>
        /// TripId, EventTypeId and CreatedDateUtc are all marked as key, so a trip can hold many
        /// events of one type as long as their creation times differ.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "TripId")]
        [Key]
        public int TripId { get; set; }

        [XmlElement]
        [DataMember(Name = "EventTypeId")]
        [Key]
        public int EventTypeId { get; set; }

        [XmlElement]
        [DataMember(Name = "CreatedDateUtc")]
        [Key]
        public DateTime CreatedDateUtc { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>
        /// Nullable, so an event with no end time can be stored without a placeholder date.
        /// </summary>
        public DateTime? EndTime { get; set; }

        public string Comment { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public int StatusCode { get; set; }

        public int SendStatusCode { get; set; }
    }
}
