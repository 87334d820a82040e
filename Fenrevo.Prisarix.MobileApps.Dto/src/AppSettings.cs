/*
 * Holds one named application setting as a string name and value, identified by the integer
 * SettingId key.
 */
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class AppSettings
    {
        [XmlElement][DataMember(Name = "SettingId")]
        [Key]
        public int SettingId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
    }
}
