// Stand-in of the app's back end: trips with their stops as stored, and the trip summary computed
// from the tracking frames stored for the trip's vehicle.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using viewTripSummary = Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy.viewTripSummary;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Backend
{
    static class TripRecords
    {
        const string TripColumns =
            "SELECT t.trip_id, t.display_name, t.external_code, t.fleet_id, t.fleet_name, t.departure_point_id, t.departure_point_name, " +
            "t.arrival_point_id, t.arrival_point_name, t.vehicle_id, v.display_name, t.driver_id, d.identification, d.first_name || ' ' || d.last_name, " +
            "t.operating_status_id, s.name, t.executing_status_id, t.executing_status_name, t.route_template_id, t.route_template_name, " +
            "t.trip_type_id, t.trip_type_name, t.operation_type_id, t.operation_type_name, t.timespan_minutes, t.device_id, t.is_gps_mobile, " +
            "t.extended_info, t.programmed_departure, t.programmed_arrival " +
            "FROM trips t JOIN vehicles v ON v.vehicle_id = t.vehicle_id JOIN drivers d ON d.contact_id = t.driver_id " +
            "JOIN operating_statuses s ON s.id = t.operating_status_id ";

        /// <summary>The driver's trips matching the condition (on the columns of TripColumns), with their stops in order.</summary>
        public static List<TripInfo> Load(Store store, int driverId, string condition, params object[] args)
        {
            var trips = store.Query(TripColumns + "WHERE t.driver_id = @p0 AND " + condition + " ORDER BY t.programmed_departure",
                Read, new object[] { driverId }.Concat(args).ToArray());
            foreach (var trip in trips)
            {
                trip.TripScales = store.Query(
                    "SELECT check_point_id, check_point_name, programmed_arrival, programmed_departure, real_arrival, real_departure, operating_status_id, " +
                    "scale_order, executing_status_id, executing_status_name, latitude, longitude FROM trip_scales WHERE trip_id = @p0 ORDER BY scale_order",
                    r => new TripScale
                    {
                        TripId = trip.TripId, CheckPointId = r.GetInt32(0), CheckPointName = r.GetString(1),
                        ProgrammedArrivalTime = Store.ParseDate(r[2]), ProgrammedDepartureTime = Store.ParseDate(r[3]),
                        RealArrivalTime = Store.ParseDate(r[4]), RealDepartureTime = Store.ParseDate(r[5]), OperationStatusId = r.GetInt32(6),
                        ScaleOrder = r.GetInt32(7), ExecutionStatusId = r.GetInt32(8), ExecutionStatusName = r.GetString(9),
                        Latitude = r.GetDouble(10), Longitude = r.GetDouble(11)
                    }, trip.TripId);
            }
            return trips;
        }

        static TripInfo Read(IDataRecord r) => new TripInfo
        {
            TripId = r.GetInt32(0), TripDisplayName = r.GetString(1), ExternalCode = r.GetString(2), FleetId = r.GetInt32(3), FleetName = r.GetString(4),
            DeparturePointId = r.GetInt32(5), DeparturePointName = r.GetString(6), ArrivalPointId = r.GetInt32(7), ArrivalPointName = r.GetString(8),
            VehicleId = r.GetInt32(9), VehicleName = r.GetString(10), DriverId = r.GetInt32(11), DriverIdentification = r.GetString(12), DriverFullName = r.GetString(13),
            OperatingStatusId = r.GetInt32(14), InternalOperatingStatusId = r.GetInt32(14), OperatingStatusName = r.GetString(15),
            ExecutingStatusId = r.GetInt32(16), ExecutingStatusName = r.GetString(17), TripRouteTemplateId = r.GetInt32(18), TripRouteTemplateName = r.GetString(19),
            TripTypeId = r.GetInt32(20), TripTypeName = r.GetString(21), OperationTypeId = r.GetInt32(22), OperationTypeName = r.GetString(23),
            TimespanMinutes = r.GetInt32(24), DeviceId = r[25] as string ?? "", IsGpsMobileVehicle = r.GetInt32(26) == 1, TripExtendedInfo = r[27] as string,
            ProgrammedDepartureTime = Store.ParseDate(r[28]).Value, ProgrammedArrivalTime = Store.ParseDate(r[29]).Value
        };

        sealed class Frame
        {
            public DateTime Time;
            public double Latitude, Longitude;
            public int Speed;
            public bool Engine;
        }

        /// <summary>
        /// Null for an unknown trip. The frames counted are those of the trip's vehicle from its real
        /// (else programmed) departure to its real arrival (now while it runs, else the programmed one).
        /// Moving and ignition times add up the gaps after frames with speed / engine on; a change of
        /// 15 km/h or more between frames at most 10 s apart is an abrupt acceleration or braking.
        /// </summary>
        public static viewTripSummary Compute(Store store, int tripId)
        {
            var trip = store.Query(
                "SELECT t.vehicle_id, v.max_speed, t.operating_status_id, COALESCE(t.real_departure, t.programmed_departure), t.real_arrival, t.programmed_arrival " +
                "FROM trips t JOIN vehicles v ON v.vehicle_id = t.vehicle_id WHERE t.trip_id = @p0",
                r => new
                {
                    VehicleId = r.GetInt32(0), MaxSpeed = r.GetInt32(1), From = Store.ParseDate(r[3]).Value,
                    To = Store.ParseDate(r[4]) ?? (r.GetInt32(2) == 2 ? DateTime.Now : Store.ParseDate(r[5]).Value)
                }, tripId).FirstOrDefault();
            if (trip == null) return null;
            var frames = store.Query(
                "SELECT date_time_utc, latitude, longitude, speed, engine_status FROM frames WHERE vehicle_id = @p0 AND date_time_utc BETWEEN @p1 AND @p2 ORDER BY date_time_utc",
                r => new Frame { Time = Store.ParseDate(r[0]).Value, Latitude = r.GetDouble(1), Longitude = r.GetDouble(2), Speed = r.GetInt32(3), Engine = r.GetInt32(4) == 1 },
                trip.VehicleId, Store.Date(trip.From.ToUniversalTime()), Store.Date(trip.To.ToUniversalTime()));

            double distance = 0, movingSeconds = 0, ignitionSeconds = 0;
            int accelerations = 0, brakings = 0;
            for (int i = 1; i < frames.Count; i++)
            {
                Frame a = frames[i - 1], b = frames[i];
                double seconds = (b.Time - a.Time).TotalSeconds;
                distance += Kilometres(a, b);
                if (a.Speed > 0) movingSeconds += seconds;
                if (a.Engine) ignitionSeconds += seconds;
                if (seconds <= 10 && b.Speed - a.Speed >= 15) accelerations++;
                if (seconds <= 10 && a.Speed - b.Speed >= 15) brakings++;
            }
            var moving = frames.Where(f => f.Speed > 0).ToList();
            return new viewTripSummary
            {
                tripId = tripId,
                traveledDistance = Math.Round(distance, 1),
                averageSpeed = moving.Count == 0 ? 0 : Math.Round(moving.Average(f => f.Speed), 1),
                speedings = frames.Count(f => f.Speed > trip.MaxSpeed),
                idleLogs = frames.Count(f => f.Engine && f.Speed == 0),
                movingTime = (int)Math.Round(movingSeconds / 60),
                ignitionTime = (int)Math.Round(ignitionSeconds / 60),
                abruptAccelerations = accelerations,
                abruptBrakings = brakings
            };
        }

        static double Kilometres(Frame a, Frame b)
        {
            const double radians = Math.PI / 180;
            double dLat = (b.Latitude - a.Latitude) * radians, dLon = (b.Longitude - a.Longitude) * radians;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a.Latitude * radians) * Math.Cos(b.Latitude * radians) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }
    }
}
