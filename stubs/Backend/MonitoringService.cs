// Stand-in of the app's back end: the monitoring service (IPrisarixMonitoringService). Each method
// has the signature of the app's client method of the same name.
using System;
using System.Globalization;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Backend
{
    public sealed class MonitoringService
    {
        readonly Store store;
        readonly Sessions sessions;

        public MonitoringService(Store store, Sessions sessions)
        {
            this.store = store;
            this.sessions = sessions;
        }

        public Trips GetTripsByUser(string userName, DateTime initialDate, DateTime finalDate, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            var trips = TripRecords.Load(store, sessions.DriverOf(user), "t.programmed_departure BETWEEN @p1 AND @p2",
                Store.Date(initialDate.ToLocalTime()), Store.Date(finalDate.ToLocalTime()));
            return new Trips { Trips1 = trips.Select(ToTrip).ToArray() };
        }

        static Trip ToTrip(TripInfo t) => new Trip
        {
            TripId = t.TripId, TripDisplayName = t.TripDisplayName, ExternalCode = t.ExternalCode, FleetId = t.FleetId, FleetName = t.FleetName,
            DeparturePointId = t.DeparturePointId, DeparturePointName = t.DeparturePointName, ArrivalPointId = t.ArrivalPointId, ArrivalPointName = t.ArrivalPointName,
            VehicleId = t.VehicleId, VehicleName = t.VehicleName, DriverId = t.DriverId, DriverIdentification = t.DriverIdentification, DriverFullName = t.DriverFullName,
            OperatingStatusId = t.OperatingStatusId, OperatingStatusName = t.OperatingStatusName, ExecutingStatusId = t.ExecutingStatusId, ExecutingStatusName = t.ExecutingStatusName,
            TripRouteTemplateId = t.TripRouteTemplateId, TripRouteTemplateName = t.TripRouteTemplateName, TripTypeId = t.TripTypeId, TripTypeName = t.TripTypeName,
            OperationTypeId = t.OperationTypeId, OperationTypeName = t.OperationTypeName, TimespanMinutes = t.TimespanMinutes, DeviceId = t.DeviceId,
            IsGpsMobileVehicle = t.IsGpsMobileVehicle, TripExtendedInfo = t.TripExtendedInfo,
            ProgrammedDepartureTime = Store.Date(t.ProgrammedDepartureTime), ProgrammedArrivalTime = Store.Date(t.ProgrammedArrivalTime),
            Scales = t.TripScales.Select(s => new Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy.TripScale
            {
                TripId = s.TripId, CheckPointId = s.CheckPointId, CheckPointName = s.CheckPointName, ScaleOrder = s.ScaleOrder,
                ProgrammedArrivalTime = Text(s.ProgrammedArrivalTime), ProgrammedDepartureTime = Text(s.ProgrammedDepartureTime), RealArrivalTime = Text(s.RealArrivalTime),
                OperatingStatusId = s.OperationStatusId, ExecutingStatusId = s.ExecutionStatusId, ExecutingStatusName = s.ExecutionStatusName,
                Latitude = s.Latitude, Longitude = s.Longitude
            }).ToArray()
        };

        static string Text(DateTime? date) => date.HasValue ? Store.Date(date.Value) : null;

        /// <summary>Null for an unknown vehicle; the odometer is the highest one its frames reported.</summary>
        public viewVehicleInfoGPSMobile GetVehicleSettings(int vehicleId, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId);
            return store.Query(
                "SELECT v.vehicle_id, v.display_name, v.plate, v.seconds_timespan, MAX(v.current_odometer, COALESCE((SELECT MAX(odometer) FROM frames f WHERE f.vehicle_id = v.vehicle_id), 0)), " +
                "v.max_speed, v.fleet_id, v.fleet_name FROM vehicles v WHERE v.vehicle_id = @p0",
                r => new viewVehicleInfoGPSMobile
                {
                    vehicleId = r.GetInt32(0), displayName = r.GetString(1), plate = r.GetString(2), secondsTimespan = r.GetInt32(3),
                    currentOdometer = Convert.ToInt32(r.GetDouble(4)), maxSpeed = r.GetInt32(5), fleetId = r.GetInt32(6), fleetName = r.GetString(7)
                }, vehicleId).FirstOrDefault();
        }

        public viewModemModelEventMapping[] GetEventTypeModemModelId(int modemModelId, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId);
            return store.Query("SELECT alias, event_mapping_id, event_type_id, event_type_name, modem_model_id FROM modem_event_mappings WHERE modem_model_id = @p0 ORDER BY event_mapping_id",
                r => new viewModemModelEventMapping
                {
                    alias = r.GetString(0), eventMappingId = r.GetInt32(1), eventTypeId = r.GetInt32(2), eventTypeName = r.GetString(3), modemModelId = r.GetInt32(4)
                }, modemModelId).ToArray();
        }

        public string RegisterMobileDeviceInfo(string imei, int vehicleId, string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            if (store.Scalar("SELECT 1 FROM vehicles WHERE vehicle_id = @p0", vehicleId) == null) return $"El vehículo {vehicleId} no existe.";
            if (string.IsNullOrWhiteSpace(imei)) return "El dispositivo no tiene IMEI.";
            store.Execute("INSERT OR REPLACE INTO devices (imei, vehicle_id, user_name, registered_utc) VALUES (@p0, @p1, @p2, @p3)",
                imei, vehicleId, user, Store.Date(DateTime.UtcNow));
            return "";
        }

        /// <summary>
        /// 0 when the frame is stored (or was already); -1 when it can't be read or names no known
        /// vehicle. Event 69 (start of tracking) starts the vehicle's programmed trip of the day
        /// nearest the frame's time and 70 (end of tracking) finishes its running trip.
        /// </summary>
        public int SaveTracking(string locationFrameJson, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId);
            if (!TripService.TryRead(locationFrameJson, out LocationFrame frame, out _)) return -1;
            if (store.Scalar("SELECT 1 FROM vehicles WHERE vehicle_id = @p0", frame.VehicleId) == null) return -1;
            store.Execute("INSERT OR IGNORE INTO frames (imei, location_frame_id, vehicle_id, event_type_code, date_time_utc, gps_status, latitude, longitude, address, altitude, speed, odometer, heading, engine_status, extended_info, received_utc) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                frame.ModemImei ?? "", frame.LocationFrameId ?? "", frame.VehicleId, frame.EventTypeCode, Store.Date(frame.DateTimeUTC), frame.GpsStatus ? 1 : 0,
                frame.Latitude, frame.Longitude, frame.Address, frame.Altitude, frame.Speed, frame.Odometer, frame.Heading, frame.EngineStatus ? 1 : 0,
                frame.ExtendedInfo, Store.Date(DateTime.UtcNow));
            string local = Store.Date(frame.DateTimeUTC.ToLocalTime());
            if (frame.EventTypeCode == "69")
            {
                store.Execute("UPDATE trips SET operating_status_id = 2, real_departure = @p1 WHERE trip_id = (SELECT trip_id FROM trips WHERE vehicle_id = @p0 AND operating_status_id = 1 AND date(programmed_departure) = date(@p1) ORDER BY abs(julianday(programmed_departure) - julianday(@p1)) LIMIT 1)",
                    frame.VehicleId, local);
            }
            else if (frame.EventTypeCode == "70")
            {
                store.Execute("UPDATE trips SET operating_status_id = 4, real_arrival = @p1 WHERE vehicle_id = @p0 AND operating_status_id = 2", frame.VehicleId, local);
            }
            return 0;
        }
    }
}
