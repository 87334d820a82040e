/*
 * Exercises the tracking jobs on a simulated device: the manager picks a trip and schedules the
 * location and upload jobs, frames go to a local database and then to the back end, and the
 * watchdog alarm restores jobs and prompts the driver. Some tests start from the home screen and
 * track back end trip 2001; others seed the local database and run the jobs offline. The
 * constructor snapshots trip 2001 and sets a GPS fix; Dispose restores the trip and deletes this
 * device's back end rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;
using Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver;
using Xunit;
using ServicesDBHelper = Fenrevo.Prisarix.MobileApps.Services.App_Helper.LocalDBHelper;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The background jobs of tracking: the tracking manager (2024), the GPS frames (2020), their
    /// upload (2022) and the 45-minute watchdog alarm, run as the device's scheduler runs them.
    /// </summary>
    [Collection("Device")]
    public class JobsBackgroundTrackingTests : JobsBackgroundDevice, IDisposable
    {
        /// <summary>Trip 2001 of driver 2020 (vehicle 502) as seeded, put back after each test.</summary>
        readonly (string Departure, string Arrival, long Status) seededTrip;

        public JobsBackgroundTrackingTests()
        {
            // Snapshot of the trip columns the tracking tests change, read before any test runs;
            // Single fails if the seed lacks trip 2001.
            seededTrip = RemoteBackend.Store.Query("SELECT programmed_departure, programmed_arrival, operating_status_id FROM trips WHERE trip_id = 2001",
                r => (r.GetString(0), r.GetString(1), r.GetInt64(2))).Single();
            // Starting position for the first frame; tests that move the device or drop the fix
            // set their own.
            Device.State.SetGpsFix(5.2810, -73.8302);
        }

        #region From the app's start

        /// <summary>Runs the tracking manager the home screen scheduled, once trip 2001 departs now on the back end (its window is open whatever the time of day), until it tracks a trip.</summary>
        static DateTime TrackTrip2001()
        {
            // Now cut to whole seconds, e.g. 14:03:27.812 becomes 14:03:27, so the stored
            // departure has no fraction; arrival is four hours later.
            var departure = DateTime.Today.Add(TimeSpan.FromSeconds((int)DateTime.Now.TimeOfDay.TotalSeconds));
            RemoteBackend.Store.Execute("UPDATE trips SET programmed_departure = @p0, programmed_arrival = @p1 WHERE trip_id = 2001",
                Backend.Store.Date(departure), Backend.Store.Date(departure.AddHours(4)));
            Assert.True(Device.Jobs.Run(Manager));
            // The manager reports itself finished only once it has started the location and upload jobs.
            Assert.True(Device.Jobs.WaitIdle());
            Assert.True(Scheduled(Location) && Scheduled(Upload));
            // The manager is scheduled again after its run, so it is waited for apart from the two
            // jobs it started.
            WaitFor(() => Scheduled(Manager));
            return departure;
        }

        [Fact]
        public void TheManagerTracksTheTripOfItsWindowAndItsFramesReachTheBackEnd()
        {
            StartHome("2020", "conductor2020");
            // Home startup sets exactly one alarm, to the broadcast receiver, 44 to 45 minutes
            // (2,640,000 to 2,700,000 ms) ahead on the elapsed-realtime clock.
            var alarm = Device.Alarms.Scheduled.Single();
            Assert.Equal(typeof(AlarmManagerBroadcastReceiver), alarm.Intent.Component.Type);
            Assert.InRange(alarm.TriggerAtMillis - Android.OS.SystemClock.ElapsedRealtime(), 44 * 60000, 45 * 60000);
            Device.Screen.Tap("btnTrips");
            var departure = TrackTrip2001();

            // The trip is kept twice in the session: as an int under CurrentTripId and as a string
            // under SelectedTripId.
            Assert.Equal(2001, SharedPreferencesHelper.GetInt(SessionKeys.CurrentTripId, "SessionData"));
            Assert.Equal("2001", SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
            var session = RemoteBackend.Store.Scalar("SELECT session_id FROM sessions WHERE token = @p0", SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData"));
            // The location parameters JSON must carry the back end session id found through the
            // stored user token.
            Assert.Contains($"\"IdLogIn\":{session}", SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData"));
            // The second credential given at sign-in must not appear anywhere in the session
            // preferences file.
            Assert.DoesNotContain("conductor2020", System.IO.File.ReadAllText(System.IO.Path.Combine(Device.Storage.SharedPrefsDir, "SessionData.xml")));
            Assert.Contains($"\"{departure.ToShortTimeString()}\"", Device.Screen.Print());
            // Tracking registered this device by its Android id against vehicle 502.
            Assert.Equal(502L, RemoteBackend.Store.Scalar("SELECT vehicle_id FROM devices WHERE imei = @p0", Device.State.AndroidId));
            var mappings = new ModemModelEventMappingRepository(SharedPreferencesHelper.Get("LocationDataBasePath", "SessionData")).GetAll();
            // The local mapping table holds as many rows as the back end has for modem model 12.
            Assert.Equal(RemoteBackend.Store.Scalar("SELECT COUNT(*) FROM modem_event_mappings WHERE modem_model_id = 12"), (long)mappings.Count());
            // Tracking start alone stores one frame, code "69", before any location run.
            Assert.Equal(new[] { "69" }, LocalFrames().Select(f => f.EventTypeCode));

            Device.State.SetGpsFix(5.2603, -73.8467);
            NextSecond();
            Device.Jobs.Run(Location);
            WaitFor(() => LocalFrames().Count == 2 && Scheduled(Location));
            // The two fixes are about 2,939 m apart: 0.0207° of latitude is about 2,302 m and
            // 0.0165° of longitude at 5.27° N about 1,827 m. The 2900–2990 range fits an odometer
            // counted in metres.
            Assert.InRange(LocalFrames()[1].Odometer - LocalFrames()[0].Odometer, 2900, 2990);
            Device.Jobs.Run(Upload);
            WaitFor(() => LocalFrames().All(f => f.SendServerStatus == 1));

            var sent = RemoteBackend.Store.Query("SELECT event_type_code, vehicle_id, latitude FROM frames WHERE imei = @p0 ORDER BY rowid",
                r => (r.GetString(0), r.GetInt64(1), r.GetDouble(2)), Device.State.AndroidId);
            // Frames reach the back end in the order stored, each with the trip's vehicle and its
            // own latitude.
            Assert.Equal(new[] { ("69", 502L, 5.2810), ("03", 502L, 5.2603) }, sent);
            // Tracking also moves trip 2001 to status 2 on the back end; Dispose puts the seeded
            // status back.
            Assert.Equal(2L, RemoteBackend.Store.Scalar("SELECT operating_status_id FROM trips WHERE trip_id = 2001"));
        }

        [Fact]
        public void WhileTrackingSignOutIsRefusedAndTheWatchdogIncidentIsSentByTheDispatcher()
        {
            StartHome("2020", "conductor2020");
            Device.Screen.Tap("btnTrips");
            TrackTrip2001();
            Device.Screen.PickMenuItem("exitApp");
            // Sign out is refused while a trip is tracked; the neutral button only closes the
            // dialog.
            Assert.Contains("dialog: \"No se puede cerrar sesión porque un viaje está siendo rastreado.\"", Device.Screen.Print());
            Device.Screen.PressDialogButton("neutral");
            Device.Screen.PickMenuItem("MainActivity");
            WaitFor(() => Device.Activities.Current is MainActivity);
            // Back on the main screen the selected trip reads "0" while tracking goes on.
            Assert.Equal("0", SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));

            NextSecond();
            // Exactly one alarm fires, and one is set again right after.
            Assert.Equal(1, Device.Alarms.FireAll());
            WaitFor(() => Device.Alarms.Scheduled.Count == 1);
            Assert.Equal("¿Desea reportar alguna novedad?", Device.Notifications.Find(9099).Text);
            Device.Notifications.TapAction(9099, "No");
            // Answering No on notification 9099 stores a frame with code "139" in the location
            // database.
            WaitFor(() => LocalFrames().Any(f => f.EventTypeCode == "139"));

            Device.Notifications.TapAction(9099, "Si");
            WaitFor(() => Device.Activities.Current is TripNewsActivity);
            // Answering Si opens trip news with trip 2001 selected again.
            Assert.Equal("2001", SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
            Device.Screen.Tap("21");
            Device.Screen.Type("txtIncidentDetail", "Vía cerrada en Lenguazaque");
            Device.Screen.Tap("btnIncidentAgree");
            Device.Screen.PickMenuItem("FormActivity");
            // Waits until the back end holds the typed detail, then expects the single local news
            // record at status 1.
            WaitFor(() => RemoteBackend.Store.Query("SELECT event_detail FROM trip_news WHERE user_name = '2020'", r => r.GetString(0)).Contains("Vía cerrada en Lenguazaque"));
            Assert.Equal(1, new TripNewsRepository(SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData")).GetAll().Single().StatusCode);
        }

        [Fact]
        public void AfterSignOutNoJobOrAlarmIsLeft()
        {
            StartHome();
            Device.Screen.Tap("btnTrips");
            Device.Screen.PickMenuItem("exitApp");
            WaitFor(() => Device.Activities.Current is ApplicationStartActivity);

            // Sign out from the trips screen leaves no scheduled job and no alarm.
            Assert.Empty(Device.Jobs.Scheduled);
            Assert.Empty(Device.Alarms.Scheduled);
        }

        #endregion

        #region Rules, from a seeded device

        /// <summary>Driver 2020 signed in, the app's database holding these trips and the back end's tracking window settings, and the device offline so the manager works on them.</summary>
        void SignedInWithTrips(params TripInfo[] trips)
        {
            string database = CreateDatabase();
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, database, "SessionData");
            SignedIn("2020", "conductor2020");
            // Copies only the three tracking window settings from the back end into the local
            // settings table, keeping their ids and values.
            new AppSettingsRepository(database).Create(RemoteBackend.Store.Query(
                "SELECT setting_id, setting_name, setting_value FROM app_settings WHERE setting_name IN ('AnticipationStartTrackingTime', 'TrackingEndingLaterTime', 'TrackingEndingLaterTimeFinished')",
                r => new AppSettings { SettingId = r.GetInt32(0), SettingName = r.GetString(1), SettingValue = r.GetString(2) }));
            new TripInfoRepository(database).InsertRange(trips);
            Device.State.Connected = false;
        }

        /// <summary>A GPS trip of vehicle 503 (no trip of the back end's seed), times in minutes from now.</summary>
        static TripInfo Trip(int tripId, int statusId, int departure, int arrival, bool gps = true) => new TripInfo
        {
            TripId = tripId, VehicleId = 503, VehicleName = "ABC503", InternalOperatingStatusId = statusId, IsGpsMobileVehicle = gps, TimespanMinutes = 5,
            ProgrammedDepartureTime = DateTime.Now.AddMinutes(departure), ProgrammedArrivalTime = DateTime.Now.AddMinutes(arrival)
        };

        /// <summary>
        /// Runs the manager through its job class, then polls the caller's condition until it
        /// holds.
        /// </summary>
        static void RunManager(Func<bool> done)
        {
            RunJob(Manager, typeof(JobServiceTrackingManager));
            WaitFor(done);
        }

        [Fact]
        public void TheManagerTracksTheTripInItsWindowWithTheLatestDeparture()
        {
            // Times are minutes from now: 11 left an hour ago, 12 and 13 arrived 7 minutes ago, 14
            // has status 3, 15 has no GPS and 16 leaves in 20 minutes. The asserts pin 12 as the
            // tracked trip.
            SignedInWithTrips(
                Trip(11, 1, departure: -60, arrival: 60),
                Trip(12, 2, departure: -40, arrival: -7),
                Trip(13, 1, departure: -20, arrival: -7),
                Trip(14, 3, departure: -10, arrival: 60),
                Trip(15, 1, departure: -5, arrival: 60, gps: false),
                Trip(16, 1, departure: 20, arrival: 90));

            RunManager(() => Scheduled(Location) && Scheduled(Upload));

            Assert.Equal(12, SharedPreferencesHelper.GetInt(SessionKeys.CurrentTripId, "SessionData"));
            Assert.Equal("12", SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
            // The location parameters take the chosen trip's vehicle, 503.
            Assert.Contains("\"VehicleId\":503", SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData"));
        }

        [Fact]
        public void WithNoTripInItsWindowTheManagerEndsTrackingAndStopsTheUploadOnceNothingIsPending()
        {
            SignedInWithTrips(Trip(21, 1, departure: -10, arrival: 60));
            RunManager(() => Scheduled(Location) && Scheduled(Upload));
            // Emptying the local trips leaves the next manager run with no trip in its window.
            new TripInfoRepository(SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData")).DeleteAll();

            NextSecond();
            RunManager(() => !Scheduled(Location));
            // Ending tracking adds a frame with code "70" after the start frame "69".
            Assert.Equal(new[] { "69", "70" }, LocalFrames().OrderBy(f => f.LocationFrameId).Select(f => f.EventTypeCode));
            // Offline, those frames are still pending, so the upload job stays scheduled.
            Assert.True(Scheduled(Upload));

            Device.State.Connected = true;
            Device.Jobs.Run(Upload);
            WaitFor(() => LocalFrames().All(f => f.SendServerStatus == 1));
            // Offline again for the last run; with every frame at status 1 the manager drops the
            // upload job.
            Device.State.Connected = false;
            RunManager(() => !Scheduled(Upload));
        }

        [Fact]
        public void FramesWithoutPositionOrDeviceIdAreNotStored()
        {
            // No fix and GPS off: neither the manager's start nor the location run stores a frame,
            // which the empty table below checks.
            Device.State.GpsFix = null;
            Device.State.GpsEnabled = false;
            SignedInWithTrips(Trip(31, 1, departure: -10, arrival: 60));
            RunManager(() => Scheduled(Location));
            RunJob(Location, typeof(JobServiceLocation));
            Assert.Empty(LocalFrames());

            Device.State.GpsEnabled = true;
            Device.State.SetGpsFix(5.3201, -73.8052);
            // With a fix but an empty IMEI in the session, still no frame is stored.
            SharedPreferencesHelper.Add(SessionKeys.IMEI, "", "SessionData");
            RunJob(Location, typeof(JobServiceLocation));
            Assert.Empty(LocalFrames());

            SharedPreferencesHelper.Add(SessionKeys.IMEI, Device.State.AndroidId, "SessionData");
            RunJob(Location, typeof(JobServiceLocation));
            var frame = LocalFrames().Single();
            // With both, one frame with code "03" carries the fix's latitude, the session IMEI and
            // trip 31's vehicle 503.
            Assert.Equal(("03", 5.3201, Device.State.AndroidId, 503), (frame.EventTypeCode, frame.Latitude, frame.ModemImei, frame.VehicleId));
        }

        /// <summary>Three frames waiting in the location database, the first of a vehicle the back end does not know.</summary>
        static List<LocationFrame> PendingFrames()
        {
            // Points the location database at the cache folder and creates its tables before any
            // write.
            SharedPreferencesHelper.Add("LocationDataBasePath", System.IO.Path.Combine(Device.Storage.CacheDir, "LocationServiceDb.db3"), "SessionData");
            new ServicesDBHelper(Application.Context).InitializeDataBase();
            // Vehicles 999, 503 and 503 as upload-0 to upload-2, taken 3, 2 and 1 minutes ago, at
            // latitudes 5.30, 5.31 and 5.32.
            var frames = new[] { 999, 503, 503 }.Select((vehicle, i) => new LocationFrame
            {
                LocationFrameId = "upload-" + i, VehicleId = vehicle, ModemImei = Device.State.AndroidId, EventTypeCode = "03",
                DateTimeUTC = DateTime.UtcNow.AddMinutes(i - 3), Latitude = 5.3 + i / 100.0, Longitude = -73.8, DateTimeSaveLocalDb = DateTime.UtcNow
            }).ToList();
            var repository = new LocationFrameRepository(SharedPreferencesHelper.Get("LocationDataBasePath", "SessionData"));
            // Stored in reverse, upload-2 first.
            foreach (var frame in frames.AsEnumerable().Reverse()) repository.Create(frame);
            return frames;
        }

        [Fact]
        public void TheUploadStopsAtACommunicationErrorAndGoesOnPastAFrameTheBackEndRefuses()
        {
            SignedIn("2020", "conductor2020");
            PendingFrames();

            using (var cut = new CutNetwork())
            {
                RunJob(Upload, typeof(JobServiceLocationBuffer));
                WaitFor(() => cut.Connections > 0);
                System.Threading.Thread.Sleep(500);
                // One connection and no more after half a second: the upload stops at the first
                // communication error rather than trying the other two frames.
                Assert.Equal(1, cut.Connections);
            }
            Assert.All(LocalFrames(), f => Assert.Equal(0, f.SendServerStatus));

            Device.Jobs.Run(Upload);
            WaitFor(() => LocalFrames().Count(f => f.SendServerStatus == 1) == 2);
            // Frame upload-0 of vehicle 999 stays at 0 while the two after it are sent. The back
            // end lists upload-1 before upload-2, though they were stored the other way round.
            Assert.Equal(0, LocalFrames().Single(f => f.VehicleId == 999).SendServerStatus);
            Assert.Equal(new[] { "upload-1", "upload-2" },
                RemoteBackend.Store.Query("SELECT location_frame_id FROM frames WHERE imei = @p0 ORDER BY rowid", r => r.GetString(0), Device.State.AndroidId));
        }

        [Fact]
        public void TheWatchdogPutsBackTheMissingManagerAndAsksNothingWhenNotTracking()
        {
            // Location and upload are scheduled without the manager. The alarm is set by calling
            // the receiver's method directly, not through the home screen.
            Schedule(Location, typeof(JobServiceLocation));
            Schedule(Upload, typeof(JobServiceLocationBuffer));
            new AlarmManagerBroadcastReceiver().AlarmManagerService(Application.Context);
            WaitFor(() => Device.Alarms.Scheduled.Count == 1);

            Assert.Equal(1, Device.Alarms.FireAll());
            WaitFor(() => Device.Alarms.Scheduled.Count == 1);

            // After the alarm only the manager job is left: the other two are gone and the missing
            // manager is back.
            Assert.Equal(new[] { Manager }, Device.Jobs.Scheduled.Select(j => j.Id));
            // No trip is tracked, so notification 9099 is never posted.
            Assert.Null(Device.Notifications.Find(9099));
        }

        #endregion

        public new void Dispose()
        {
            // Restores departure, arrival and status from the snapshot and clears the real
            // departure and arrival.
            RemoteBackend.Store.Execute("UPDATE trips SET programmed_departure = @p0, programmed_arrival = @p1, operating_status_id = @p2, real_departure = NULL, real_arrival = NULL WHERE trip_id = 2001",
                seededTrip.Departure, seededTrip.Arrival, seededTrip.Status);
            // Frames and the device row are keyed by this device's Android id, so only its back
            // end rows are removed.
            RemoteBackend.Store.Execute("DELETE FROM frames WHERE imei = @p0", Device.State.AndroidId);
            RemoteBackend.Store.Execute("DELETE FROM devices WHERE imei = @p0", Device.State.AndroidId);
            base.Dispose();
        }
    }
}
