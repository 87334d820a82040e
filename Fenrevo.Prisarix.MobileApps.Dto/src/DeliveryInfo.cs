/*
 * Describes one stop on a delivery itinerary: the delivery point and its contact, the client, the
 * delivery status, an optional stopping point, the planned arrival, the actual start, end and
 * position, and the preinvoices and invoices carried for that point. The class is written as the
 * XML root element Delivery. Its two lists are created on first read, so callers can add to them
 * without checking for null.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    [XmlRoot("Delivery")]
    public class DeliveryInfo
    {
        private List<PreinvoiceInfo> _Preinvoices;
        private List<InvoiceInfo> _Invoices;

        /// <summary>
        /// IsStopping has no attributes, yet XmlSerializer still writes it, as it does every public
        /// read/write property without XmlIgnore.
        /// </summary>
        public bool IsStopping { get; set; } 
        [XmlElement]
        [DataMember(Order = 1)]
        public int DeliveryId { get; set; }
        [XmlElement]
        [DataMember(Order = 2)]
        public int ItineraryOrder { get; set; }
        [XmlElement]
        [DataMember(Order = 3)]
        public DateTime ProgrammedArrivalDate { get; set; }
        [XmlElement]
        [DataMember(Order = 4)]
        public int DeliveryPointId { get; set; }
        [XmlElement]
        [DataMember(Order = 5)]
        public string DeliveryPointName { get; set; }
        [XmlElement]
        [DataMember(Order = 6)]
        public string DeliveryPointAddress { get; set; }
        [XmlElement]
        [DataMember(Order = 7)]
        public string DeliveryPointPhone { get; set; }
        /// <summary>
        /// Stored as float, which keeps about seven significant digits, so a value like -74.081234
        /// keeps roughly five decimal places.
        /// </summary>
        [XmlElement]
        [DataMember(Order = 8)]
        public float DeliveryPointLatitude { get; set; }
        [XmlElement]
        [DataMember(Order = 9)]
        public float DeliveryPointLongitude { get; set; }
        [XmlElement]
        [DataMember(Order = 10)]
        public int ItineraryId { get; set; }
        [XmlElement]
        [DataMember(Order = 11)]
        public string ItineraryName { get; set; }
        [XmlElement]
        [DataMember(Order = 12)]
        public int DistributionClientId { get; set; }
        [XmlElement]
        [DataMember(Order = 13)]
        public string DistributionClientName { get; set; }
        [XmlElement]
        [DataMember(Order = 14)]
        public int DeliveryStatusId { get; set; }
        [XmlElement]
        [DataMember(Order = 15)]
        public string DeliveryStatusName { get; set; }
        /// <summary>
        /// The stopping point fields are nullable, so a delivery may carry no stopping point; check
        /// HasValue before reading them.
        /// </summary>
        [XmlElement]
        [DataMember(Order = 16)]
        public int? StoppingPointId { get; set; }
        [XmlElement]
        [DataMember(Order = 17)]
        public string StoppingPointName { get; set; }
        [XmlElement]
        [DataMember(Order = 18)]
        public string StoppingPointAddress { get; set; }
        [XmlElement]
        [DataMember(Order = 19)]
        public float? StoppingPointLatitude { get; set; }
        [XmlElement]
        [DataMember(Order = 20)]
        public float? StoppingPointLongitude { get; set; }
        [XmlElement]
        [DataMember(Order = 21)]
        public int DeliveryPointContactId { get; set; }
        [XmlElement]
        [DataMember(Order = 22)]
        public string DeliveryPointContactName { get; set; }
        [XmlElement]
        [DataMember(Order = 23)]
        public string DeliveryPointContactPhone { get; set; }
        [XmlElement]
        [DataMember(Order = 25)]
        public int PreinvoiceId { get; set; }
        /// <summary>
        /// Nullable, so a missing actual start or end time is null rather than DateTime.MinValue.
        /// </summary>
        [XmlElement]
        [DataMember(Order = 24)]
        public DateTime? RealStartDate { get; set; }
        [XmlElement]
        [DataMember(Order = 25)]
        public DateTime? RealEndDate { get; set; }
        [XmlElement]
        [DataMember(Order = 26)]
        public float? Latitude { get; set; }
        [XmlElement]
        [DataMember(Order = 27)]
        public float? Longitude { get; set; }

        /// <summary>
        /// With XmlElement on a list, each item is written as a repeated Preinvoice element
        /// directly under Delivery, with no wrapping element.
        /// </summary>
        [XmlElement("Preinvoice")]
        [DataMember(Order = 24)]
        public List<PreinvoiceInfo> Preinvoices
        {
            // The first read stores a new empty list; setting null makes the next read create a
            // fresh one, so this getter never returns null.
            get { return _Preinvoices ?? (_Preinvoices = new List<PreinvoiceInfo>()); }
            set { _Preinvoices = value; }
        }
        /// <summary>
        /// Invoices are likewise written as repeated Invoice elements directly under Delivery.
        /// </summary>
        [XmlElement("Invoice")]
        [DataMember(Order = 25)]
        public List<InvoiceInfo> Invoices
        {
            get { return _Invoices ?? (_Invoices = new List<InvoiceInfo>()); }
            set { _Invoices = value; }
        }

        /// <summary>
        /// PreinvoiceTotal is a double here while PreinvoiceInfo.PreinvoiceTotal is an int, so
        /// copying a value from this class into that one needs an explicit conversion.
        /// </summary>
        public string PreinvoiceCode { get; set; }
        public double PreinvoiceTotal { get; set; }
        public int NewnessCount { get; set; }
    }
}
