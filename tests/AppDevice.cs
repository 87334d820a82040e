using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using Android.App;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The app installed on a fresh device, with the back-end stand-in behind the device's HTTP proxy:
    /// the driver starts it from the launcher and signs in as a user of the back end's seed.
    /// </summary>
    public abstract class AppDevice : DataDevice
    {
        protected static readonly System.Reflection.Assembly App = typeof(TripTracker.ApplicationStartActivity).Assembly;

        protected AppDevice()
        {
            _ = RemoteBackend.Store;
            Device.Resources.RegisterApp(App);
            Application.Context = new Application(Device.Resources.ManifestAttribute("package"));
        }

        /// <summary>Starts the app from the launcher and waits until the device is idle.</summary>
        protected void Start()
        {
            Device.Activities.Launch(Device.Activities.MainLauncher(App));
            Device.MainThread.WaitIdle();
        }

        /// <summary>Types the user and password on the sign-in screen, taps the button and waits until the data is loaded and the next screen is open.</summary>
        protected void SignIn(string userName = "1010", string password = "conductor1010")
        {
            Device.Screen.Type("txtUserName", userName);
            Device.Screen.Type("txtPassword", password);
            Device.Screen.Tap("btnLogin");
            WaitFor(() => !(Device.Activities.Current is TripTracker.ApplicationStartActivity || Device.Activities.Current is TripTracker.SplashActivity));
        }

        /// <summary>Starts the app, signs in and accepts the terms: the home screen.</summary>
        protected void StartHome(string userName = "1010", string password = "conductor1010")
        {
            Start();
            SignIn(userName, password);
            if (Device.Activities.Current is TripTracker.HabeasDataActivity)
            {
                Device.Screen.Tap("btnHabeasDataAgree");
            }
            WaitFor(() => Device.Activities.Current is TripTracker.MainActivity);
        }

        /// <summary>From home: the forms menu, after choosing the day's first trip on the trip list when asked.</summary>
        protected void OpenForms(bool withTrip)
        {
            StartHome();
            if (withTrip)
            {
                Device.Screen.Tap("btnTrips");
                WaitFor(() => Device.Activities.Current is TripTracker.DriverTripsActivity);
                Device.Screen.SelectItem("lstTrips", 0);
                WaitFor(() => Device.Activities.Current is TripTracker.TripsScalesActivity);
                Device.Screen.PickMenuItem("FormActivity");
            }
            else
            {
                Device.Screen.Tap("btnCaptureData");
            }
            WaitFor(() => Device.Activities.Current is TripTracker.FormsModuleActivity);
        }

        protected static DeviceRepository.FormDataRepository LocalForms => new DeviceRepository.FormDataRepository(DeviceRepository.SharedPreferencesHelper.Get(TripTracker.SessionKeys.DatabasePath));

        readonly string started = Backend.Store.Date(System.DateTime.UtcNow.AddSeconds(-1));

        /// <summary>The form of that id the back end received during this test, or null.</summary>
        protected string SentForm(int formId) =>
            RemoteBackend.Store.Query("SELECT json_form_data FROM form_data WHERE form_id = @p0 AND user_name = '1010' AND received_utc >= @p1", r => r.GetString(0), formId, started).SingleOrDefault();

        /// <summary>Trip 4 of vehicle 501, stopping at farms A (3001) and B (3002), stored and chosen as the trip list does (for a device whose data is set up by the test).</summary>
        protected static void SelectTrip()
        {
            string database = DeviceRepository.SharedPreferencesHelper.Get(TripTracker.SessionKeys.DatabasePath);
            new DeviceRepository.TripInfoRepository(database).CreateWithScales(new[] { new Dto.TripModel.TripInfo
            {
                TripId = 4, TripDisplayName = "Ruta norte", TripRouteTemplateId = 7001, TripRouteTemplateName = "Ruta norte", VehicleId = 501, VehicleName = "ABC501",
                DriverId = 10, ProgrammedDepartureTime = DateTime.Today, ProgrammedArrivalTime = DateTime.Today.AddHours(5),
                TripScales = new System.Collections.Generic.List<Dto.TripModel.TripScale> { new Dto.TripModel.TripScale { CheckPointId = 3001, TripId = 4, ScaleOrder = 1, CheckPointName = "Finca A" },
                                                   new Dto.TripModel.TripScale { CheckPointId = 3002, TripId = 4, ScaleOrder = 2, CheckPointName = "Finca B" } }
            }});
            DeviceRepository.SharedPreferencesHelper.Add(TripTracker.SessionKeys.SelectedTripId, "4");
        }

        /// <summary>Items of the forms' lists (field, key, "text-aux" value), stored as the data load stores them.</summary>
        protected static void AddListItems(params (int Field, int Key, string Value)[] items) =>
            new DeviceRepository.DataFormFieldListItemRepository(DeviceRepository.SharedPreferencesHelper.Get(TripTracker.SessionKeys.DatabasePath))
                .Create(items.Select(i => new Dto.FormDataModel.DataFormFieldListItem(i.Field, new Dto.DropDownListItem { Key = i.Key, Value = i.Value })).ToList());

        /// <summary>The screen once the device is idle.</summary>
        protected static string Screen()
        {
            Device.MainThread.WaitIdle();
            return Device.Screen.Print();
        }

        /// <summary>Picks the button at that position in every radio group on the screen, as a driver answering a whole checklist (but the one named).</summary>
        protected static void AnswerEveryRadioGroup(int position, string except = null)
        {
            foreach (System.Text.RegularExpressions.Match group in System.Text.RegularExpressions.Regex.Matches(Device.Screen.Print(), @"\[(#?\w+)\] RadioGroup"))
                if (group.Groups[1].Value != except) Device.Screen.SelectItem(group.Groups[1].Value, position);
        }

        /// <summary>Answers "Si" to the send's question, finds the saved message, closes it and checks the screen it leads back to.</summary>
        protected static void ConfirmSaved<TNext>(string message)
        {
            Device.Screen.PressDialogButton("Si");
            Xunit.Assert.Contains(message, Device.Screen.Print());
            Device.Screen.PressDialogButton("OK");
            Device.MainThread.WaitIdle();
            Xunit.Assert.IsType<TNext>(Device.Activities.Current);
        }

        /// <summary>Waits (60 s at most) until the condition holds on an idle device.</summary>
        protected static void WaitFor(Func<bool> condition, int timeoutMillis = 60000)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMillis)
            {
                Device.MainThread.WaitIdle(2000, 100);
                if (condition()) return;
                Thread.Sleep(50);
            }
            throw new TimeoutException("The device did not reach the expected state:\n" + Device.Screen.Print());
        }
    }
}
