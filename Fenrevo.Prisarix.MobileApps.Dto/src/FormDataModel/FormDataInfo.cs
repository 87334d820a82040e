/*
 * Wraps one saved form submission for XML and data-contract serialization. It holds a row key
 * marked as the key, a partition key, the form's id, the form's content as one JSON string, a
 * status code, the save time and two free auxiliary strings. The whole form travels as text, so
 * its fields are not visible to this type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    [XmlRootAttribute("FormDataInfo")]
    [DataContract(Name = "FormDataInfo")]
    public class FormDataInfo
    {
        [XmlElement]
        [DataMember(Name = "RowKey")]
        [Key]
        public string RowKey { get; set; }

        /// <summary>
        /// The serialized member name is "Partitionkey" with a lowercase k, and data exchanged with
        /// other parties must match that spelling exactly.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "Partitionkey")]
        public string Partitionkey { get; set; }

        [XmlElement]
        [DataMember(Name = "FormId")]
        public int FormId { get; set; }

        /// <summary>
        /// Serialized JSON of the form's own model, kept as an opaque string here.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "JsonFormData")]
        public string JsonFormData { get; set; }

        [XmlElement]
        [DataMember(Name = "StatusCode")]
        public int StatusCode { get; set; }

        [XmlElement]
        [DataMember(Name = "SaveDate")]
        public DateTime SaveDate { get; set; }

        [XmlElement]
        [DataMember(Name = "AuxValue1")]
        public string AuxValue1 { get; set; }

        [XmlElement]
        [DataMember(Name = "AuxValue2")]
        public string AuxValue2 { get; set; }
    }
}
