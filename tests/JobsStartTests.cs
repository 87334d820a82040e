/*
 * Walks the driver's start against the running back end: the launcher, sign-in and the data load
 * into a local database, then the terms page, the permissions screen, the home screen's module
 * buttons, its header menu and sign-out. Start, SignIn and StartHome from the base class drive the
 * app. The helpers read the SessionData preferences, count the back end's terms-log rows and name
 * the database file the app builds. Some tests seed a stored session with SeedSignedIn instead of
 * signing in, and tests that change the process-wide web proxy or connectivity restore them in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using PrisarixSecurityManager = Fenrevo.Prisarix.MobileApps.Security.PrisarixSecurityManager;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;
using Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The driver's way from the launcher to the home screen: sign-in, the data load, the terms,
    /// the permissions, the home screen, its header menu and sign-out.
    /// </summary>
    [Collection("Device")]
    public class JobsStartTests : AppDevice
    {
        /// <summary>
        /// Every session value lives in the SessionData preferences file; a cleared key reads as
        /// null.
        /// </summary>
        static string Pref(string key) => SharedPreferencesHelper.Get(key, "SessionData");

        /// <summary>
        /// Counts the back end's terms-log rows for user 1010 whose device id is a single space,
        /// the id the app sends on newer Android versions.
        /// </summary>
        static long HabeasLogs() => (long)RemoteBackend.Store.Scalar("SELECT COUNT(*) FROM habeas_log WHERE user_name = '1010' AND device_id = ' '");

        /// <summary>
        /// The file the app creates in its files directory; the tests compare it with the stored
        /// DatabasePath and open it directly.
        /// </summary>
        string Database => Path.Combine(Device.Storage.FilesDir, "PrisarixTripTrackerDb.db3");

        [Fact]
        public void TheFirstSignInLoadsTheDriversDataAndTheAcceptedTermsLeadHome()
        {
            // A user who has not accepted the terms yet (the back end remembers an earlier acceptance).
            RemoteBackend.Store.Execute("DELETE FROM habeas_log WHERE user_name = '1010'");
            Start();
            SignIn();

            // The session of the back end's sign-in, the password kept encrypted with its own key.
            Assert.Equal("1010", Pref(SessionKeys.UserName));
            // The stored token must match the back end's session row for the same user.
            Assert.Equal("1010", RemoteBackend.Store.Scalar("SELECT user_name FROM sessions WHERE token = @p0", Pref(SessionKeys.UserToken)));
            // The stored password differs from the plain one, yet it decrypts with the key kept
            // beside it.
            Assert.NotEqual("conductor1010", Pref(SessionKeys.EncryptedPassword));
            Assert.Equal("conductor1010", PrisarixSecurityManager.DecryptText(Pref(SessionKeys.EncryptedPassword), Pref(SessionKeys.SymmetricEncryptionKey)));

            // The local database built from the scripts and filled from the back end.
            Assert.Equal(Database, Pref(SessionKeys.DatabasePath));
            Assert.Equal("Ana Rojas", Pref(SessionKeys.DriverName));
            Assert.Equal("10", Pref(SessionKeys.DriverId));
            // The 4-hour refresh interval loaded here decides, in the restart test, whether a
            // start reloads the data.
            Assert.Equal("4", new AppSettingsRepository(Database).GetAll().Single(s => s.SettingName == "TripTrackerRefreshTimespanHours").SettingValue);
            var trips = new TripInfoRepository(Database);
            // The driver's three trips arrive, and trip 1001 comes with its four scales.
            Assert.Equal(new[] { 1001, 1002, 1003 }, trips.GetAll().Select(t => t.TripId).OrderBy(id => id));
            Assert.Equal(4, trips.GetWithScales(1001).TripScales.Count);
            var eventTypes = new EvenTypeRepository(Database).GetAll();
            Assert.Contains(eventTypes, e => e.Name == "Accidente");
            // Event type icons are downloaded after the load, so the test waits until each icon
            // file exists under the base path.
            WaitFor(() => eventTypes.All(e => File.Exists(Path.Combine(Pref(SessionKeys.BasePath), e.IconName))));
            Assert.Equal(4, new LogisticEventTypeRepository(Database).GetAll().Count());
            var forms = new UserFormsRepository(Database).GetAll().Select(f => f.FormId).ToList();
            Assert.Contains(1, forms);
            Assert.Contains(23, forms);
            var listFields = new DataFormFieldRepository(Database).GetAll().Where(f => f.DataTypeId == 9).Select(f => f.FieldId).ToList();
            Assert.NotEmpty(listFields);
            // Every list-type field has at least one list item loaded.
            Assert.All(listFields, id => Assert.Contains(new DataFormFieldListItemRepository(Database).GetAll(), i => i.FieldId == id));
            Assert.Contains("Planta Ubaté", File.ReadAllText(Path.Combine(Device.Storage.FilesDir, "CheckPointJson.json")));
            var updated = new EnvironmentRepository(Database).GetAll().Single(v => v.VariableKey == "LatestUpdateDate").VariableValue;
            // LatestUpdateDate is written in UTC by the load, so it must fall within the last five
            // minutes.
            Assert.InRange(DateTime.Parse(updated), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow);

            // The terms page; accepting is logged on the back end and remembered.
            Assert.IsType<HabeasDataActivity>(Device.Activities.Current);
            Assert.Contains("[wvHabeasData] WebView url=https://terms.example/privacy/terms.html", Device.Screen.Print());
            // Uptime and the log count are taken before agreeing, so the new log row and the
            // alarm's trigger time are measured from this point.
            long uptime = Device.MainThread.UptimeMillis, logged = HabeasLogs();
            Device.Screen.Tap("btnHabeasDataAgree");
            WaitFor(() => Device.Activities.Current is MainActivity);
            // On API 29 and later the device id is refused to apps: the code sends one space.
            Assert.Equal(logged + 1, HabeasLogs());
            // Accepting also sets the local setting to 1, so the terms are not asked again.
            Assert.Equal("1", new AppSettingsRepository(Database).GetAll().Single(s => s.SettingName == "HabeasDataAgreementAccepted").SettingValue);

            // The buttons of the user's modules, the tracking manager job and the 45-minute alarm.
            string home = Device.Screen.Print();
            Assert.Contains("[btnTrips] Button \"Mis viajes\"", home);
            Assert.Contains("[btnCaptureData] Button \"Captura de datos\"", home);
            // Job id 2024 is the tracking job; the sign-out test checks that it is removed.
            Assert.Contains(Device.Jobs.Scheduled, j => j.Id == 2024 && j.Service.Type == typeof(JobServiceTrackingManager));
            // The alarm is set at least 45 × 60000 = 2,700,000 ms after the captured uptime, and
            // its intent targets the alarm receiver.
            WaitFor(() => Device.Alarms.Scheduled.Any(a => a.TriggerAtMillis >= uptime + 45 * 60000));
            Assert.Equal(typeof(AlarmManagerBroadcastReceiver), Device.Alarms.Scheduled.Single(a => a.TriggerAtMillis >= uptime + 45 * 60000).Intent.Component.Type);
            Assert.Empty(Device.MainThread.Errors);
        }
    
        [Fact]
        public void TheUpdateScreenOpensTheStoreOrGoesOnToSignIn()
        {
            Start();
            // The store lookup fails offline, so the code shows the update screen only as it does
            // when the store has a newer version: with that version stored.
            var start = (ApplicationStartActivity)Device.Activities.Current;
            // Storing 9.0 and adding the update fragment on the main thread reproduces what the
            // start screen does when the store reports a newer version.
            start.PlayStoreVersion = "9.0";
            Device.MainThread.Invoke(() => FragmentUtil.AddFragment(start, UpdateAppActivity.NewInstance(start), TripTracker.Resource.Id.mainContent));
            Device.MainThread.WaitIdle();
            Assert.Contains("fragments: UpdateAppActivity", Device.Screen.Print());

            // Accepting opens the store's page for this package through an external VIEW intent.
            Device.Screen.Tap("btnDialogUpdateAccept");
            Device.MainThread.WaitIdle();
            Assert.Equal("android.intent.action.VIEW market://details?id=" + Android.App.Application.Context.PackageName, Device.Activities.ExternalIntents.Last());

            // Cancelling skips the update and shows the sign-in form.
            Device.Screen.Tap("btnDialogUpdateCancel");
            Device.MainThread.WaitIdle();
            string screen = Device.Screen.Print();
            Assert.Contains("LoginActivity", screen);
            Assert.Contains("[btnLogin] Button", screen);
        }

        [Fact]
        public void SignInRefusesEmptyFieldsAWrongPasswordAndNoNetwork()
        {
            Start();
            // An empty sign-in marks both fields with their own error and sends nothing.
            Device.Screen.Tap("btnLogin");
            Device.MainThread.WaitIdle();
            string screen = Device.Screen.Print();
            Assert.Contains("[txtUserName] EditText error=\"El usuario es requerido.\"", screen);
            Assert.Contains("[txtPassword] EditText error=\"La contraseña es requerida.\"", screen);

            Device.Screen.Type("txtUserName", "1010");
            Device.Screen.Type("txtPassword", "conductor");
            // Typing into the fields clears their errors.
            Assert.DoesNotContain("error=", Device.Screen.Print());
            Device.Screen.Tap("btnLogin");
            WaitFor(() => Device.Screen.Dialog == null);
            // The back end's fault, shown up to its "Tipo:" part.
            Assert.Contains("[lblError] TextView \"Usuario o contraseña incorrectos. \"", Device.Screen.Print());

            // The default proxy is global to the process, so it is saved here and restored in
            // finally for the other tests.
            var backend = System.Net.WebRequest.DefaultWebProxy;
            try
            {
                Device.Screen.Type("txtPassword", "conductor1010");
                // An unreachable proxy makes the request fail to connect, which shows the server
                // message instead of a sign-in error.
                System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("127.0.0.1", 9);
                Device.Screen.Tap("btnLogin");
                WaitFor(() => Device.Screen.Dialog == null);
                Assert.Contains("[lblError] TextView \"No fue posible conectarse con el servidor.\"", Device.Screen.Print());

                // With the device offline the app reports the lost connection instead. After all
                // three failures no token is stored and the start screen stays.
                Device.State.Connected = false;
                Device.Screen.Tap("btnLogin");
                WaitFor(() => Device.Screen.Dialog == null);
                Assert.Contains("[lblError] TextView \"No hay conexión a internet.\"", Device.Screen.Print());
                Assert.Null(Pref(SessionKeys.UserToken));
                Assert.IsType<ApplicationStartActivity>(Device.Activities.Current);
            }
            finally
            {
                System.Net.WebRequest.DefaultWebProxy = backend;
                Device.State.Connected = true;
            }
        }

        [Fact]
        public void AStoredSessionWithoutTokenHasExpiredAndIsCleared()
        {
            // A stored database and user name but no token: the start treats the session as
            // expired.
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, CreateDatabase(), "SessionData");
            SharedPreferencesHelper.Add(SessionKeys.UserName, "1010", "SessionData");
            // A trip is seeded so that the clearing of the user's data is visible afterwards.
            new TripInfoRepository(Database).CreateWithScales(new[] { new Dto.TripModel.TripInfo { TripId = 1001, ProgrammedDepartureTime = DateTime.Today, ProgrammedArrivalTime = DateTime.Today } });

            Start();

            Assert.Contains("[lblError] TextView \"Su sesión ha expirado.\"", Device.Screen.Print());
            Assert.Null(Pref(SessionKeys.UserName));
            Assert.Empty(new TripInfoRepository(Database).GetAll());
        }

        [Fact]
        public void TheHeaderMenuGoesHomeShowsTheVersionAndDiagnosticAndSignsOut()
        {
            StartHome();
            Device.Screen.Tap("btnTrips");
            WaitFor(() => Device.Activities.Current is DriverTripsActivity);
            // The home item returns to MainActivity and leaves no trips screen on the stack.
            Device.Screen.PickMenuItem("MainActivity");
            WaitFor(() => Device.Activities.Current is MainActivity);
            Assert.Empty(Device.Activities.Stack.OfType<DriverTripsActivity>());

            Device.Screen.PickMenuItem("action_Version");
            // The version item shows the app's version as a toast.
            Assert.Equal("Versión: 1.0", Device.Screen.Toasts.Last());

            // The diagnostic dialog shows the link of a missing permission until it is granted.
            Device.State.SetPermission(Android.Manifest.Permission.Camera, false);
            Device.Screen.PickMenuItem("action_Diagnostic");
            string dialog = Device.Screen.Print();
            Assert.Contains("[txtCameraActive] TextView \"Activar\"", dialog);
            Assert.DoesNotContain("[txtPhoneActive]", dialog);
            Device.Screen.Tap("txtCameraActive");
            // Tapping the link asks for the camera permission with request code 102; once it is
            // granted, refreshing hides the link.
            Assert.Contains((Android.Manifest.Permission.Camera, 102), Device.State.RequestedPermissions);
            Device.State.SetPermission(Android.Manifest.Permission.Camera, true);
            Device.Screen.Tap("btnRefreshPermission");
            Assert.DoesNotContain("[txtCameraActive]", Device.Screen.Print());
            Device.Screen.Back();

            // Sign-out with no trip tracked: jobs and alarm stopped, user data and session cleared, back to the start.
            Device.Screen.PickMenuItem("exitApp");
            // Sign-out leaves only the start screen on the stack.
            WaitFor(() => Device.Activities.Current is ApplicationStartActivity);
            Assert.Single(Device.Activities.Stack);
            Assert.Contains("[btnLogin] Button", Device.Screen.Print());
            // The tracking job and the alarm are cancelled, the token is cleared, and the trips
            // and forms tables are emptied.
            Assert.DoesNotContain(Device.Jobs.Scheduled, j => j.Id == 2024);
            Assert.DoesNotContain(Device.Alarms.Scheduled, a => a.Intent.Component?.Type == typeof(AlarmManagerBroadcastReceiver));
            Assert.Null(Pref(SessionKeys.UserToken));
            Assert.Empty(new TripInfoRepository(Database).GetAll());
            Assert.Empty(new UserFormsRepository(Database).GetAll());
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void StartingAgainGoesStraightOnRefreshesWhenDueAndAsksForADeniedPermission()
        {
            StartHome();
            var environment = new EnvironmentRepository(Database);
            // The first load stamps the app's version, so a later refresh keeps the database.
            Assert.Equal("1.0", environment.GetAll().Single(v => v.VariableKey == "AppVersion").VariableValue);
            var news = new TripNewsRepository(Database);
            // Two records, 49 and 47 hours old, one on each side of the 48-hour purge limit.
            news.Create(new Dto.TripModel.TripNews { DateTimeTicks = "1", SaveDate = DateTime.Now.AddHours(-49), UserName = "1010" });
            news.Create(new Dto.TripModel.TripNews { DateTimeTicks = "2", SaveDate = DateTime.Now.AddHours(-47), UserName = "1010" });
            string loaded = environment.GetAll().Single(v => v.VariableKey == "LatestUpdateDate").VariableValue;

            // The stored session goes straight on; the data, loaded less than 4 hours ago, stays as it is.
            Device.Screen.Back();
            Start();
            // Back closed the home screen, so Start launched the app again with the stored session
            // and went straight to MainActivity.
            WaitFor(() => Device.Activities.Current is MainActivity);
            // The data was loaded moments ago, within the 4-hour interval, so neither the update
            // date nor the records change.
            Assert.Equal(loaded, environment.GetAll().Single(v => v.VariableKey == "LatestUpdateDate").VariableValue);
            Assert.Equal(2, news.GetAll().Count());

            // 5 hours later the data is due: records older than 48 hours are purged and all is loaded again.
            var latest = environment.GetAll().Single(v => v.VariableKey == "LatestUpdateDate");
            // Setting the last load 5 hours back, in the stored format, passes the 4-hour
            // interval, so the next start reloads.
            latest.VariableValue = DateTime.UtcNow.AddHours(-5).ToString("yyyy-MM-dd HH:mm:ss");
            environment.Update(latest);
            // With a permission denied, the permissions screen.
            Device.State.SetPermission(Android.Manifest.Permission.Camera, false);
            Device.Screen.Back();
            Start();
            WaitFor(() => Device.Activities.Current is RequestPermissionActivity);
            // The reload purges the 49-hour record and keeps the 47-hour one, while the
            // permissions screen opens for the denied camera.
            WaitFor(() => news.GetAll().Count() == 1);
            // The pending record younger than 48 hours is still there, or already sent.
            Assert.Equal("2", news.GetAll().Single().DateTimeTicks);
            Assert.Equal("1.0", environment.GetAll().Single(v => v.VariableKey == "AppVersion").VariableValue);
            string reloaded = environment.GetAll().Single(v => v.VariableKey == "LatestUpdateDate").VariableValue;
            Assert.InRange(DateTime.Parse(reloaded), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow);

            string screen = Device.Screen.Print();
            // Only the denied permission has a link; after granting it, refresh and continue lead
            // home.
            Assert.Contains("[btn_camera_active] TextView", screen);
            Assert.DoesNotContain("[btn_phone_active]", screen);
            Device.State.SetPermission(Android.Manifest.Permission.Camera, true);
            Device.Screen.Tap("btnRefreshPermission");
            Device.Screen.Tap("btnContinue");
            WaitFor(() => Device.Activities.Current is MainActivity);
            Assert.Empty(Device.MainThread.Errors);
        }

        /// <summary>A driver signed in before, with the terms to accept and a token the back end no longer knows.</summary>
        void SeedSignedIn(params (string Name, string Value)[] settings)
        {
            // Builds a new database and registers a session with the token caducado, which the
            // back end does not know, and a password encrypted with a freshly built key. It then
            // stores the given settings numbered from 1 in order, so three settings get ids 1, 2
            // and 3.
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, CreateDatabase(), "SessionData");
            string key = PrisarixSecurityManager.BuildSymmetricEncryptionKey();
            Security.SessionHelper.SessionRegister("1010", "caducado", key, PrisarixSecurityManager.EncryptText("conductor1010", key));
            new AppSettingsRepository(Database).Create(settings.Select((s, i) => new Dto.AppSettings { SettingId = i + 1, SettingName = s.Name, SettingValue = s.Value }).ToList());
        }

        [Fact]
        public void TheTermsStayWhenTheirLogFailsAndDecliningThemSignsOut()
        {
            // The terms check is enabled and not yet accepted, with the page URL to show.
            SeedSignedIn(("HabeasDataValidationEnabled", "1"), ("HabeasDataAgreementAccepted", "0"), ("TermsConditionsPageURL", "https://terms.example/privacy/terms.html"));
            Device.Activities.Launch(typeof(HabeasDataActivity));

            // Agreeing fails because the back end refuses the token: the error dialog shows its
            // type and the setting stays 0.
            Device.Screen.Tap("btnHabeasDataAgree");
            Assert.Contains("dialog: \"La sesión no es válida. Tipo: InvalidTokenException\"", Device.Screen.Print());
            Assert.Equal("0", new AppSettingsRepository(Database).GetAll().Single(s => s.SettingName == "HabeasDataAgreementAccepted").SettingValue);
            Device.Screen.PressDialogButton("OK");

            // Declining signs out: the start screen shows the sign-in form and the user name is
            // cleared.
            Device.Screen.Tap("btnHabeasDataCancel");
            WaitFor(() => Device.Activities.Current is ApplicationStartActivity);
            Assert.Contains("[btnLogin] Button", Device.Screen.Print());
            Assert.Null(Pref(SessionKeys.UserName));
        }

        [Fact]
        public void ThePermissionsScreenAsksForEachMissingOneAndRefusesToGoOn()
        {
            // Battery optimisation is still applied and the camera is denied, and only these two
            // links show; the storage and background-location links do not.
            Device.State.IgnoringBatteryOptimizations = false;
            Device.State.SetPermission(Android.Manifest.Permission.Camera, false);
            Device.Activities.Launch(typeof(RequestPermissionActivity));
            string screen = Device.Screen.Print();
            Assert.Contains("[btn_battery_active] TextView", screen);
            Assert.Contains("[btn_camera_active] TextView", screen);
            Assert.DoesNotContain("[btn_storage_active]", screen);
            Assert.DoesNotContain("[btn_Ubication_Background_active]", screen);

            // Continuing while any permission is missing is refused with a dialog.
            Device.Screen.Tap("btnContinue");
            Assert.Contains("dialog: \"Permisos Requeridos\" \"Para continuar debe aceptar todos los permisos de la aplicación.\"", Device.Screen.Print());
            Device.Screen.PressDialogButton("OK");

            // The battery link opens the system request to ignore battery optimisations for this
            // package; the camera link asks for the permission with request code 102.
            Device.Screen.Tap("btn_battery_active");
            Device.MainThread.WaitIdle();
            Assert.Equal("android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS package:" + Android.App.Application.Context.PackageName, Device.Activities.ExternalIntents.Last());
            Device.Screen.Tap("btn_camera_active");
            Assert.Equal((Android.Manifest.Permission.Camera, 102), Device.State.RequestedPermissions.Last());

            // After the battery exemption a refresh hides its link, but the camera is still
            // denied, so continuing is still refused.
            Device.State.IgnoringBatteryOptimizations = true;
            Device.Screen.Tap("btnRefreshPermission");
            screen = Device.Screen.Print();
            Assert.DoesNotContain("[btn_battery_active]", screen);
            Assert.Contains("[btn_camera_active] TextView", screen);
            Device.Screen.Tap("btnContinue");
            Assert.NotNull(Device.Screen.Dialog);
            Assert.IsType<RequestPermissionActivity>(Device.Activities.Current);
        }

        [Fact]
        public void TheHomeShowsTheButtonsOfTheUsersModulesOnly()
        {
            SeedSignedIn();
            // The cached module list grants the trips module and one module without a name, so
            // only the trips button shows.
            SharedPreferencesHelper.Add(SessionKeys.UserPermissionSetting, "[{\"ModuleId\":106,\"ModuleName\":\"Viajes\"},{\"ModuleId\":300}]");
            Device.Activities.Launch(typeof(MainActivity));
            string home = Device.Screen.Print();
            Assert.Contains("[btnTrips] Button", home);
            Assert.DoesNotContain("[btnCaptureData]", home);

            // Without a cached list the back end is asked, and it refuses the token: no button, a toast.
            SharedPreferencesHelper.Add(SessionKeys.UserPermissionSetting, "");
            Device.Activities.Launch(typeof(MainActivity));
            Assert.DoesNotContain("[btnTrips]", Device.Screen.Print());
            Assert.Equal("No se encontraron datos.", Device.Screen.Toasts.Last());
        }
}
}
