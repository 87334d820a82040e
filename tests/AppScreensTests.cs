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

        [Fact]
        public void AnIncidentTappedOnTheTripNewsScreenIsStoredAsPending()
        {
            new EvenTypeRepository(database).Create(new EventType { EventTypeId = 5, Name = "Pinchazo", IconName = "pinchazo.png" });
            new AppSettingsRepository(database).Create(new List<AppSettings> { new AppSettings { SettingId = 1, SettingName = "LogisticsEventsEnabled", SettingValue = "0" } });
            SharedPreferencesHelper.Add(SessionKeys.UserName, "ana", "SessionData");
            var activity = Device.Activities.Launch(typeof(TripNewsActivity));
            Device.MainThread.WaitIdle();

            Device.MainThread.Invoke(() => activity.FindViewById(5).PerformClick());
            Assert.Contains("[lblIncidentName] TextView \"Pinchazo\"", Device.Screen.Print());
            Device.Screen.Type("txtIncidentDetail", "Llanta trasera");
            Device.Screen.Tap("btnIncidentAgree");

            var news = new TripNewsRepository(database).GetAll().Single();
            Assert.Equal(5, news.EventTypeId);
            Assert.Equal("Llanta trasera", news.EventDetail);
            Assert.Equal(0, news.StatusCode);
            Assert.Null(Device.Screen.Dialog);
        }

        /// <summary>Trip 4 with one stop, selected as the driver selects it on the trip list.</summary>
        void SelectTrip(string extendedInfo = null)
        {
            new TripInfoRepository(database).CreateWithScales(new[] { new TripInfo
            {
                TripId = 4, TripDisplayName = "Ruta norte", TripExtendedInfo = extendedInfo,
                ProgrammedDepartureTime = DateTime.Today, ProgrammedArrivalTime = DateTime.Today.AddHours(5),
                TripScales = new List<TripScale> { new TripScale { CheckPointId = 9, TripId = 4, ScaleOrder = 1, CheckPointName = "Finca A" } }
            }});
            SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, "4", "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.OperatingStatusName, "Programado", "SessionData");
            SharedPreferencesHelper.AddInt(SessionKeys.OperatingStatusId, 1, "SessionData");
        }

        [Fact]
        public void TheTripStatusChosenInTheDialogIsKeptForTheTripScreen()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(TripsScalesActivity));
            Device.Screen.Tap("btnManageStatus");
            Assert.Contains("[ddlOperatingStatus] Spinner selected=0 \"Programado\"", Device.Screen.Print());
            Device.Screen.SelectItem("ddlOperatingStatus", 1);
            Device.Screen.Tap("btnManageStatusAgree");

            Assert.Equal(2, SharedPreferencesHelper.GetInt(SessionKeys.OperatingStatusId, "SessionData"));
            Assert.Equal("En ejecución", SharedPreferencesHelper.Get(SessionKeys.OperatingStatusName, "SessionData"));
            Assert.Contains("[btnManageStatus] Button \"En ejecución\"", Device.Screen.Print());
        }

        [Fact]
        public void TheTripExtendedInfoShowsOneLinePerCustomField()
        {
            SelectTrip("[{\"FieldId\":1,\"TripCustomFieldName\":\"Cliente\",\"FieldValue\":\"Lacteos SA\"},{\"FieldId\":2,\"TripCustomFieldName\":\"Muelle\",\"FieldValue\":\"3\"}]");
            Device.Activities.Launch(typeof(TripsScalesActivity));
            Device.Screen.Tap("ivtTripInfo");

            string screen = Device.Screen.Print();
            Assert.Contains("TextView \"Cliente: Lacteos SA\"", screen);
            Assert.Contains("TextView \"Muelle: 3\"", screen);
            Device.Screen.Tap("btnTripExtendedInfoClose");
            Assert.Null(Device.Screen.Dialog);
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
