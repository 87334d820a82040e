/*
 * Holds a trip's driving statistics: abrupt accelerations and brakings, idle logs, trip time,
 * speedings, distance, average speed, moving time and ignition time. It also formats MovingTime as
 * hours and minutes through FormattedTripTime.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Globalization;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class TripSummary
    {
        /// <summary>
        /// Composite format filled with the hour and minute components, with no zero padding.
        /// </summary>
        public const string TIMESPAN_FORMAT = "{0}h:{1}m";

        [XmlElement]
        [DataMember(Name = "AbruptAccelerations", IsRequired = false)]
        public int AbruptAccelerations { get; set; }

        [XmlElement]
        [DataMember(Name = "AbruptBrakings", IsRequired = false)]
        public int AbruptBrakings { get; set; }

        [XmlElement]
        [DataMember(Name = "IdleLogs", IsRequired = false)]
        public int IdleLogs { get; set; }

        [XmlElement]
        [DataMember(Name = "TripTime")]
        public int TripTime { get; set; }

        /// <summary>
        /// Formats MovingTime, not TripTime. For example 135 minutes gives TimeSpan 2:15 and
        /// "2h:15m", and 65 gives "1h:5m". Hours is only the hour component, so 1500 minutes (1
        /// day, 1 hour) gives "1h:0m". The invariant culture keeps digits independent of the device
        /// locale.
        /// </summary>
        public string FormattedTripTime()
        {
            var tripTimeSpan = new TimeSpan(0, MovingTime, 0);
            return string.Format(
                        CultureInfo.InvariantCulture,
                        TIMESPAN_FORMAT,
                        tripTimeSpan.Hours,
                        tripTimeSpan.Minutes);
        }

        [XmlElement]
        [DataMember(Name = "Speedings", IsRequired = false)]
        public int Speedings { get; set; }

        [XmlElement]
        [DataMember(Name = "TraveledDistance", IsRequired = false)]
        public int TraveledDistance { get; set; }

        [XmlElement]
        [DataMember(Name = "AverageSpeed", IsRequired = false)]
        public double AverageSpeed { get; set; }

        [XmlElement]
        [DataMember(Name = "MovingTime", IsRequired = false)]
        public int MovingTime { get; set; }

        [XmlElement]
        [DataMember(Name = "IgnitionTime", IsRequired = false)]
        public int IgnitionTime { get; set; }
    }
}
