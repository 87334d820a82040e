/*
 * Holds a trip's statistics as XML-serializable properties, offers the trip time as an
 * hours-and-minutes string, and pairs a score level with a threshold and a background color.
 */
using Android.App;
using Android.Content;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl
{
    public class TripSummary
    {
        public const string TIMESPAN_FORMAT = "{0}h:{1}m";
        string _formattedTripTime;

        [XmlElement()]
        public int AbruptAccelerations { get; set; }
        [XmlElement()]
        public int AbruptBrakings { get; set; }
        [XmlElement()]
        public int IdleLogs { get; set; }
        [XmlElement()]
        public int TripTime { get; set; }
        [XmlElement()]
        public string TripTimeText { get; set; }

        /// <summary>
        /// The getter always derives its text from TripTime, read as minutes, rather than from the
        /// stored field. For example, 125 gives "2h:5m", since minutes are not zero-padded.
        /// TimeSpan.Hours excludes whole days, so 1500 minutes gives "1h:0m".
        /// </summary>
        public string FormattedTripTime
        {
            get
            {
                var time = new TimeSpan(0, TripTime, 0);
                return string.Format(CultureInfo.InvariantCulture, TIMESPAN_FORMAT, time.Hours, time.Minutes);

            }
            set
            {
                this._formattedTripTime = value;
            }
        }
        [XmlElement()]
        public int Speedings { get; set; }
        [XmlElement()]
        public int TraveledDistance { get; set; }
        [XmlElement()]
        public double AverageSpeed { get; set; }
        [XmlElement()]
        public int MovingTime { get; set; }
        [XmlElement()]
        public int IgnitionTime { get; set; }
    }

    public class TripSummaryScoreLevelSetting
    {
        public Prisarix.MobileApps.TripTracker.CustomEnum.TripSummaryScoreLevel TripSummaryScoreLevel;
        public double ThersholdValue;
        public string BackgroundColor;
    }
}
