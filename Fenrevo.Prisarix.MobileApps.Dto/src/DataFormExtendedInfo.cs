/*
 * Stores the value entered for one variable on a data form, with a timestamp and two spare string
 * values, serializable to XML and through data contracts under the property names.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    [XmlRoot("DataFormExtendedInfo")]
    [DataContract(Name = "DataFormExtendedInfo")]
    public class DataFormExtendedInfo
    {
        [XmlElement][DataMember(Name = "FormId")]
        [Key]
        public int FormId { get; set; }
        /// <summary>
        /// FormId and VariableId both carry [Key], so a row is identified by the pair together, not
        /// by either id alone.
        /// </summary>
        [XmlElement][DataMember(Name = "VariableId")]
        [Key]
        public int VariableId { get; set; }
        [XmlElement][DataMember(Name = "VariableValue")]
        public string VariableValue { get; set; }
        [XmlElement][DataMember(Name = "Timestamp")]
        public DateTime Timestamp { get; set; }
        [XmlElement][DataMember(Name = "AuxValue1")]
        public string AuxValue1 { get; set; }
        [XmlElement][DataMember(Name = "AuxValue2")]
        public string AuxValue2 { get; set; }
    }
}
