/*
 * Describes an event type: its integer id, name, description and the name of its icon, written as
 * the EventType XML root element and through data contracts with matching member names.
 */
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    [XmlRoot("EventType")]
    [DataContract(Name = "EventType")]
    public class EventType
    {
        [XmlElement][DataMember(Name = "EventTypeId")]
        [Key]
        public int EventTypeId { get; set; }
        [XmlElement][DataMember(Name = "Name")]
        public string Name { get; set; }
        [XmlElement][DataMember(Name = "Description")]
        public string Description { get; set; }
        [XmlElement][DataMember(Name = "IconName")]
        public string IconName { get; set; }
    }
}
