/*
 * Describes an invoice with its date, external code, total and client, plus the products on it,
 * written as repeated Product elements with no wrapping element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class InvoiceInfo
    {
        private List<ProductInfo> _Products;
        [XmlElement]
        [DataMember(Order = 1)]
        public int InvoiceId { get; set; }
        [XmlElement]
        [DataMember(Order = 2)]
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// The XML names InvoiceExternalCode and InvoiceTotal differ from the property names
        /// ExternalCode and Total.
        /// </summary>
        [XmlElement("InvoiceExternalCode")]
        [DataMember(Name = "InvoiceExternalCode", Order = 3)]
        public string ExternalCode { get; set; }
        [XmlElement("InvoiceTotal")]
        [DataMember(Name = "InvoiceTotal", Order = 4)]
        public float Total { get; set; }
        /// <summary>
        /// ClientId is written under the XML name DistributionClientId, while the
        /// DistributionClientId property below is XmlIgnore'd, so only ClientId round-trips through
        /// XML.
        /// </summary>
        [XmlElement("DistributionClientId")]
        [DataMember(Name = "DistributionClientId", Order = 5)]
        public int ClientId { get; set; }
        [XmlIgnore]
        public int DistributionClientId { get; set; }
        [XmlElement("Product")]
        [DataMember(Order = 6)]
        public List<ProductInfo> Products
        {
            get { return _Products ?? (_Products = new List<ProductInfo>()); }
            set { _Products = value; }
        }
    }
}
