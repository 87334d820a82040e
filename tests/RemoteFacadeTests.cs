/*
 * Runs the app's service clients and TripFacade against the local back end and checks both what
 * they return and what the back end stored. Each test touches RemoteBackend.Store first, which
 * starts the server once and redirects the process proxy to it, and SignIn then registers a
 * session for the calls that take no token. Stored rows are read back with queries whose @p0 takes
 * the extra argument, and fresh GUIDs keep each test's rows apart in the shared store.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.AppFacade.Trips;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.Routegram;
using Fenrevo.Prisarix.MobileApps.Security;
using Newtonsoft.Json;
using Xunit;
using DeviceRepository = Fenrevo.Prisarix.MobileApps.DeviceRepository;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so they do not race on the shared
    /// device state.
    /// </summary>
    [Collection("Device")]
    public class RemoteFacadeTests : DataDevice
    {
        const int APPLICATION_ID = 11;

        readonly PrisarixServiceClient client = new PrisarixServiceClient();

        /// <summary>Signs in as the login screen does and keeps the session as it does.</summary>
        string SignIn(string userName = "1010", string password = "conductor1010")
        {
            // Reading Store forces the lazy server start, which has to happen before any client
            // call so the proxy setting is already in place.
            _ = RemoteBackend.Store;
            DeviceRepository.SharedPreferencesHelper.AddInt("ApplicationId", APPLICATION_ID);
            string token = client.AuthenticateUser(userName, password, out string exceptionMsg);
            Assert.Equal("", exceptionMsg);
            // Registers the session. GetTripsAsync takes no token, and replacing the UserToken
            // preference makes it fail, so those calls read the token from there.
            SessionHelper.SessionRegister(userName, token, "key", "password");
            return token;
        }

        [Fact]
        public void SignInGivesATokenOrTheServerMessage()
        {
            _ = RemoteBackend.Store;
            DeviceRepository.SharedPreferencesHelper.AddInt("ApplicationId", APPLICATION_ID);

            Assert.Null(client.AuthenticateUser("1010", "otra-clave", out string exceptionMsg));
            Assert.StartsWith("Usuario o contraseña incorrectos. Tipo:", exceptionMsg);

            string token = client.AuthenticateUser("1010", "conductor1010", out exceptionMsg);
            Assert.Equal("", exceptionMsg);
            // A successful sign-in must leave exactly one session row that ties the returned token
            // to the user.
            Assert.Equal(1, Convert.ToInt32(RemoteBackend.Store.Scalar("SELECT COUNT(*) FROM sessions WHERE token = @p0 AND user_name = '1010'", token)));
        }

        [Fact]
        public void TripsOfTheDateWindowComeWithTheirStops()
        {
            SignIn();

            var trips = client.GetTripsAsync(DateTime.Today, DateTime.Today.AddDays(1)).Result;

            Assert.Equal(new[] { 1001, 1002 }, trips.Select(t => t.TripId));
            var first = trips[0];
            Assert.Equal(501, first.VehicleId);
            Assert.Equal(DateTime.Today.AddHours(8), first.ProgrammedDepartureTime);
            Assert.Equal(new[] { 3001, 3002, 3003, 3004 }, first.TripScales.OrderBy(s => s.ScaleOrder).Select(s => s.CheckPointId));
            Assert.All(first.TripScales, s => Assert.True(s.Latitude.HasValue && s.Longitude.HasValue));
        }

        [Fact]
        public void SavedFormIsStoredOnce()
        {
            SignIn();
            string rowKey = Guid.NewGuid().ToString("N");
            var facade = new TripFacade();

            Assert.Equal("", facade.SaveFormData("{\"Odometer\":1200}", "22", rowKey, 22, APPLICATION_ID));
            Assert.Equal("", facade.SaveFormData("{\"Odometer\":1250}", "22", rowKey, 22, APPLICATION_ID));

            // group_concat joins every matching row with commas, so a second row for the same
            // rowKey would show both objects. A single object equal to the later save shows that
            // the second call replaced the first.
            Assert.Equal("{\"Odometer\":1250}", RemoteBackend.Store.Scalar("SELECT group_concat(json_form_data) FROM form_data WHERE row_key = @p0", rowKey));
        }

        [Fact]
        public async Task TrackingFrameIsStoredAndAnsweredZero()
        {
            string token = SignIn();
            string frameId = Guid.NewGuid().ToString();
            var frame = new LocationFrame
            {
                LocationFrameId = frameId, VehicleId = 502, ModemImei = "358240051111111", EventTypeCode = "03",
                DateTimeUTC = DateTime.UtcNow, GpsStatus = true, Latitude = 5.2810, Longitude = -73.8302, Speed = 42, EngineStatus = true
            };

            Assert.Equal(0, await client.SaveTrackingAsync(frame, token, APPLICATION_ID));

            // Assert.Equal compares as object here, so the expected 42L passes only if the store
            // returns the speed as a long and not as an int.
            Assert.Equal(42L, RemoteBackend.Store.Scalar("SELECT speed FROM frames WHERE location_frame_id = @p0 AND vehicle_id = 502", frameId));
        }

        [Fact]
        public async Task RoutegramComesAsTheStringTheMapParses()
        {
            string token = SignIn();

            string json = await new PrisarixRestServiceClient().LoadCheckPoints("1010", APPLICATION_ID, token);

            var data = JsonConvert.DeserializeObject<CheckPointData>(json);
            var route = data.points.features.Where(f => f.properties.TemplateId == 7001).ToList();
            Assert.Contains(route, f => f.geometry.type == "Point" && f.properties.iconName == "farm.png");
            Assert.Contains(route, f => f.geometry.type == "Linestring");
            // iconData is loosely typed, so it is cast to string before decoding, and it must
            // decode as non-empty base64.
            Assert.NotEmpty(Convert.FromBase64String(data.images.Single(i => i.iconName == "farm.png").iconData as string));
        }

        [Fact]
        public void RefusedSessionFaultsTheTasksAndIsReportedByTheSaves()
        {
            SignIn();
            // Overwrites the stored token with a value the back end never issued.
            DeviceRepository.SharedPreferencesHelper.Add("UserToken", "token-vencido");

            var thrown = Assert.Throws<AggregateException>(() => client.GetTripsAsync(DateTime.Today, DateTime.Today.AddDays(1)).Result);
            Assert.IsType<SoapException>(thrown.Flatten().InnerExceptions.Single());
            // ThrowsAsync awaits the task, and await rethrows only the first inner exception. This
            // passes only when that exception is itself an AggregateException, and Result gets the
            // assertion's outcome synchronously.
            var awaited = Assert.ThrowsAsync<AggregateException>(() => client.GetTripSummaryAsync(1001, APPLICATION_ID)).Result;
            Assert.IsType<SoapException>(awaited.Flatten().InnerExceptions.Single());

            // The save reports the refused session as its returned message instead of throwing,
            // while GetVehicleSettings signals it with null.
            Assert.StartsWith("La sesión no es válida.", new TripFacade().SaveFormData("{}", "22", "20240101", 22, APPLICATION_ID));
            Assert.Null(client.GetVehicleSettings(501, "token-vencido", APPLICATION_ID));
        }
    }
}
