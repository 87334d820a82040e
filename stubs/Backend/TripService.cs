// Stand-in of the app's back end: the trip service (IPrisarixTripService). Each method has the
// signature of the app's client method of the same name; queries answer from the store for the
// token's user, saves store what was sent.
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.AppFacade.PrisarixTripProxy;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed class TripService
    {
        readonly Store store;
        readonly Sessions sessions;

        public TripService(Store store, Sessions sessions)
        {
            this.store = store;
            this.sessions = sessions;
        }

        public string AuthenticateUser(string userName, string password, int applicationId) =>
            sessions.SignIn(userName, password, applicationId);

        public viewDriver GetDriverInfo(string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            return store.Query("SELECT contact_id, first_name, last_name, identification, email, phone, mobile_number, customer_id, active FROM drivers WHERE identification = @p0",
                r => new viewDriver
                {
                    contactId = r.GetInt32(0), firstName = r.GetString(1), lastName = r.GetString(2),
                    fullName = r.GetString(1) + " " + r.GetString(2), identification = r.GetString(3),
                    email = r.GetString(4), phone = r.GetString(5), mobileNumber = r.GetString(6),
                    customerId = r.GetInt32(7), active = r.GetInt32(8) == 1
                }, user).FirstOrDefault();
        }

        public viewUserPermissions[] GetUserPermissions(string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            return store.Query("SELECT module_id, module_name, controller_name FROM user_modules WHERE user_name = @p0 ORDER BY module_id",
                r => new viewUserPermissions { moduleId = r.GetInt32(0), moduleName = r.GetString(1), controllerName = r.GetString(2) }, user).ToArray();
        }

        public viewEventTypeInfo[] GetNewsTripEventTypes(string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            return store.Query("SELECT event_type_id, name, description, icon_name FROM event_types ORDER BY event_type_id",
                r => new viewEventTypeInfo { eventTypeId = r.GetInt32(0), name = r.GetString(1), description = r.GetString(2), iconName = r.GetString(3) }).ToArray();
        }

        public viewTripSummary GetTripSummary(int tripId, string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            return TripRecords.Compute(store, tripId) ?? throw new ServiceFault($"El viaje {tripId} no existe. Tipo: NotFoundException");
        }

        public viewActivePoint[] GetRouteTemplatePoints(int templateId, string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            return store.Query("SELECT check_point_id, name, radius, longitude, latitude FROM route_points WHERE template_id = @p0 ORDER BY seq",
                r => new viewActivePoint
                {
                    checkPointId = r.GetInt32(0), name = r.GetString(1), radius = r.GetInt32(2),
                    geoText = FormattableString.Invariant($"POINT ({r.GetDouble(3)} {r.GetDouble(4)})")
                }, templateId).ToArray();
        }

        public string GetAppSettings(string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            // The terms count as accepted for a user whose acceptance is logged.
            return JsonConvert.SerializeObject(store.Query("SELECT setting_id, setting_name, CASE WHEN setting_name = 'HabeasDataAgreementAccepted' AND EXISTS " +
                "(SELECT 1 FROM habeas_log WHERE user_name = @p1 AND application_id = @p0) THEN '1' ELSE setting_value END FROM app_settings WHERE application_id = @p0 ORDER BY setting_id",
                r => new AppSettings { SettingId = r.GetInt32(0), SettingName = r.GetString(1), SettingValue = r.GetString(2) }, applicationId, user));
        }

        public string GetLogisticEventTypes(string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            return JsonConvert.SerializeObject(store.Query("SELECT event_type_id, event_type_name, max_allowed_duration, operation_type_id, operation_type_name, description, is_unique_by_trip FROM logistic_event_types",
                r => new LogisticEventType
                {
                    EventTypeId = r.GetInt32(0), EventTypeName = r.GetString(1), MaxAllowedDuration = r.GetInt32(2),
                    OperationTypeId = r.GetInt32(3), OperationTypeName = r.GetString(4), Description = r.GetString(5), IsUniqueByTrip = r.GetInt32(6) == 1
                }));
        }

        public string GetUserForms(string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            return JsonConvert.SerializeObject(store.Query(
                "SELECT f.form_id, f.application_id, f.customer_id, f.name, f.title, f.description, f.queryable, f.storage_table_name FROM forms f JOIN user_forms u ON u.form_id = f.form_id WHERE u.user_name = @p0 AND f.application_id = @p1 ORDER BY f.form_id",
                r => new UsersPermissionForms
                {
                    FormId = r.GetInt32(0), ApplicationId = r.GetInt32(1), CustomerId = r.GetInt32(2), Name = r.GetString(3),
                    Title = r.GetString(4), Description = r.GetString(5), Queryable = r.GetInt32(6) == 1, StorageTableName = r.GetString(7)
                }, user, applicationId));
        }

        public string GetDataFormFields(int formId, string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            return JsonConvert.SerializeObject(store.Query(
                "SELECT field_id, field_name, field_display_name, description, data_type_id, is_required, input_enabled, default_value, min_value, max_value FROM form_fields WHERE form_id = @p0 ORDER BY field_id",
                r => new Fenrevo.Prisarix.MobileApps.Dto.DataFormField
                {
                    FieldId = r.GetInt32(0), FieldName = r.GetString(1), FieldDisplayName = r.GetString(2), Description = r.GetString(3),
                    DataTypeId = r.GetInt32(4), IsRequired = r.GetInt32(5) == 1, InputEnabled = r.GetInt32(6) == 1,
                    DefaultValue = r[7] as string, MinValue = r[8] as string, MaxValue = r[9] as string, FormId = formId
                }, formId));
        }

        public string GetFormFieldDataSource(string fieldName, int formId, string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            return JsonConvert.SerializeObject(store.Query(
                "SELECT i.item_key, i.item_value FROM list_items i JOIN form_fields f ON f.field_id = i.field_id WHERE f.form_id = @p0 AND f.field_name = @p1 ORDER BY i.item_key",
                r => new DropDownListItem { Key = r.GetInt32(0), Value = r.GetString(1) }, formId, fieldName ?? ""));
        }

        /// <summary>Stored once per (form, partition key, row key): a form sent again replaces itself.</summary>
        public string SaveFormData(string jsonFormData, string partitionKey, string rowKey, int formId, string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            if (store.Scalar("SELECT 1 FROM forms WHERE form_id = @p0", formId) == null) return $"El formulario {formId} no existe.";
            if (!TryRead(jsonFormData, out JToken _, out string error)) return error;
            store.Execute("INSERT OR REPLACE INTO form_data (form_id, partition_key, row_key, user_name, json_form_data, received_utc) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                formId, partitionKey ?? "", rowKey ?? "", user, jsonFormData, Store.Date(DateTime.UtcNow));
            return "";
        }

        public string SaveTripNews(string tripNewsJson, string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            if (!TryRead(tripNewsJson, out TripNews news, out string error)) return error;
            store.Execute("INSERT OR REPLACE INTO trip_news (user_name, date_time_ticks, save_date, event_type_id, event_value, event_detail, vehicle_name, received_utc) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                user, news.DateTimeTicks ?? "", Store.Date(news.SaveDate), news.EventTypeId, news.EventValue, news.EventDetail, news.VehicleName, Store.Date(DateTime.UtcNow));
            return "";
        }

        public string SaveLogisticEventLog(string logisticEventLogJson, string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            if (!TryRead(logisticEventLogJson, out LogisticEventLog log, out string error)) return error;
            if (store.Scalar("SELECT 1 FROM trips WHERE trip_id = @p0", log.TripId) == null) return $"El viaje {log.TripId} no existe.";
            store.Execute("INSERT OR REPLACE INTO logistic_event_logs (trip_id, event_type_id, created_date_utc, start_time, end_time, comment, latitude, longitude, status_code, user_name, received_utc) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                log.TripId, log.EventTypeId, Store.Date(log.CreatedDateUtc), Store.Date(log.StartTime), log.EndTime.HasValue ? Store.Date(log.EndTime.Value) : null,
                log.Comment, log.Latitude, log.Longitude, log.StatusCode, user, Store.Date(DateTime.UtcNow));
            return "";
        }

        public string SaveFormStatusDriver(string driverWorkTimeJson, string userName, string userToken, int applicationId)
        {
            sessions.UserOf(userToken, applicationId, userName);
            if (!TryRead(driverWorkTimeJson, out DriverWorkTime work, out string error)) return error;
            store.Execute("INSERT INTO driver_work_time (driver_id, driver_full_name, identification, work_date_time, action_type, latitude, longitude, altitude, comment, save_date, received_utc) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                work.DriverId, work.DriverFullName, work.Identification, Store.Date(work.WorkDateTime), work.ActionType ? 1 : 0,
                work.Latitude, work.Longitude, work.Altitude, work.Comment, Store.Date(work.SaveDate), Store.Date(DateTime.UtcNow));
            return "";
        }

        /// <summary>The driver's latest work time entry; all three values are text, empty when there is none.</summary>
        public string GetFormStatusDriver(string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            var last = store.Query("SELECT action_type, identification, comment FROM driver_work_time WHERE identification = @p0 ORDER BY work_date_time DESC, id DESC LIMIT 1",
                r => new { ActionType = r.GetInt32(0) == 1 ? "True" : "False", Identification = r.GetString(1), Comment = r[2] as string ?? "" }, user).FirstOrDefault();
            return JsonConvert.SerializeObject(last ?? new { ActionType = "", Identification = "", Comment = "" });
        }

        public string SaveHabeasDataAgreementLog(string deviceId, string userName, string userToken, int applicationId)
        {
            string user = sessions.UserOf(userToken, applicationId, userName);
            store.Execute("INSERT INTO habeas_log (user_name, device_id, application_id, accepted_utc) VALUES (@p0, @p1, @p2, @p3)",
                user, deviceId, applicationId, Store.Date(DateTime.UtcNow));
            return "";
        }

        internal static bool TryRead<T>(string json, out T value, out string error) where T : class
        {
            try
            {
                value = JsonConvert.DeserializeObject<T>(json ?? "");
                error = value == null ? "No se recibieron datos." : null;
            }
            catch (JsonException e)
            {
                value = null;
                error = "JSON inválido: " + e.Message;
            }
            return error == null;
        }
    }
}
