/*
 * Launcher screen that shows the installed version and then looks up the version published on the
 * Play Store. If the store has a newer version, it opens an update screen. Otherwise it opens the
 * login screen. OnCreate reads the installed version before InitializeComponents runs, because the
 * comparison needs it. The store version is saved to shared preferences only when the update
 * screen is chosen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Utils;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateAlwaysHidden)]
    public class ApplicationStartActivity : AppCompatActivity
    {
        /// <summary>
        /// Read when the activity object is constructed, from the application context rather than
        /// from this activity.
        /// </summary>
        private readonly string PACKAGE_NAME = Application.Context.PackageName;
        private string CurrentVersion;
        private TextView lblVersion;
        public string PlayStoreVersion
        {
            get
            { return SharedPreferencesHelper.Get(SessionKeys.PlayStoreVersion, "SessionData"); }
            // The getter and setter use the same key in the "SessionData" store.
            set { SharedPreferencesHelper.Add(SessionKeys.PlayStoreVersion, value.ToString(), "SessionData"); }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LoadingActivity);

            CurrentVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

            lblVersion = FindViewById<TextView>(Resource.Id.lblVersion);

            PackageInfo pinfo = PackageManager.GetPackageInfo(PackageName, 0);
            lblVersion.Text = "Ver: "+pinfo.VersionName;

            InitializeComponents();
        }

        /// <summary>
        /// async void, so OnCreate returns before the store lookup finishes, and the first fragment
        /// is added only when it completes.
        /// </summary>
        private async void InitializeComponents()
        {

            string playStoreVersion = await GooglePlayServiceClient.GetPlayStoreVersion(PACKAGE_NAME);

            int versionComparison = AndroidHelper.CompareVersions(CurrentVersion, playStoreVersion);

            // A null or empty store version always leads to the login screen. Otherwise a negative
            // comparison result is taken to mean the installed version is behind the store's.
            if (!string.IsNullOrEmpty(playStoreVersion) && versionComparison < 0)
            {

                this.PlayStoreVersion = playStoreVersion;

                var mainFragment = Fenrevo.Prisarix.MobileApps.TripTracker.UpdateAppActivity.NewInstance(this);
                FragmentUtil.AddFragment(this, mainFragment, Resource.Id.mainContent);
            }
            else
            {
                var mainFragment = LoginActivity.NewInstance(this);

                FragmentUtil.AddFragment(this, mainFragment, Resource.Id.mainContent);
            }
        }
    }
}
