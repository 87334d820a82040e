/*
 * Holds one trip as exchanged in XML and data-contract form. It carries vehicle, departure and
 * arrival points, route template, driver and fleet, programmed times, status ids with names, trip
 * and operation types, and tracking options. It inherits TripSummary, so every TripInfo also has
 * the driving statistics and FormattedTripTime. Scale points hang off TripScales, and each
 * TripScale can point back to its TripInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    /// <summary>
    /// Root element and contract are both named "TripInfo", and every member below serializes under
    /// its own property name.
    /// </summary>
    [XmlRootAttribute("TripInfo")]
    [DataContract(Name = "TripInfo")]
    public class TripInfo : TripSummary
    {
        /// <summary>
        /// TripId is the only key, so it identifies a trip on its own.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "TripId")]
        [Key]
        public int TripId { get; set; }

        [XmlElement]
        [DataMember(Name = "VehicleId")]
        public int VehicleId { get; set; }

        [XmlElement]
        [DataMember(Name = "DeparturePointId")]
        public int DeparturePointId { get; set; }

        [XmlElement]
        [DataMember(Name = "DeparturePointName")]
        public string DeparturePointName { get; set; }

        [XmlElement]
        [DataMember(Name = "ArrivalPointId")]
        public int ArrivalPointId { get; set; }

        [XmlElement]
        [DataMember(Name = "ArrivalPointName")]
        public string ArrivalPointName { get; set; }

        [XmlElement]
        [DataMember(Name = "TripRouteTemplateId")]
        public int TripRouteTemplateId { get; set; }

        [XmlElement]
        [DataMember(Name = "TripRouteTemplateName")]
        public string TripRouteTemplateName { get; set; }

        [XmlElement]
        [DataMember(Name = "DriverIdentification")]
        public string DriverIdentification { get; set; }

        [XmlElement]
        [DataMember(Name = "DriverFullName")]
        public string DriverFullName { get; set; }

        /// <summary>
        /// Programmed times are non-nullable, while TripScale's times are nullable.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "ProgrammedDepartureTime")]
        public DateTime ProgrammedDepartureTime { get; set; }

        [XmlElement]
        [DataMember(Name = "ProgrammedArrivalTime")]
        public DateTime ProgrammedArrivalTime { get; set; }

        /// <summary>
        /// Statuses come as an id plus a display name. Only the id needs to be compared, and the
        /// name is for display.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "OperatingStatusId")]
        public int OperatingStatusId { get; set; }

        [XmlElement]
        [DataMember(Name = "OperatingStatusName")]
        public string OperatingStatusName { get; set; }

        [XmlElement]
        [DataMember(Name = "ExecutingStatusId")]
        public int ExecutingStatusId { get; set; }

        [XmlElement]
        [DataMember(Name = "ExecutingStatusName")]
        public string ExecutingStatusName { get; set; }

        [XmlElement]
        [DataMember(Name = "VehicleName")]
        public string VehicleName { get; set; }

        [XmlElement]
        [DataMember(Name = "TripDisplayName")]
        public string TripDisplayName { get; set; }

        [XmlElement]
        [DataMember(Name = "ExternalCode")]
        public string ExternalCode { get; set; }

        [XmlElement]
        [DataMember(Name = "DriverId")]
        public int DriverId { get; set; }

        [XmlElement]
        [DataMember(Name = "FleetId")]
        public int FleetId { get; set; }

        [XmlElement]
        [DataMember(Name = "FleetName")]
        public string FleetName { get; set; }

        /// <summary>
        /// Virtual, so subclasses can override it. It is an IList, so it stays null unless filled.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "TripScales")]
        public virtual IList<TripScale> TripScales { get; set; }

        [XmlElement]
        [DataMember(Name = "TripTypeId")]
        public int TripTypeId { get; set; }

        [XmlElement]
        [DataMember(Name = "TripTypeName")]
        public string TripTypeName { get; set; }

        [XmlElement]
        [DataMember(Name = "OperationTypeId")]
        public int OperationTypeId { get; set; }

        [XmlElement]
        [DataMember(Name = "OperationTypeName")]
        public string OperationTypeName { get; set; }

        /// <summary>
        /// Shares its name with the SystemSetting key of the same text, as DeviceId and
        /// IsGpsMobileVehicle below do.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "TimespanMinutes")]
        public int TimespanMinutes { get; set; }

        [XmlElement]
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }

        [XmlElement]
        [DataMember(Name = "IsGpsMobileVehicle")]
        public bool IsGpsMobileVehicle { get; set; }

        /// <summary>
        /// Extra trip data kept as one opaque string.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "TripExtendedInfo")]
        public string TripExtendedInfo { get; set; }

        /// <summary>
        /// Separate from OperatingStatusId, so the two can hold different values for one trip.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "InternalOperatingStatusId")]
        public int InternalOperatingStatusId { get; set; }
    }

}
