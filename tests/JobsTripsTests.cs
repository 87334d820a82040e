/*
 * Drives the driver's trip screens through the device harness and checks what they draw, store and
 * launch. The first group of tests starts from the app's home screen against the back end. It
 * opens a trip with OpenTrip and waits on screen text with Wait. The second group builds its own
 * local database with SeedTrip, Settings and ExpiredSession, and launches single activities
 * directly. Both groups pass the database path, selected trip and template through the
 * "SessionData" preference file, and the shared Device collection keeps these tests from running
 * in parallel with the other device tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using PrisarixSecurityManager = Fenrevo.Prisarix.MobileApps.Security.PrisarixSecurityManager;
using SessionHelper = Fenrevo.Prisarix.MobileApps.Security.SessionHelper;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The driver's trips: the list and its refresh, the stops with the trip summary, Waze, the trip
    /// status and extended info, the map, incidents and logistic events. Each job runs from the
    /// app's start against the back end; its rules run from a seeded local database.
    /// </summary>
    [Collection("Device")]
    public class JobsTripsTests : AppDevice
    {
        /// <summary>
        /// Read on each access rather than cached, so after SeedTrip stores a new path the
        /// repositories in a test open the seeded database instead of the one the app start used.
        /// </summary>
        static string Database => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        /// <summary>Starts the app as driver 1010, opens her trips and taps the trip at that row.</summary>
        void OpenTrip(int row)
        {
            // Home is started first so the trips button is on screen; the wait after the selection
            // lets the trip screen finish opening before callers print it or tap on it.
            StartHome();
            Device.Screen.Tap("btnTrips");
            Device.Screen.SelectItem("lstTrips", row);
            Device.MainThread.WaitIdle();
        }

        /// <summary>
        /// Polls the printed screen until it contains the text, with 20000 passed to WaitFor as its
        /// limit; used after steps whose results come back from the back end.
        /// </summary>
        static void Wait(string text) => WaitFor(() => Device.Screen.Print().Contains(text), 20000);

        #region Jobs from the app's start

        [Fact]
        public void TheDriversTripsAreListedRefreshedFromTheBackEndAndTheTappedOneIsSelected()
        {
            StartHome();
            // Renames trip 1002 in the local database before the list opens, so seeing "Ruta
            // vieja" shows the list is drawn from local data, and its absence after the refresh
            // shows the refresh overwrote that row with the back end's copy.
            var stale = new TripInfoRepository(Database).GetWithScales(1002);
            stale.TripDisplayName = "Ruta vieja";
            new TripInfoRepository(Database).Update(stale);
            Device.Screen.Tap("btnTrips");
            string screen = Device.Screen.Print();
            Assert.Contains("[lblDriverName] TextView \"Ana Rojas\"", screen);
            Assert.Contains("[ucoming_curren_day_month] TextView \"Ruta vieja\"", screen);

            Device.Screen.Tap("btnRefresh");
            // The refresh asks for confirmation first, and only the positive button starts it.
            Assert.Contains("\"¿Desea actualizar la información?\"", Device.Screen.Print());
            Device.Screen.PressDialogButton("positive");
            Wait("TextView \"Recolección Ruta Sur - tarde\"");
            Assert.DoesNotContain("Ruta vieja", Device.Screen.Print());

            // Selecting a row writes the trip id as text and the template and vehicle as integers
            // into "SessionData"; the incident test later finds the same external code inside its
            // stored event.
            Device.Screen.SelectItem("lstTrips", 0);
            Device.MainThread.WaitIdle();
            Assert.IsType<TripsScalesActivity>(Device.Activities.Current);
            Assert.Equal("1001", SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
            Assert.Equal(7001, SharedPreferencesHelper.GetInt(SessionKeys.TemplateId, "SessionData"));
            Assert.Equal(501, SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, "SessionData"));
            Assert.Equal("RN-1001", SharedPreferencesHelper.Get(SessionKeys.TripExternalCode, "SessionData"));
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void TheStopsOfAFinishedTripShowTheirDelayAndAPullBringsTheSummaryTheBackEndComputes()
        {
            OpenTrip(2);
            string screen = Device.Screen.Print();
            Assert.Contains("[lblTripName] TextView \"Recolección Ruta Norte - ayer\"", screen);
            // Sorting the names by where they first appear on the printed screen gives back the
            // declared list only when the stops are drawn in that order; a swap of the two farms,
            // for example, would change the sorted sequence.
            var stops = new[] { "Finca La Esperanza", "Finca El Roble", "Hacienda San José", "Planta Ubaté" };
            Assert.Equal(stops.OrderBy(s => screen.IndexOf(s)), stops);
            // Counting occurrences instead of using Contains checks that each of the four stops
            // carries the late icon and a "-5" difference, not just one of them.
            Assert.Equal(4, Count(screen, "[la_current_state] ImageView image=status_late"));
            Assert.Equal(4, Count(screen, "[la_scale_item_difference] TextView \"-5\""));

            // The pull reloads the trip, and the floating button's text reaching "6" is awaited
            // before the tap that opens the summary.
            Device.Screen.Pull("swipeContainer");
            Wait("[btnFloating] Button \"6\"");
            Device.Screen.Tap("btnFloating");
            Wait("[lblTraveledDistanceValue] TextView \"16\"");
            screen = Device.Screen.Print();
            Assert.Contains("[lblTripTimeValue] TextView \"2h:55m\"", screen);
            Assert.Contains("[lblAbruptAccelerationsValue] TextView \"2\"", screen);
            Assert.Contains("[lblAbruptBrakingsValue] TextView \"1\"", screen);
            Assert.Contains("[lblSpeedingsValue] TextView \"1\"", screen);
            Assert.Contains("[lblIdleLogsValue] TextView \"2\"", screen);
            // The distance the summary shows is also written back to trip 1003 in the local
            // database, not only drawn.
            Assert.Equal(16, new TripInfoRepository(Database).GetWithScales(1003).TraveledDistance);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void ALongPressOnAStopOpensWazeAtItsCoordinates()
        {
            OpenTrip(0);
            // Row 1 of the stop list is the stop the map test draws at (5.3412,-73.7864), so the
            // intent's ll parameter carries that stop's latitude and then its longitude.
            Device.Screen.LongTapItem("mListView", 1);
            Assert.Contains("menu: [mWazeOption]", Device.Screen.Print());
            Device.Screen.PickMenuItem("mWazeOption");
            Device.MainThread.WaitIdle();

            Assert.Contains("ll=5.3412,-73.7864", Device.Activities.ExternalIntents.Last().ToString());
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void TheTripStatusChosenInItsDialogIsShownOnTheTripScreen()
        {
            OpenTrip(0);
            Device.Screen.Tap("btnManageStatus");
            string screen = Device.Screen.Print();
            Assert.Contains("[lblManageStatusTrip] TextView \"Recolección Ruta Norte - mañana\"", screen);
            Assert.Contains("[ddlOperatingStatus] Spinner selected=0 \"Programado\"", screen);
            // Index 1 of the spinner is stored as operating status id 2, and the trip screen's
            // button takes the chosen name as its label once the dialog closes.
            Device.Screen.SelectItem("ddlOperatingStatus", 1);
            Device.Screen.Tap("btnManageStatusAgree");

            Assert.Null(Device.Screen.Dialog);
            Assert.Contains("[btnManageStatus] Button \"En ejecución\"", Device.Screen.Print());
            Assert.Equal(2, SharedPreferencesHelper.GetInt(SessionKeys.OperatingStatusId, "SessionData"));
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void TheTripExtendedInfoShowsItsFieldsAndATripWithoutItATip()
        {
            OpenTrip(0);
            Device.Screen.Tap("ivtTripInfo");
            Assert.Contains("TextView \"Capacidad del tanque: 12000 L\"", Device.Screen.Print());
            Device.Screen.Tap("btnTripExtendedInfoClose");
            Assert.Null(Device.Screen.Dialog);

            // Back returns to the trip list, where row 1 is a trip without extended info; tapping
            // its info icon opens no dialog and shows a toast instead.
            Device.Screen.Back();
            Device.MainThread.WaitIdle();
            Device.Screen.SelectItem("lstTrips", 1);
            Device.MainThread.WaitIdle();
            Device.Screen.Tap("ivtTripInfo");
            Assert.Null(Device.Screen.Dialog);
            Assert.Equal("Esté viaje no tiene información extendida.", Device.Screen.Toasts.Last());
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void TheMapDrawsTheRouteStopsAndCheckPointsAndFollowsTheGps()
        {
            // The GPS fix is set before the map opens so the position marker starts at
            // (5.31,-73.81).
            Device.State.SetGpsFix(5.31, -73.81);
            OpenTrip(0);
            Device.Screen.PickMenuItem("NavigationScalesActivity");
            Wait("polyline of 6 points");
            string screen = Device.Screen.Print();
            Assert.Contains("marker (5.3412,-73.7864) Finca El Roble", screen);
            Assert.Contains("marker (5.3075,-73.815) Planta Ubaté", screen);
            // The position marker has an empty title, so its line ends right after the coordinates
            // and a space; removing carriage returns lets the "\n" match whatever line ending
            // Print uses.
            Assert.Contains("marker (5.31,-73.81) \n", screen.Replace("\r", ""));

            // The switch adds checkpoint markers such as "Patio de la planta" on top of the stop
            // markers already drawn.
            Device.Screen.Tap("swShowCheckPoints");
            Device.MainThread.WaitIdle();
            Assert.Contains("marker (5.3068,-73.816) Patio de la planta", Device.Screen.Print());
            Device.Screen.Tap("btnRoadCenter");
            Assert.Contains("map: camera (5.3351,-73.79195)", Device.Screen.Print());

            // A new fix moves both the camera, at zoom 18 and tilt 70, and the position marker;
            // the old marker line must be gone, so the marker is moved rather than added a second
            // time.
            Device.State.SetGpsFix(5.32, -73.8);
            Device.MainThread.WaitIdle();
            screen = Device.Screen.Print().Replace("\r", "");
            Assert.Contains("map: camera (5.32,-73.8) zoom 18 tilt 70", screen);
            Assert.Contains("marker (5.32,-73.8) \n", screen);
            Assert.DoesNotContain("marker (5.31,-73.81) \n", screen);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AnIncidentChosenFromTheIconsIsStoredPendingForTheDispatcher()
        {
            OpenTrip(0);
            Device.Screen.PickMenuItem("TripNewsActivity");
            Device.MainThread.WaitIdle();
            // Incident icons are views whose id is the event type id, here 22, with the type name
            // as tag; tapping id "22" opens the dialog for that type.
            Assert.Contains("[22] ImageView tag=\"Falla mecánica\"", Device.Screen.Print());
            Device.Screen.Tap("22");
            Assert.Contains("[lblIncidentName] TextView \"Falla mecánica\"", Device.Screen.Print());
            Device.Screen.Type("txtIncidentDetail", "Motor recalentado");
            Device.Screen.Tap("btnIncidentAgree");

            Assert.Null(Device.Screen.Dialog);
            Assert.Equal("Novedad registrada.", Device.Screen.Toasts.Last());
            // Single checks that exactly one row was stored and returns it for the field checks.
            var news = new TripNewsRepository(Database).GetAll().Single();
            Assert.Equal(22, news.EventTypeId);
            Assert.Equal("Motor recalentado", news.EventDetail);
            // The event value joins the external code stored at trip selection with the driver's
            // name and user id, separated by hyphens.
            Assert.Equal("RN-1001-Ana Rojas-1010", news.EventValue);
            Assert.Equal("ABC501", news.VehicleName);
            Assert.Equal(0, news.StatusCode);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void ALogisticEventIsStartedAndEndedWithItsCommentAsTwoPendingLogs()
        {
            Device.State.SetGpsFix(5.31, -73.81);
            OpenTrip(0);
            Device.Screen.PickMenuItem("TripNewsActivity");
            Device.MainThread.WaitIdle();
            // Logistic event buttons also use the type id as view id; the same button "1" is
            // tapped twice, first opening the start dialog and then, once a start exists, the end
            // dialog.
            Assert.Contains("[1] Button \"Cargue\"", Device.Screen.Print());
            Device.Screen.Tap("1");
            Assert.Contains("[logisticEventName] TextView \"Inicio de Cargue\"", Device.Screen.Print());
            Device.Screen.Type("txtComment", "Cargue en finca La Esperanza");
            Device.Screen.Tap("modalAccessYes");
            Device.Screen.Tap("1");
            Assert.Contains("[logisticEventName] TextView \"Fin de Cargue\"", Device.Screen.Print());
            Device.Screen.Tap("modalAccessYes");

            // Ordering by creation time puts the start log first, so the status codes read in
            // start-then-end order whatever order GetAll returns.
            var logs = new LogisticEventLogRepository(Database).GetAll().OrderBy(l => l.CreatedDateUtc).ToList();
            Assert.Equal(new[] { 1, 2 }, logs.Select(l => l.StatusCode));
            // The tuple compares trip, type and send status in one assert for both logs.
            Assert.All(logs, l => Assert.Equal((1001, 1, 0), (l.TripId, l.EventTypeId, l.SendStatusCode)));
            Assert.Equal("Cargue en finca La Esperanza", logs[0].Comment);
            // The end log copies the start's StartTime instead of taking a new one, and the
            // comment typed at the start stays on the first log.
            Assert.Equal(logs[0].StartTime, logs[1].StartTime);
            Assert.NotNull(logs[1].EndTime);
            // Latitude is compared as a float, so the stored value equals the GPS fix 5.31 after
            // conversion to single precision.
            Assert.Equal(5.31f, logs[0].Latitude);
            Assert.Empty(Device.MainThread.Errors);
        }

        #endregion

        #region Rules, from a seeded local database

        /// <summary>The local database with trip 4 (operation type 1, template 7001) and its stops, selected as the trip list selects it.</summary>
        string SeedTrip(params TripScale[] stops)
        {
            // Each call makes a new database and points the session's DatabasePath at it, so the
            // Database property and later repository calls read the seeded file from here on.
            string database = CreateDatabase();
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, database, "SessionData");
            // The passed stops are changed in place: each gets trip 4, and its order and
            // checkpoint id both equal its position plus one, so the second stop gets ScaleOrder 2
            // and CheckPointId 2. The dates two days before today put the trip in the past.
            new TripInfoRepository(database).CreateWithScales(new[] { new TripInfo
            {
                TripId = 4, TripDisplayName = "Ruta norte", OperatingStatusName = "Programado", OperationTypeId = 1,
                TripRouteTemplateId = 7001, ProgrammedDepartureTime = DateTime.Today.AddDays(-2), ProgrammedArrivalTime = DateTime.Today.AddDays(-2),
                TripScales = stops.Select((s, i) => { s.TripId = 4; s.ScaleOrder = i + 1; s.CheckPointId = i + 1; return s; }).ToList()
            }});
            // Written the way a row tap writes them, the id as text and the template as an
            // integer, so activities launched directly find a selected trip.
            SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, "4", "SessionData");
            SharedPreferencesHelper.AddInt(SessionKeys.TemplateId, 7001, "SessionData");
            return database;
        }

        /// <summary>
        /// Writes three settings rows; callers pass "1" or "0" for the logistic-events and
        /// routegram flags, and the location interval is fixed at "1".
        /// </summary>
        static void Settings(string database, string logisticsEvents, string routegram) =>
            new AppSettingsRepository(database).Create(new List<AppSettings>
            {
                new AppSettings { SettingId = 8, SettingName = "LogisticsEventsEnabled", SettingValue = logisticsEvents },
                new AppSettings { SettingId = 9, SettingName = "RoutegramModuleEnable", SettingValue = routegram },
                new AppSettings { SettingId = 5, SettingName = "DeviceLocationUpdateTimespanMinutes", SettingValue = "1" }
            });

        /// <summary>A session of user 1010 whose token the back end no longer accepts.</summary>
        static void ExpiredSession()
        {
            // A new key is built on each call, and the password is encrypted with the same key
            // that is handed to SessionRegister.
            string key = PrisarixSecurityManager.BuildSymmetricEncryptionKey();
            SessionHelper.SessionRegister("1010", "caducado", key, PrisarixSecurityManager.EncryptText("conductor1010", key));
        }

        /// <summary>
        /// Counts non-overlapping occurrences from the length the removal takes off: for "aXaXa"
        /// and "aX", Replace leaves "a", so (5 − 1) / 2 = 2. part must be non-empty, since
        /// string.Replace throws on an empty old value.
        /// </summary>
        static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        [Fact]
        public void TheTripListRedrawsWhenTheTrackingManagerHasRun()
        {
            string database = SeedTrip();
            ExpiredSession();
            Device.Activities.Launch(typeof(DriverTripsActivity));
            Device.MainThread.WaitIdle();
            // Trip 5 is written straight into the database after the list has drawn, so it is not
            // yet on screen.
            new TripInfoRepository(database).CreateWithScales(new[] { new TripInfo
            {
                TripId = 5, TripDisplayName = "Ruta sur", OperatingStatusName = "Programado", ProgrammedDepartureTime = DateTime.Today.AddDays(-2),
                ProgrammedArrivalTime = DateTime.Today.AddDays(-2), TripScales = new List<TripScale>()
            }});
            Assert.DoesNotContain("Ruta sur", Device.Screen.Print());

            // The job run must report success, and then the list must show trip 5 within the Wait
            // limit without any tap.
            Assert.True(Device.Jobs.Run(2024));
            Wait("[ucoming_curren_day_month] TextView \"Ruta sur\"");
        }

        [Fact]
        public void RefreshesRefusedByTheBackEndShowTheCodesMessages()
        {
            // With the expired session, declining the refresh closes the dialog, while accepting
            // it ends in the service error alert.
            SeedTrip(new TripScale { CheckPointName = "Finca A" });
            ExpiredSession();
            Device.Activities.Launch(typeof(DriverTripsActivity));
            Device.MainThread.WaitIdle();
            Device.Screen.Tap("btnRefresh");
            Device.Screen.PressDialogButton("negative");
            Assert.Null(Device.Screen.Dialog);
            Device.Screen.Tap("btnRefresh");
            Device.Screen.PressDialogButton("positive");
            Wait("dialog: \"Error en el servicio, intente más tarde.\"");
            Device.Screen.PressDialogButton("OK");

            // On the trip screen the pull refresh meets the same session and shows a different
            // message, for failing to get data.
            Device.Screen.SelectItem("lstTrips", 0);
            Device.MainThread.WaitIdle();
            Device.Screen.Pull("swipeContainer");
            Wait("dialog: \"Error al obtener los datos.\"");
            Device.Screen.PressDialogButton("OK");
        }

        [Fact]
        public void AStopWithoutCoordinatesShowsTheCodesAlertInsteadOfWaze()
        {
            // The first stop has no coordinates set and the second only a zero latitude; both rows
            // get the same alert, so a zero latitude alone counts as missing.
            SeedTrip(new TripScale { CheckPointName = "Finca A" }, new TripScale { CheckPointName = "Finca B", Latitude = 0, Longitude = -73.8 });
            Device.Activities.Launch(typeof(TripsScalesActivity));
            Device.MainThread.WaitIdle();
            // Counting intents before the loop lets the final check show that neither row fired a
            // navigation intent.
            int intents = Device.Activities.ExternalIntents.Count;

            foreach (int row in new[] { 0, 1 })
            {
                Device.Screen.LongTapItem("mListView", row);
                Device.Screen.PickMenuItem("mWazeOption");
                Assert.Contains("dialog: \"Esta escala no tiene coordenadas asociadas\"", Device.Screen.Print());
                Device.Screen.PressDialogButton("OK");
            }
            Assert.Equal(intents, Device.Activities.ExternalIntents.Count);
        }

        [Fact]
        public void WithoutTheRoutegramModuleTheMapHasNoCheckPointSwitch()
        {
            // Logistic events are on and the routegram flag is "0"; the map still draws the stop's
            // marker but offers no checkpoint switch, and a connection-problem toast is expected
            // too.
            Settings(SeedTrip(new TripScale { CheckPointName = "Finca A", Latitude = 5.32, Longitude = -73.8 }), "1", "0");
            Device.Activities.Launch(typeof(NavigationScalesActivity));
            Device.MainThread.WaitIdle();

            string screen = Device.Screen.Print();
            Assert.DoesNotContain("swShowCheckPoints", screen);
            Assert.Contains("marker (5.32,-73.8) Finca A", screen);
            Assert.Contains("Problema de conexión.", Device.Screen.Toasts);
        }

        [Fact]
        public void ALogisticEventCommentOver150CharactersIsRefusedAndAUniqueEventIsTakenOncePerTrip()
        {
            string database = SeedTrip();
            Settings(database, "1", "0");
            new LogisticEventTypeRepository(database).Create(new List<LogisticEventType>
            {
                new LogisticEventType { EventTypeId = 3, OperationTypeId = 1, EventTypeName = "Pesaje", IsUniqueByTrip = true }
            });
            Device.Activities.Launch(typeof(TripNewsActivity));
            Device.MainThread.WaitIdle();
            // With no event type linked to trip 4 the screen refuses with a permission toast, and
            // Back leaves it before the link is created.
            Assert.Equal("Su cuenta no posee permisos para registrar eventos logisticos.", Device.Screen.Toasts.Last());
            Device.Screen.Back();

            // Linking type 3 to trip 4 as completed and storing a finished log for it sets up the
            // per-trip uniqueness rule that the second attempt must hit.
            new TripLogisticEventTypeRepository(database).Create(new TripLogisticEventType { TripId = 4, LogisticEvenTypeId = 3, StatusCode = LogisticEventTypeStatus.Completed });
            new LogisticEventLogRepository(database).Create(new LogisticEventLog
            {
                TripId = 4, EventTypeId = 3, CreatedDateUtc = DateTime.UtcNow, StartTime = DateTime.Now.AddHours(-1), EndTime = DateTime.Now,
                StatusCode = LogisticEventTypeStatus.Completed, SendStatusCode = 1
            });
            Device.Activities.Launch(typeof(TripNewsActivity));
            Device.MainThread.WaitIdle();
            Device.Screen.Tap("3");
            // 151 characters disable the accept button and the counter reads "151 de 150"; 150
            // passes the length check, so the refusal that follows comes from uniqueness alone.
            Device.Screen.Type("txtComment", new string('a', 151));
            Assert.Contains("[modalAccessYes] Button \"Aceptar\" disabled", Device.Screen.Print());
            Assert.Contains("[count] TextView \"151 de 150\"", Device.Screen.Print());
            Device.Screen.Type("txtComment", new string('a', 150));
            Device.Screen.Tap("modalAccessYes");

            Assert.Null(Device.Screen.Dialog);
            Assert.Equal("Este evento logistico es unico por viaje, intente con otro.", Device.Screen.Toasts.Last());
            // The log table still holds only the seeded row, so the refused attempt wrote nothing.
            Assert.Single(new LogisticEventLogRepository(database).GetAll());
        }

        #endregion
    }
}
