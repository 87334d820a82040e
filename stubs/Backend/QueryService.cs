// Stand-in of the app's back end: the REST query service (PrisarixQueryService.svc/rest/) and the
// icon files of the storage account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Fenrevo.Prisarix.MobileApps.Dto.Routegram;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed class QueryService
    {
        readonly Store store;
        readonly Sessions sessions;

        public QueryService(Store store, Sessions sessions)
        {
            this.store = store;
            this.sessions = sessions;
        }

        public void Serve(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string operation = context.Request.Url.Segments.Last();
            int.TryParse(query["applicationId"], out int applicationId);
            object result;
            try
            {
                string user = sessions.UserOf(query["userToken"], applicationId, query["userName"]);
                switch (operation)
                {
                    case "GetRoutegramWithIcons": result = JsonConvert.SerializeObject(Routegram(user)); break;
                    case "GetMobileTrackingTrips":
                        result = TripRecords.Load(store, sessions.DriverOf(user), "t.is_gps_mobile = 1 AND t.operating_status_id <> 3"); break;
                    case "GetPassengerInfoByUser": result = new { IdLogIn = sessions.SessionIdOf(query["userToken"]) }; break;
                    default: BackendServer.Write(context.Response, 404, "text/plain", "Operación desconocida: " + operation); return;
                }
            }
            catch (ServiceFault fault)
            {
                BackendServer.Write(context.Response, 401, "text/plain", fault.Message);
                return;
            }
            BackendServer.Write(context.Response, 200, "application/json", JsonConvert.SerializeObject(result));
        }

        /// <summary>Check points of the route templates of the user's trips, with the icons they use.</summary>
        CheckPointData Routegram(string user)
        {
            var features = store.Query(
                "SELECT c.name, c.color, c.icon_name, c.template_id, c.radius, c.check_point_type_id, c.geometry_type, c.coordinates FROM checkpoints c " +
                "WHERE c.template_id IN (SELECT t.route_template_id FROM trips t JOIN drivers d ON d.contact_id = t.driver_id WHERE d.identification = @p0) ORDER BY c.check_point_id",
                r => new Feature
                {
                    type = "Feature",
                    geometry = new Geometry { type = r.GetString(6), coordinates = JToken.Parse(r.GetString(7)) },
                    properties = new Properties
                    {
                        name = r.GetString(0), color = r.GetString(1), iconName = r.GetString(2), TemplateId = r.GetInt32(3),
                        Radius = r.GetInt32(4), CheckPointTypeId = r.GetInt32(5)
                    }
                }, user);
            var icons = new HashSet<string>(features.Select(f => f.properties.iconName));
            return new CheckPointData
            {
                images = store.Query("SELECT icon_name, png_base64 FROM icons ORDER BY icon_name", r => new Images { iconName = r.GetString(0), iconData = r.GetString(1) })
                    .Where(i => icons.Contains(i.iconName)).ToArray(),
                points = new FeatureCollection { type = "FeatureCollection", features = features }
            };
        }

        /// <summary>GET /blob/{account}/{folder}/{icon}: the icon's PNG.</summary>
        public void ServeIcon(HttpListenerContext context)
        {
            string name = Uri.UnescapeDataString(context.Request.Url.Segments.Last());
            var data = (string)store.Scalar("SELECT png_base64 FROM icons WHERE icon_name = @p0", name);
            if (data == null) context.Response.StatusCode = 404;
            else BackendServer.Write(context.Response, "image/png", Convert.FromBase64String(data));
        }
    }
}
