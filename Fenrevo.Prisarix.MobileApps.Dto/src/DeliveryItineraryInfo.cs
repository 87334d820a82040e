/*
 * Describes a delivery itinerary: its planned start, the vehicle, the principal and auxiliary
 * persons with their documents, its status, and the deliveries it contains. Deliveries are written
 * as repeated Delivery elements with no wrapping element, and the list is created on first read,
 * so reading it never yields null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class DeliveryItineraryInfo
    {
        private List<DeliveryInfo> _Deliveries;
        [XmlElement]
        [DataMember(Order = 1)]
        public int ItineraryId { get; set; }
        [XmlElement]
        [DataMember(Order = 2)]
        public string DisplayName { get; set; }
        [XmlElement]
        [DataMember(Order = 3)]
        public string ExternalCode { get; set; }
        /// <summary>
        /// The start date and start time are held as two separate DateTime values; the time carries
        /// no DataMember order.
        /// </summary>
        [XmlElement]
        [DataMember(Order = 4)]
        public DateTime ProgrammedStartDate { get; set; }
        [XmlElement]
        public DateTime ProgrammedStartTime { get; set; }
        [XmlElement]
        [DataMember(Order = 5)]
        public int VehicleId { get; set; }
        [XmlElement]
        [DataMember(Order = 6)]
        public string VehicleName { get; set; }
        [XmlElement]
        [DataMember(Order = 7)]
        public string VehiclePlate { get; set; }
        [XmlElement]
        [DataMember(Order = 8)]
        public int PrincipalId { get; set; }
        [XmlElement]
        [DataMember(Order = 9)]
        public string PrincipalName { get; set; }
        [XmlElement]
        public string PrincipalDocument { get; set; }
        [XmlElement]
        [DataMember(Order = 10)]
        public int AuxiliaryId { get; set; }
        [XmlElement]
        [DataMember(Order = 11)]
        public string AuxiliaryName { get; set; }
        [XmlElement]
        public string AuxiliaryDocument { get; set; }
        [XmlElement]
        [DataMember(Order = 12)]
        public int StatusId { get; set; }
        [XmlElement]
        [DataMember(Order = 13)]
        public string StatusName { get; set; }
        /// <summary>
        /// DeliveriesCount is a stored field, not computed from Deliveries, so it can differ from
        /// Deliveries.Count.
        /// </summary>
        [XmlElement]
        [DataMember(Order = 14)]
        public int DeliveriesCount { get; set; }

        [XmlElement("Delivery")]
        [DataMember(Order = 15)]
        public virtual List<DeliveryInfo> Deliveries
        {
            get { return _Deliveries ?? (_Deliveries = new List<DeliveryInfo>()); }
            set { _Deliveries = value; }
        }
    }
}
