/*
 * One recorded vehicle position report: the modem and event code that produced it, the UTC time,
 * GPS and engine status, coordinates, address, altitude, speed, odometer and heading, plus when it
 * was saved to the local database and its send status to the server.
 */
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    public class LocationFrame
    {
        public string LocationFrameId { get; set; }
        public int VehicleId { get; set; }
        public string ModemImei { get; set; }
        public string EventTypeCode { get; set; }
        public DateTime DateTimeUTC { get; set; }
        public bool GpsStatus { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Address { get; set; }
        public int Altitude { get; set; }
        public int Speed { get; set; }
        public double Odometer { get; set; }
        public int Heading { get; set; }
        public bool EngineStatus { get; set; }
        public DateTime DateTimeSaveLocalDb { get; set; }
        public int SendServerStatus { get; set; }
        public string ExtendedInfo { get; set; }
    }
}
