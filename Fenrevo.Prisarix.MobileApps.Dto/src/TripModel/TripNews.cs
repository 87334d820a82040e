/*
 * Holds one news entry on a trip for XML and data-contract serialization: the event type and
 * value, a detail text, the vehicle and user names, a status code and the save time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    [XmlRootAttribute("TripNews")]
    [DataContract(Name = "TripNews")]
    public class TripNews
    {
        [XmlElement]
        [DataMember(Name = "SaveDate")]
        public DateTime SaveDate { get; set; }

        [XmlElement]
        [DataMember(Name = "EventTypeId")]
        public int EventTypeId { get; set; }

        [XmlElement]
        [DataMember(Name = "EventValue")]
        public string EventValue { get; set; }

        [XmlElement]
        [DataMember(Name = "EventDetail")]
        public string EventDetail { get; set; }

        /// <summary>
        /// The key is a string, so keys compare as text. Numeric strings of equal length sort like
        /// numbers, but "9" sorts after "10".
        /// </summary>
        [XmlElement]
        [DataMember(Name = "DateTimeTicks")]
        [Key]
        public string DateTimeTicks { get; set; }

        [XmlElement]
        [DataMember(Name = "VehicleName")]
        public string VehicleName { get; set; }

        [XmlElement]
        [DataMember(Name = "UserName")]
        public string UserName { get; set; }

        [XmlElement]
        [DataMember(Name = "StatusCode")]
        public int StatusCode { get; set; }
    }
}
