/*
 * Seeds one pending form, one trip news record and one logistic event log into a fresh local
 * database for a signed-in driver. It then drives the dispatcher's three send methods, either
 * directly or by binding to the service. It checks the local send statuses, the back end's rows
 * and how many connections a cut network saw. The constructor's seeding, Pass and LocalStatuses
 * all work on the same database path. Dispose removes the one back end row that has no per-run
 * key.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Fenrevo.Prisarix.MobileApps.TripTracker.Services;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The dispatcher's passes over the records waiting in the app's database: forms, trip news and logistic event logs.</summary>
    [Collection("Device")]
    public class JobsBackgroundDispatcherTests : JobsBackgroundDevice, IDisposable
    {
        readonly string database;
        /// <summary>
        /// A 32-digit hex GUID, new for each test instance, written as the form's RowKey and the
        /// news' DateTimeTicks so the back end queries below match only this run's rows.
        /// </summary>
        readonly string rowKey = Guid.NewGuid().ToString("N");

        public JobsBackgroundDispatcherTests()
        {
            // Each test instance gets its own local database, whose path is also stored under
            // SessionKeys.DatabasePath in the SessionData preferences.
            database = CreateDatabase();
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, database, "SessionData");
            SignedIn("1010", "conductor1010");
            new FormDataRepository(database).Create(new FormDataInfo { FormId = 7, Partitionkey = "7", RowKey = rowKey, JsonFormData = "{\"SOAT\":true}", SaveDate = DateTime.Now });
            new TripNewsRepository(database).Create(new TripNews { DateTimeTicks = rowKey, EventTypeId = 1, EventDetail = "Derrumbe", UserName = "1010", SaveDate = DateTime.Now });
            // The log carries no user name; the back end count below expects the row under '1010',
            // the driver signed in above.
            new LogisticEventLogRepository(database).Create(new LogisticEventLog { TripId = 1001, EventTypeId = 3, CreatedDateUtc = DateTime.UtcNow, StartTime = DateTime.Now, StatusCode = 1 });
        }

        /// <summary>
        /// Sends forms, then news, then logs; the tests count connections only after the whole
        /// pass.
        /// </summary>
        static void Pass(DispatcherService dispatcher)
        {
            dispatcher.SendFormDataToServer();
            dispatcher.SendTripNewsToServer();
            dispatcher.SendLogisticEventLog();
        }

        /// <summary>
        /// Send status of each table's record, in Pass order; Single throws if a table holds none
        /// or more than one.
        /// </summary>
        int[] LocalStatuses() => new[]
        {
            new FormDataRepository(database).GetAll().Single().StatusCode,
            new TripNewsRepository(database).GetAll().Single().StatusCode,
            new LogisticEventLogRepository(database).GetAll().Single().SendStatusCode
        };

        [Fact]
        public void RecordsThatFailToGoStayPendingAndGoOnALaterPassOnlyOnce()
        {
            var dispatcher = new DispatcherService();
            using (var cut = new CutNetwork())
            {
                Pass(dispatcher);
                // One connection per send method: each tries its record once within the pass.
                Assert.Equal(3, cut.Connections);
            }
            // Failed sends leave every record at 0, still pending.
            Assert.Equal(new[] { 0, 0, 0 }, LocalStatuses());

            Pass(dispatcher);
            Assert.Equal(new[] { 1, 1, 1 }, LocalStatuses());
            Assert.Equal("{\"SOAT\":true}", RemoteBackend.Store.Scalar("SELECT json_form_data FROM form_data WHERE form_id = 7 AND row_key = @p0", rowKey));
            Assert.Equal("Derrumbe", RemoteBackend.Store.Scalar("SELECT event_detail FROM trip_news WHERE date_time_ticks = @p0", rowKey));
            Assert.Equal(1L, RemoteBackend.Store.Scalar("SELECT COUNT(*) FROM logistic_event_logs WHERE trip_id = 1001 AND event_type_id = 3 AND user_name = '1010'"));

            using (var cut = new CutNetwork())
            {
                Pass(dispatcher);
                // Records already at status 1 open no connection at all, so nothing is sent twice.
                Assert.Equal(0, cut.Connections);
            }
        }

        [Fact]
        public void TwoClientsBoundToTheDispatcherShareOneUploadLoop()
        {
            var intent = new Intent(Application.Context, typeof(DispatcherService));
            var first = new DispatcherServiceConnection(null);
            var second = new DispatcherServiceConnection(null);
            using (var cut = new CutNetwork())
            {
                Application.Context.BindService(intent, first, Bind.AutoCreate);
                Application.Context.BindService(intent, second, Bind.AutoCreate);
                // Both bindings reach the same service; after the second has its binder and three
                // connections were tried, a further second with the count still at 3 shows that no
                // second upload loop started.
                WaitFor(() => second.Binder != null && cut.Connections >= 3);
                System.Threading.Thread.Sleep(1000);
                Assert.Equal(3, cut.Connections);
                Application.Context.UnbindService(first);
                Application.Context.UnbindService(second);
            }
        }

        /// <summary>
        /// Declared new and listed again with IDisposable, so xUnit's IDisposable call lands here;
        /// it removes the back end log, then runs the base cleanup.
        /// </summary>
        public new void Dispose()
        {
            RemoteBackend.Store.Execute("DELETE FROM logistic_event_logs WHERE trip_id = 1001 AND event_type_id = 3 AND user_name = '1010'");
            base.Dispose();
        }
    }
}
