/*
 * Describes a preinvoice with its date, external code, integer total and client, written as the
 * Preinvoice XML root element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    [XmlRoot("Preinvoice")]
    public class PreinvoiceInfo
    {
        private List<ProductInfo> _Products;
        [XmlElement]
        [DataMember(Order = 1)]
        public int PreinvoiceId { get; set; }
        [XmlElement]
        [DataMember(Order = 2)]
        public DateTime PreinvoiceDate { get; set; }
        [XmlElement]
        [DataMember(Order = 3)]
        public string PreinvoiceExternalCode { get; set; }
        [XmlElement]
        [DataMember(Order = 4)]
        public int PreinvoiceTotal { get; set; }
        /// <summary>
        /// DistributionClientId has no attribute, but XmlSerializer still writes it as an element.
        /// </summary>
        public int DistributionClientId { get; set; }
        [XmlElement("Product")]
        [DataMember(Order = 5)]
        public List<ProductInfo> Products
        {
            // Creates the product list on first read, so callers never get null from it.
            get { return _Products ?? (_Products = new List<ProductInfo>()); }
            set { _Products = value; }
        }
    }
}
