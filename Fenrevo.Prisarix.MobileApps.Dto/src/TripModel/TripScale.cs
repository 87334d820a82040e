/*
 * Represents one scale point of a trip, with its name, programmed and real arrival and departure
 * times, operation and execution status, order on the route, an optional position and a link back
 * to the trip.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class TripScale
    {
        /// <summary>
        /// CheckPointId and TripId are both marked as key, so a check point can appear once in each
        /// trip.
        /// </summary>
        [XmlElement]
        [DataMember(Name = "CheckPointId")]
        [Key]
        public int CheckPointId { get; set; }

        public string CheckPointName { get; set; }

        /// <summary>
        /// All four times are nullable, so a missing real arrival or departure can mean the point
        /// has not been reached or left yet.
        /// </summary>
        public DateTime? ProgrammedArrivalTime { get; set; }

        public DateTime? ProgrammedDepartureTime { get; set; }

        public DateTime? RealArrivalTime { get; set; }

        public DateTime? RealDepartureTime { get; set; }

        public int OperationStatusId { get; set; }

        [XmlElement]
        [DataMember(Name = "TripId")]
        [Key]
        public int TripId { get; set; }

        /// <summary>
        /// Position of this point along the trip.
        /// </summary>
        public int ScaleOrder { get; set; }

        public string ExecutionStatusName { get; set; }

        public int ExecutionStatusId { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        /// <summary>
        /// Back-reference to the owning trip. With both directions set, the TripInfo and TripScale
        /// graph is circular, so any serializer that walks it must handle cycles.
        /// </summary>
        public virtual TripInfo TripInfo { get; set; }
    }
}
