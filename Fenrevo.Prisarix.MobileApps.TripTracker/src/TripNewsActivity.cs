/*
 * Screen for trip news that builds its header and option menu through the MenuBarActivity base,
 * then fills two fragment holders. The option menu bar is hidden when no trip is selected in
 * preferences. The logistic-events fragment is added only when the local setting
 * LogisticsEventsEnabled equals 1, and the incident fragment is always added. Database and
 * resource paths come from the shared preferences written at startup.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan | Android.Views.SoftInput.StateHidden)]
    public class TripNewsActivity : MenuBarActivity
    {

        private string UserToken
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            }
        }

        public string UserName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
            }
        }

        public string VehicleName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.VehicleName, "SessionData");
            }
        }

        public int TripId { get; set; }

        public int SelectedEventTypeId { get; set; }

        private string DatabasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
            }
        }

        public string BasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.BasePath, "SessionData");
            }
        }

        [ThreadStatic]
        EvenTypeRepository _EvenTypeRepository;

        /// <summary>
        /// Built on first use from the database path stored in preferences and reused afterwards.
        /// </summary>
        public EvenTypeRepository EvenTypeRepository
        {
            get
            {
                if (_EvenTypeRepository == null)
                {
                    _EvenTypeRepository = new EvenTypeRepository(DatabasePath);
                }
                return _EvenTypeRepository;
            }
        }

        /// <summary>
        /// Stays null unless the logistic-events setting is enabled.
        /// </summary>
        Android.Widget.FrameLayout LogisticEvents;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_trip_news);
            InitializeComponents();
        }


        private void MStandAlonToolBar_MenuItemClick(object sender, Toolbar.MenuItemClickEventArgs e)
        {
            // Forwards the clicked menu item's id to the base class handler.
            BarMenuItemClick(e.Item.ItemId);
        }
        /// <summary>
        /// Initialize all controls
        /// </summary>
        protected void InitializeComponents()
        {
            HeaderTitle = GetString(Resource.String.tel_header_title);
            ItemSelected = Resource.Id.TripNewsActivity;
            InitializeOptionMenuBar();
            base.InitializeHeaderComponents();

            // HasTripId also stores the parsed trip id in TripId, so TripId only carries a
            // selection after this call; with no selection it stays 0.
            if (!HasTripId())
            {
                this.OptionMenuBar.Visibility = Android.Views.ViewStates.Gone;
            }

            var logisticCfg = LocalDBHelper.GetLocalAppSettingValue("LogisticsEventsEnabled");

            // Convert.ToInt32 turns a null setting into 0, so a missing setting leaves the
            // logistic panel hidden; a non-numeric value throws FormatException.
            if (Convert.ToInt32(logisticCfg).Equals(1))
            {
                LogisticEvents = (Android.Widget.FrameLayout)FindViewById(Resource.Id.logistic_events_frame_holder);
                LogisticEvents.Visibility = Android.Views.ViewStates.Visible;
                AndroidX.Fragment.App.Fragment fragment_logistic = new LogisticEventsFragment(this);
                FragmentUtil.AddFragment(this, fragment_logistic, Resource.Id.logistic_events_frame_holder);
            }

            // The incident fragment is added whether or not a trip is selected.
            AndroidX.Fragment.App.Fragment fragment_incidents = new IncidentFragment(this);
            FragmentUtil.AddFragment(this, fragment_incidents, Resource.Id.incidents_frame_holder);
        }

        private bool HasTripId()
        {            
            bool validate = false;

            string result = SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData");

            if (!string.IsNullOrEmpty(result))
            {
                // Parsed with the invariant culture: text such as "42" gives 42, while non-numeric
                // text throws FormatException.
                TripId = Convert.ToInt32(result, System.Globalization.CultureInfo.InvariantCulture);
                validate = true;
            }

            return validate;
        }

    }
}
