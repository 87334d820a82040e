/*
 * Home screen that shows the module buttons the signed-in user may open and starts background
 * work. OnCreate checks permissions, inflates the layout, stores the device's Android ID as IMEI,
 * wires the buttons and maps each to a module id, then reveals the buttons whose module id appears
 * in the user's permissions. Those permissions come from shared preferences when cached, otherwise
 * from the service, and are then cached as JSON. It also clears the selected trip, offers a Play
 * Store update when the stored store version is newer, and starts tracking and an alarm.
 */
using Android.Content;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Provider;
using Android.Views;


using System;
using System.Collections.Generic;
using Google.Android.Material.Snackbar;
using Xamarin.Essentials;
using Action = System.Action;

using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

using Intent = Android.Content.Intent;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar")]

    public class MainActivity : MenuBarActivity
    {

        /// <summary>
        /// Taken from the application context; it is the package id handed to the Play Store update
        /// request.
        /// </summary>
        readonly string PACKAGE_NAME = global::Android.App.Application.Context.PackageName;

        #region Constans

        /// <summary>
        /// Module ids as they appear in UserPermissionSetting.ModuleId; each is mapped to its
        /// button in BindMenuOptions.
        /// </summary>
        const int
            DRIVER_TRIPS_MODULE_ID = 106,
            CAPTURE_DATA_MODULE_ID = 110;
        #endregion

        #region Controles
        Button btnTrips, btnCapture;
        RelativeLayout rlMainActivity;
        IDictionary<int, Button> _MenuOptions;
        #endregion

        #region properties
        /// <summary>
        /// Keys are module ids and values the buttons that module unlocks; created on first use so
        /// BindMenuOptions and AuthorizeModules share one dictionary.
        /// </summary>
        private IDictionary<int, Button> MenuOptions
        {
            get
            {
                if (_MenuOptions == null)
                {
                    _MenuOptions = new System.Collections.Generic.Dictionary<int, Button>();
                }
                return _MenuOptions;
            }
        }
        #endregion

        #region Repositories
        PrisarixServiceClient _PrisarixServiceClient;
        private PrisarixServiceClient PrisarixServiceClient
        {
            get
            {
                if (_PrisarixServiceClient == null)
                {
                    _PrisarixServiceClient = new PrisarixServiceClient();
                }
                return _PrisarixServiceClient;
            }
        }
        #endregion



        /// <summary>
        /// Stored as text in shared preferences; a missing value reads back as 0.
        /// </summary>
        public int SelectedTrip
        {
            get
            {
                return Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId));
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, value.ToString());
            }
        }

        public string IMEI
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.IMEI);
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.IMEI, value);
            }
        }

        public string PlayStoreVersion
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.PlayStoreVersion);
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.PlayStoreVersion, value.ToString());
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            AndroidHelper.ValidatedPermission(Permissions, this);

            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.content_with_header);

            // Has to run before AuthorizeModules, because it fills MenuOptions; with the order
            // reversed no module id would match and no button would be shown.
            InitilizeComponents();

            AuthorizeModules();

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // Resets the trip id that other screens read from preferences, so returning here
            // always starts with no trip chosen.
            SelectedTrip = 0;

            rlMainActivity = FindViewById<RelativeLayout>(Resource.Id.rlMainActivity);


            var currentVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

            // Compared as versions, so "1.10" is ordered above "1.9".
            var isNewVersion = AndroidHelper.CompareVersions(currentVersion, PlayStoreVersion);

            // The prompt needs a stored store version, a negative comparison result and Android
            // 7.0 (API 24) or later.
            if (!string.IsNullOrEmpty(PlayStoreVersion) && isNewVersion < 0 && Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
            {
                // SetDuration(10000) is called after LengthIndefinite, so the later value wins and
                // the bar shows for ten seconds.
                Snackbar.Make(rlMainActivity, Resource.String.new_version, Snackbar.LengthIndefinite)
                    .SetAction("Actualizar", v =>
                    {
                        SendToUpdate();
                    }).SetDuration(10000).Show();
            }

            StartTrackingManager();

            AlarmManagerService();

        }

        private void SendToUpdate()
        {
            GooglePlayServiceClient.TryUpdateAppPlayStore(this, PACKAGE_NAME);
        }

        private void InitilizeComponents()
        {
            GetAndroidId();

            HeaderTitle = Resources.GetString(Resource.String.title_activity_main);

            InitializeHeaderComponents();

            btnTrips = FindViewById<Button>(Resource.Id.btnTrips);
            btnCapture = FindViewById<Button>(Resource.Id.btnCaptureData);

            btnTrips.Click += btnTrips_Click;
            btnCapture.Click += BtnCaptureData_Click;

            BindMenuOptions();

        }

        void GetAndroidId()
        {
            string id = Android.Provider.Settings.System.GetString(ContentResolver, Settings.System.AndroidId);

            // A null or empty ID leaves any IMEI already stored unchanged.
            if (!string.IsNullOrEmpty(id))
            {
                // Values longer than 19 characters are cut to their first 19; a 20-character ID
                // loses its last character.
                if (id.Length > 19)
                {
                    IMEI = id.Substring(0, 19);

                }
                else
                {
                    IMEI = id;
                }
            }
        }


        private void BtnCaptureData_Click(object sender, EventArgs e)
        {
            LayoutHelper.StartActivity(this, typeof(FormsModuleActivity), false);
        }

        private void BindMenuOptions()
        {
            MenuOptions[DRIVER_TRIPS_MODULE_ID] = btnTrips;
            MenuOptions[CAPTURE_DATA_MODULE_ID] = btnCapture;
        }

        private void btnTrips_Click(object sender, EventArgs e)
        {
            AndroidHelper.ValidatedPermission(Permissions, this);
            // Forwards the "Activity_Error" extra this activity was started with, sending an empty
            // string when it was absent.
            var error = Intent.GetStringExtra("Activity_Error") ?? string.Empty;

            IDictionary<string, string> payload = new Dictionary<string, string>
            {
                { "Activity_Error", error }
            };

            LayoutHelper.StartActivity(this, typeof(DriverTripsActivity), payload, true);
        }

        private void AuthorizeModules()
        {

            try
            {
                IEnumerable<UserPermissionSetting> userPermissions;

                // Once a non-empty value is cached, the service is never called again here, so
                // permission changes on the server are not picked up while the cache remains.
                var cachedPermission = SharedPreferencesHelper.Get(SessionKeys.UserPermissionSetting);

                var isCachedPermission = !string.IsNullOrEmpty(cachedPermission);

                if (isCachedPermission)
                {
                    userPermissions = JsonHelper.Deserialize<IEnumerable<UserPermissionSetting>>(cachedPermission);
                }
                else
                {
                    userPermissions = PrisarixServiceClient.GetUserPermissions();

                    var serializedObj = JsonHelper.Serialize(userPermissions);

                    SharedPreferencesHelper.Add(SessionKeys.UserPermissionSetting, serializedObj);
                }


                // Buttons are only ever made visible here, never hidden; any button not granted
                // keeps the visibility set in its layout.
                if (userPermissions != null)
                {

                    foreach (var userPermission in userPermissions)
                    {
                        // Permission entries for module ids with no button here are ignored, and
                        // repeated ids just set the same button visible again.
                        if (MenuOptions.ContainsKey(userPermission.ModuleId))
                        {
                            var control = MenuOptions[userPermission.ModuleId];

                            if (control != null)
                            {
                                LayoutHelper.SetVisible(control, true);
                            }
                        }
                    }
                }
            }
            catch
            {
                LayoutHelper.ShowToast(this, GetString(Resource.String.no_data_found), ToastLength.Short);
            }
        }

    }
}
