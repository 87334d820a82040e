/*
 * Holds one environment variable as a string key and value, keyed by VariableKey and serializable
 * to XML and through data contracts under the same names.
 */
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    [XmlRoot("EnvironmentVariable")]
    [DataContract(Name = "EnvironmentVariable")]
    public class EnvironmentVariable
    {
        [XmlElement][DataMember(Name = "VariableKey")]
        [Key]
        public string VariableKey { get; set; }
        [XmlElement][DataMember(Name = "VariableValue")]
        public string VariableValue { get; set; }
    }
}
