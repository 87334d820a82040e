using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The app's screens and dialogs written from their callers, reached as the driver reaches them.</summary>
    [Collection("Device")]
    public class AppScreensTests : DataDevice
    {
        readonly string database;

        public AppScreensTests()
        {
            Device.Resources.RegisterApp(typeof(ApplicationStartActivity).Assembly);
            database = CreateDatabase();
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, database, "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.DriverName, "Ana Torres", "SessionData");
            SharedPreferencesHelper.AddInt(SessionKeys.VehicleId, 31, "SessionData");
        }

        /// <summary>Trip 4 with one stop, selected as the driver selects it on the trip list.</summary>
        void SelectTrip()
        {
            new TripInfoRepository(database).CreateWithScales(new[] { new TripInfo
            {
                TripId = 4, TripDisplayName = "Ruta norte",
                ProgrammedDepartureTime = DateTime.Today, ProgrammedArrivalTime = DateTime.Today.AddHours(5),
                TripScales = new List<TripScale> { new TripScale { CheckPointId = 9, TripId = 4, ScaleOrder = 1, CheckPointName = "Finca A" } }
            }});
            SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, "4", "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.OperatingStatusName, "Programado", "SessionData");
            SharedPreferencesHelper.AddInt(SessionKeys.OperatingStatusId, 1, "SessionData");
        }

        [Fact]
        public void TheTimePickedForTheMaintenanceStartIsShownOnItsButton()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(MaintenanceRegisterActivity));
            Device.Screen.Tap("btnStartTime");
            Device.MainThread.WaitIdle();
            Device.Screen.SetTime(14, 35);
            Device.Screen.PressDialogButton("positive");

            Assert.Contains("[btnStartTime] Button \"14:35\"", Device.Screen.Print());
        }
    }
}
