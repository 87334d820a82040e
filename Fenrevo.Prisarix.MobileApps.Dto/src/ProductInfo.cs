/*
 * Describes one product line: id, name, external code, unit price, quantity, preinvoice link and
 * state, plus three flags without attributes.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    [XmlRoot("Product")]
    public class ProductInfo
    {

        [XmlElement]
        [DataMember(Order = 1)]
        public int ProductId { get; set; }
        /// <summary>
        /// Name and ExternalCode use the XML names ProductName and ProductExternalCode.
        /// </summary>
        [XmlElement("ProductName")]
        [DataMember(Order = 2)]
        public string Name { get; set; }
        [XmlElement("ProductExternalCode")]
        [DataMember(Order = 3)]
        public string ExternalCode { get; set; }
        [XmlElement]
        [DataMember(Order = 4)]
        public int UnitPrice { get; set; }
        [XmlElement]
        [DataMember(Order = 5)]
        public int Quantity { get; set; }
        [XmlElement]
        [DataMember(Order = 6)]
        public string PreinvoiceCode { get; set; }
        [XmlElement]
        [DataMember(Order = 7)]
        public int State { get; set; }
        [XmlElement]
        [DataMember(Order = 8)]
        public int PreinvoiceId { get; set; }
        /// <summary>
        /// These flags carry no attributes and are still written to XML as elements.
        /// </summary>
        public bool IsChecked { get; set; }
        public bool WithoutNewness { get; set; }
        public bool Enable { get; set; }
    }
}
