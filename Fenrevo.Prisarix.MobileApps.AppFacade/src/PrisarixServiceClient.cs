/*
 * Turns the app's requests into back-end calls and maps the answers into the app's DTOs. Many
 * operations take a new SOAP proxy and the session's user, token and application id through static
 * properties read at each call. They invoke the trip or monitoring service, then either
 * deserialize a JSON string into a list or copy proxy fields into a DTO, replacing missing numbers
 * with zero. Most methods ending in Async run on the thread pool through RunAsync;
 * SaveTrackingAsync uses Task.Run directly, while GetFormStatusDriverAsync and
 * GetPassengerInfoByUserAsync block. On failure, each method either rethrows, returns null,
 * returns an error message or returns a status code, and the two REST queries go through Query,
 * which returns the HTTP status next to the body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixMonitoringProxy;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.GeoReferenceModel;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Newtonsoft.Json;
using TripInfo = Fenrevo.Prisarix.MobileApps.Dto.TripModel.TripInfo;
using TripScale = Fenrevo.Prisarix.MobileApps.Dto.TripModel.TripScale;

namespace Fenrevo.Prisarix.MobileApps.AppFacade
{
    /// <summary>
    /// Fachada de los servicios del back end: SOAP de viajes y de monitoreo, y REST de consultas.
    /// Las llamadas que no reciben usuario, token o aplicación usan los de la sesión guardada.
    /// Las tareas que fallan lo hacen con un AggregateException que contiene el error del servicio
    /// (WebException o SoapException), que es lo que esperan quienes las llaman.
    /// </summary>
    public class PrisarixServiceClient
    {
        /// <summary>
        /// Expression-bodied, so each access builds a new proxy with its default Url. No proxy
        /// instance is shared between calls or threads.
        /// </summary>
        private static PrisarixTripService TripService => new PrisarixTripService();

        private static PrisarixMonitoringService MonitoringService => new PrisarixMonitoringService();

        /// <summary>
        /// Read from SessionData on every access, so a later call sees changed session values. A
        /// lambda run by RunAsync reads them on the worker thread when it executes, not when the
        /// task is created.
        /// </summary>
        private static string UserName => SessionData.UserName;

        private static string UserToken => SessionData.UserToken;

        /// <summary>
        /// AuthenticateUser sends this value too, so the session's application id is read even
        /// before any token exists.
        /// </summary>
        private static int ApplicationId => SessionData.ApplicationId;

        /// <summary>
        /// Retorna el token de la sesión. Un usuario o clave inválidos dejan el mensaje del servidor en
        /// exceptionMsg y retornan null; un error de conexión deja su mensaje en exceptionMsg y se relanza.
        /// </summary>
        public string AuthenticateUser(string userName, string password, out string exceptionMsg)
        {
            // An out parameter must be set on every path. Starting it empty means a successful
            // login, or an exception other than the two caught below, leaves no message.
            exceptionMsg = string.Empty;
            try
            {
                // The token is only returned to the caller; this method does not save it in the
                // session.
                return TripService.AuthenticateUser(userName, password, ApplicationId);
            }
            catch (SoapException ex)
            {
                // A SOAP fault becomes a null token together with the server's message, so the
                // caller does not have to catch it.
                exceptionMsg = ex.Message;
                return null;
            }
            catch (WebException ex)
            {
                // A transport failure also records its message, but is then rethrown with its
                // original stack. This lets the caller tell a lost connection from rejected
                // credentials.
                exceptionMsg = ex.Message;
                throw;
            }
        }

        public Task<PrisarixTripProxy.viewDriver> GetDriverInfoAsync()
        {
            // Returns the proxy's own viewDriver type with no mapping into a DTO, so callers
            // depend directly on the proxy class.
            return RunAsync(() => TripService.GetDriverInfo(UserName, UserToken, ApplicationId));
        }

        public Task<IEnumerable<AppSettings>> GetAppSettingsAsync()
        {
            // The service sends settings as JSON text. FromJson turns null or empty text into an
            // empty sequence, while malformed JSON faults the task.
            return RunAsync(() => FromJson<AppSettings>(TripService.GetAppSettings(UserName, UserToken, ApplicationId)));
        }

        public Task<IEnumerable<LogisticEventType>> GetLogisticEventTypeAsync()
        {
            return RunAsync(() => FromJson<LogisticEventType>(TripService.GetLogisticEventTypes(UserName, UserToken, ApplicationId)));
        }

        public Task<IEnumerable<UsersPermissionForms>> GetUserFormsAsync()
        {
            return RunAsync(() => FromJson<UsersPermissionForms>(TripService.GetUserForms(UserName, UserToken, ApplicationId)));
        }

        public Task<IEnumerable<Dto.DataFormField>> GetDataFormFieldsAsync(int formId)
        {
            // The form id goes first, matching the proxy's parameter order, followed by the
            // session's user, token and application id.
            return RunAsync(() => FromJson<Dto.DataFormField>(TripService.GetDataFormFields(formId, UserName, UserToken, ApplicationId)));
        }

        public IEnumerable<DropDownListItem> GetFormFieldDataSource(string fieldName, int formId)
        {
            // Synchronous, unlike its neighbours: it blocks the calling thread, and any SOAP or
            // JSON error reaches the caller unwrapped.
            return FromJson<DropDownListItem>(TripService.GetFormFieldDataSource(fieldName, formId, UserName, UserToken, ApplicationId));
        }

        /// <summary>
        /// Viajes del conductor con salida programada entre las dos fechas, con sus escalas.
        /// </summary>
        public Task<List<TripInfo>> GetTripsAsync(DateTime initialDate, DateTime finalDate)
        {
            // A missing Trips1 array gives an empty list instead of an error. ToList inside the
            // lambda makes the mapping, including every date parse in ToTripInfo, run on the
            // worker thread, so a bad date faults the task.
            return RunAsync(() => (MonitoringService.GetTripsByUser(UserName, initialDate, finalDate, UserToken, ApplicationId).Trips1 ?? new Trip[0])
                .Select(ToTripInfo).ToList());
        }

        public Task<IEnumerable<EventType>> GetNewsTripEventTypesAsync()
        {
            // Select without ToList returns a lazy sequence: only the SOAP call happens inside the
            // task. The field copying runs each time the caller enumerates the result.
            return RunAsync(() => TripService.GetNewsTripEventTypes(UserName, UserToken, ApplicationId)
                .Select(e => new EventType { EventTypeId = e.eventTypeId, Name = e.name, Description = e.description, IconName = e.iconName }));
        }

        /// <summary>
        /// JSON {ActionType, Identification, Comment} de la última jornada del conductor. Si la consulta
        /// falla retorna las tres llaves vacías, pues quien la llama las lee siempre.
        /// </summary>
        public string GetFormStatusDriverAsync(string userName, string userToken, int applicationId)
        {
            try
            {
                // Uses the token and application id passed in, not the session's, so it works with
                // credentials that are not yet in SessionData.
                return TripService.GetFormStatusDriver(userName, userToken, applicationId);
            }
            catch (Exception)
            {
                // Any failure, including a lost connection, yields the object with ActionType,
                // Identification and Comment all set to empty strings.
                return JsonConvert.SerializeObject(new { ActionType = "", Identification = "", Comment = "" });
            }
        }

        public Task<TripSummary> GetTripSummaryAsync(int tripId, int applicationId)
        {
            return RunAsync(() =>
            {
                // Mixes the session's user and token with the caller's application id instead of
                // the session one.
                var summary = TripService.GetTripSummary(tripId, UserName, UserToken, applicationId);
                // A null summary gives a null result rather than a fault. If the distance is
                // fractional, Convert.ToInt32 rounds it to the nearest whole number with halves
                // going to the even number, so 12.5 becomes 12 and 13.5 becomes 14; a missing
                // distance becomes 0.
                return summary == null ? null : new TripSummary
                {
                    TraveledDistance = Convert.ToInt32(summary.traveledDistance ?? 0),
                    AverageSpeed = summary.averageSpeed,
                    Speedings = summary.speedings,
                    IdleLogs = summary.idleLogs,
                    MovingTime = summary.movingTime ?? 0,
                    IgnitionTime = summary.ignitionTime ?? 0,
                    AbruptAccelerations = summary.abruptAccelerations,
                    AbruptBrakings = summary.abruptBrakings
                };
            });
        }

        public IEnumerable<UserPermissionSetting> GetUserPermissions()
        {
            // ToList forces the mapping now, so both the SOAP call and the copying finish before
            // this method returns, and errors reach the caller directly.
            return TripService.GetUserPermissions(UserName, UserToken, ApplicationId)
                .Select(p => new UserPermissionSetting { ModuleId = p.moduleId, ModuleName = p.moduleName, ControllerName = p.controllerName })
                .ToList();
        }

        /// <summary>
        /// Retorna null si el vehículo no tiene configuración o la consulta falla.
        /// </summary>
        public VehicleSettings GetVehicleSettings(int vehicleId, string userToken, int applicationId)
        {
            try
            {
                // Token and application id come from the arguments; no user name is part of this
                // request.
                var vehicle = MonitoringService.GetVehicleSettings(vehicleId, userToken, applicationId);
                // A missing secondsTimespan becomes 0; the display name, odometer and plate are
                // copied as they are.
                return vehicle == null ? null : new VehicleSettings
                {
                    SecondsTimespan = vehicle.secondsTimespan ?? 0,
                    DisplayName = vehicle.displayName,
                    CurrentOdometer = vehicle.currentOdometer,
                    Plate = vehicle.plate
                };
            }
            catch (Exception)
            {
                // Every exception is swallowed here, so a null result means either that no
                // settings exist or that the call failed.
                return null;
            }
        }

        public IEnumerable<ModemModelEventMapping> GetEventTypeModemModelId(int modemModelId, string userToken, int applicationId)
        {
            // The SOAP call runs at once on the caller's thread, but each item is mapped only when
            // the result is enumerated.
            return MonitoringService.GetEventTypeModemModelId(modemModelId, userToken, applicationId)
                .Select(m => new ModemModelEventMapping
                {
                    Alias = m.alias,
                    EventMappingId = m.eventMappingId,
                    EventTypeId = m.eventTypeId,
                    EventTypeName = m.eventTypeName,
                    ModemModelId = m.modemModelId
                });
        }

        /// <summary>
        /// Retorna vacío si el dispositivo quedó registrado en el vehículo; si no, el mensaje de error.
        /// </summary>
        public string RegisterMobileDeviceInfo(string imei, int vehicleId, string userName, string userToken, int applicationId)
        {
            try
            {
                // Passes the service's reply through unchanged; an empty string means the device
                // is now linked to the vehicle.
                return MonitoringService.RegisterMobileDeviceInfo(imei, vehicleId, userName, userToken, applicationId);
            }
            catch (Exception ex)
            {
                // Local and transport exceptions use the same string channel as a rejection from
                // the server, so a non-empty result covers both cases.
                return ex.Message;
            }
        }

        /// <summary>
        /// 0 si el servidor guardó la trama; -2 (LocationFrameStatus.ERROR_COMMUNICATION) si no hubo
        /// conexión; -1 ante cualquier otro error.
        /// </summary>
        public int SaveTracking(LocationFrame frame, string userToken, int applicationId)
        {
            try
            {
                // The frame is serialized with Newtonsoft defaults, so the JSON property names
                // follow the DTO's own properties.
                return MonitoringService.SaveTracking(JsonConvert.SerializeObject(frame), userToken, applicationId);
            }
            catch (WebException)
            {
                // WebException has to be caught before the general handler. It marks a
                // communication failure, which the caller sees as a different code from a rejected
                // frame.
                return LocationFrameStatus.ERROR_COMMUNICATION;
            }
            catch (Exception)
            {
                // SOAP faults, serialization errors and any other exception share -1 with a
                // refusal from the server.
                return -1;
            }
        }

        public Task<int> SaveTrackingAsync(LocationFrame frame, string userToken, int applicationId)
        {
            // SaveTracking turns its exceptions into status codes, so this task ends with 0, -1 or
            // the communication code instead of faulting, and needs no RunAsync wrapping.
            return Task.Run(() => SaveTracking(frame, userToken, applicationId));
        }

        /// <summary>
        /// Retorna vacío si el servidor guardó el evento; si no, el mensaje de error.
        /// </summary>
        public string SaveLogisticEvenLog(LogisticEventLog logisticEventLog, int applicationId)
        {
            // Sends the session's user and token with the caller's application id, and exception
            // text comes back as the result string.
            return SaveOrMessage(() => TripService.SaveLogisticEventLog(JsonConvert.SerializeObject(logisticEventLog), UserName, UserToken, applicationId));
        }

        /// <summary>
        /// Retorna vacío si el servidor guardó la novedad; si no, el mensaje de error.
        /// </summary>
        public string SaveTripNews(TripNews tripNews, int applicationId)
        {
            return SaveOrMessage(() => TripService.SaveTripNews(JsonConvert.SerializeObject(tripNews), UserName, UserToken, applicationId));
        }

        public string SaveFormStatusDriver(DriverWorkTime driverWorkTime)
        {
            // Not wrapped in SaveOrMessage, so exceptions propagate to the caller while a refusal
            // from the server comes back as returned text.
            return TripService.SaveFormStatusDriver(JsonConvert.SerializeObject(driverWorkTime), UserName, UserToken, ApplicationId);
        }

        /// <summary>
        /// Lanza la excepción del servicio si no se pudo registrar la aceptación.
        /// </summary>
        public string SaveHabeasDataAgreementLog(string deviceId)
        {
            return TripService.SaveHabeasDataAgreementLog(deviceId, UserName, UserToken, ApplicationId);
        }

        /// <summary>
        /// Ruta de la plantilla: sus puntos en orden.
        /// </summary>
        public Route GetRouteTemplateInfo(int templateId, int applicationId)
        {
            // Synchronous; a SOAP or connection error propagates to the caller.
            var points = TripService.GetRouteTemplatePoints(templateId, UserName, UserToken, applicationId);
            // Points keep the service's order. Each geoText goes through LocationPoint.Parse, and
            // a null result is passed through by WithName and then dropped by Where, so the list
            // can be shorter than the array.
            return new Route
            {
                RouteId = templateId,
                RoutePoints = points.Select(p => WithName(LocationPoint.Parse(p.geoText), p.name)).Where(p => p != null).ToList()
            };
        }

        /// <summary>
        /// Viajes de vehículos con rastreo móvil del usuario del token, y el estado HTTP de la consulta
        /// (los viajes son null si no es OK).
        /// </summary>
        public Tuple<List<TripInfo>, HttpStatusCode> GetMobileTrackingTrips(string userToken, int applicationId)
        {
            return Query<List<TripInfo>>("GetMobileTrackingTrips", userToken, applicationId);
        }

        public Tuple<TripPassengerInfoResponse, HttpStatusCode> GetPassengerInfoByUserAsync(string userToken, int applicationId)
        {
            // Blocks the calling thread and returns the same value-and-status pair as
            // GetMobileTrackingTrips.
            return Query<TripPassengerInfoResponse>("GetPassengerInfoByUser", userToken, applicationId);
        }

        private static Tuple<T, HttpStatusCode> Query<T>(string operation, string userToken, int applicationId)
        {
            // The URL is the base address, then the query path, the operation name and a query
            // string. For operation GetMobileTrackingTrips, token "a b" and application id 3, the
            // tail is GetMobileTrackingTrips?userToken=a%20b&applicationId=3; a null token is sent
            // as an empty value.
            var url = string.Format("{0}{1}{2}?userToken={3}&applicationId={4}", PrisarixRestServiceClient.PRISARIX_SERVICE,
                PrisarixRestServiceClient.QUERY_SERVICE, operation, Uri.EscapeDataString(userToken ?? ""), applicationId);
            try
            {
                // GetResponse throws a WebException for error statuses such as 401 or 500, so this
                // path runs for successful responses. The using blocks dispose both the response
                // and the reader.
                using (var response = (HttpWebResponse)WebRequest.Create(url).GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    // The whole body is read and deserialized into T; a body of null gives a null
                    // value next to the success status.
                    return Tuple.Create(JsonConvert.DeserializeObject<T>(reader.ReadToEnd()), response.StatusCode);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                // The filter matches only failures that carry an HTTP response and returns the
                // default of T with that status. Failures without a response, such as a DNS error
                // or a timeout, fail the filter and propagate.
                return Tuple.Create(default(T), response.StatusCode);
            }
        }

        /// <summary>
        /// Corre la llamada fuera del hilo que espera; si falla, la tarea falla con un AggregateException
        /// que contiene el error, y así lo recibe también quien la espera con await.
        /// </summary>
        private static Task<T> RunAsync<T>(Func<T> call)
        {
            // Task.Run over a Func gives a Task of T. Because the error is wrapped again below,
            // Wait or Result show this AggregateException nested inside the task's own one. Await
            // removes one level and throws this AggregateException, whose InnerException is the
            // service error.
            return Task.Run(() =>
            {
                try
                {
                    return call();
                }
                catch (Exception ex)
                {
                    throw new AggregateException(ex);
                }
            });
        }

        private static string SaveOrMessage(Func<string> save)
        {
            try
            {
                // Empty text is returned only when save itself returned it; any exception is
                // reduced to its message.
                return save();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private static IEnumerable<T> FromJson<T>(string json)
        {
            // JsonConvert returns null for empty text and for the literal null, and both become an
            // empty list. Malformed JSON throws a Newtonsoft exception.
            return JsonConvert.DeserializeObject<List<T>>(json ?? "") ?? new List<T>();
        }

        private static LocationPoint WithName(LocationPoint point, string name)
        {
            // A null point is passed through unchanged so the caller's Where can drop it; a parsed
            // point takes the template point's name.
            if (point != null)
            {
                point.Name = name;
            }
            return point;
        }

        private static DateTime? ToDate(string text)
        {
            // Null or empty text means no date. Other text is parsed with the invariant culture,
            // so the device's regional settings do not change the result, and text that cannot be
            // parsed throws a FormatException.
            return string.IsNullOrEmpty(text) ? (DateTime?)null : DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        private static TripInfo ToTripInfo(Trip trip)
        {
            // InternalOperatingStatusId starts as a copy of OperatingStatusId. Missing numbers
            // become 0, missing trip times become DateTime.MinValue, and scale times stay
            // nullable. Each scale gets the parent's TripId, keeps the service's order and stores
            // its OperatingStatusId as OperationStatusId; a null Scales array gives an empty list.
            return new TripInfo
            {
                TripId = trip.TripId,
                TripDisplayName = trip.TripDisplayName,
                ExternalCode = trip.ExternalCode,
                FleetId = trip.FleetId,
                FleetName = trip.FleetName,
                DeparturePointId = trip.DeparturePointId,
                DeparturePointName = trip.DeparturePointName,
                ArrivalPointId = trip.ArrivalPointId,
                ArrivalPointName = trip.ArrivalPointName,
                VehicleId = trip.VehicleId ?? 0,
                VehicleName = trip.VehicleName,
                DriverId = trip.DriverId ?? 0,
                DriverIdentification = trip.DriverIdentification,
                DriverFullName = trip.DriverFullName,
                OperatingStatusId = trip.OperatingStatusId,
                InternalOperatingStatusId = trip.OperatingStatusId,
                OperatingStatusName = trip.OperatingStatusName,
                ExecutingStatusId = trip.ExecutingStatusId,
                ExecutingStatusName = trip.ExecutingStatusName,
                TripRouteTemplateId = trip.TripRouteTemplateId,
                TripRouteTemplateName = trip.TripRouteTemplateName,
                TripTypeId = trip.TripTypeId,
                TripTypeName = trip.TripTypeName,
                OperationTypeId = trip.OperationTypeId ?? 0,
                OperationTypeName = trip.OperationTypeName,
                TimespanMinutes = trip.TimespanMinutes ?? 0,
                TripExtendedInfo = trip.TripExtendedInfo,
                DeviceId = trip.DeviceId,
                IsGpsMobileVehicle = trip.IsGpsMobileVehicle,
                ProgrammedDepartureTime = ToDate(trip.ProgrammedDepartureTime) ?? DateTime.MinValue,
                ProgrammedArrivalTime = ToDate(trip.ProgrammedArrivalTime) ?? DateTime.MinValue,
                TraveledDistance = Convert.ToInt32(trip.TraveledDistance ?? 0),
                AverageSpeed = trip.AverageSpeed ?? 0,
                IgnitionTime = trip.IgnitionTime ?? 0,
                MovingTime = trip.MovingTime ?? 0,
                Speedings = trip.Speedings ?? 0,
                AbruptBrakings = trip.AbruptBrakings ?? 0,
                AbruptAccelerations = trip.AbruptAccelerations ?? 0,
                IdleLogs = trip.IdleLogs ?? 0,
                TripScales = (trip.Scales ?? new PrisarixMonitoringProxy.TripScale[0]).Select(s => new TripScale
                {
                    TripId = trip.TripId,
                    CheckPointId = s.CheckPointId,
                    CheckPointName = s.CheckPointName,
                    ScaleOrder = s.ScaleOrder,
                    ProgrammedArrivalTime = ToDate(s.ProgrammedArrivalTime),
                    ProgrammedDepartureTime = ToDate(s.ProgrammedDepartureTime),
                    RealArrivalTime = ToDate(s.RealArrivalTime),
                    OperationStatusId = s.OperatingStatusId,
                    ExecutionStatusId = s.ExecutingStatusId,
                    ExecutionStatusName = s.ExecutingStatusName,
                    Latitude = s.Latitude,
                    Longitude = s.Longitude
                }).ToList()
            };
        }
    }
}
