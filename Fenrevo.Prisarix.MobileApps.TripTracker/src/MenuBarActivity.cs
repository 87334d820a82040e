/*
 * Serves as a base screen that gives subclasses a toolbar with a menu, a bottom navigation bar, a
 * local listener for location status broadcasts, and control of background tracking work. A
 * subclass sets HeaderTitle, then calls InitializeHeaderComponents and InitializeOptionMenuBar
 * after its layout is in place, since both look up views by id. Selections on either bar go
 * through a switch that starts other screens, shows the version, opens diagnostics or exits.
 * Exiting is refused while the location job runs; otherwise the jobs and the alarm armed by
 * AlarmManagerService are cancelled, stored user data and session preferences are cleared, and the
 * start screen opens on a cleared stack.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.BottomNavigation;
using Java.Lang;
using Java.Lang.Reflect;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.ServiceModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;
using Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Screen size and orientation changes are declared as handled, so rotating does not recreate
    /// the activity, and the registered receiver, lazily built helpers and ItemSelected survive a
    /// rotation.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class MenuBarActivity : AppCompatActivity
    {
        [ThreadStatic]
        private LocalDBHelper _LocalDBHelper;
        /// <summary>
        /// Built on first read with this activity as its context and reused after that; Exit relies
        /// on it to clear user data.
        /// </summary>
        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    _LocalDBHelper = new LocalDBHelper(this);
                }
                return _LocalDBHelper;
            }
        }
        [ThreadStatic]
        private JobServiceHelper _JobServiceHelper;
        /// <summary>
        /// Built on first read with the application context rather than the activity; every job
        /// check and cancel in this class goes through it.
        /// </summary>
        public JobServiceHelper JobServiceHelper
        {
            get
            {
                if (_JobServiceHelper == null)
                {
                    _JobServiceHelper = new JobServiceHelper(ApplicationContext);
                }
                return _JobServiceHelper;
            }
        }
        [ThreadStatic]
        private AlarmManagerHelper _AlarmManagerHelper;
        public AlarmManagerHelper AlarmManagerHelper
        {
            get
            {
                if(_AlarmManagerHelper == null)
                {
                    _AlarmManagerHelper = new AlarmManagerHelper(ApplicationContext);
                }
                return _AlarmManagerHelper;
            }
        }

        protected AndroidX.AppCompat.Widget.Toolbar HeaderBar;
        /// <summary>
        /// AlarmManagerService fills both on a worker thread, and StopAllService reuses
        /// PendingIntent when it is set.
        /// </summary>
        public AlarmManager AlarmManager { get; set; }
        public PendingIntent PendingIntent { get; set; }

        protected string HeaderTitle;

        protected Android.Widget.LinearLayout btnScales;
        protected Android.Widget.LinearLayout btnCaptureData;
        protected Android.Widget.LinearLayout btnNavigation;
        protected Android.Widget.LinearLayout btnTripNews;
        protected BottomNavigationView OptionMenuBar;
        LocationBroadcastReceiver LocationBroadcastReceiver;
        
        /// <summary>
        /// Menu item id of the last bottom bar choice; zero means no item is re-checked when the
        /// bar is built.
        /// </summary>
        public int ItemSelected;

        public string[] _permissions;
        /// <summary>
        /// Built once and cached in _permissions, then checked through
        /// AndroidHelper.ValidatedPermission when the header is initialized; a subclass can
        /// override the property to ask for a different set.
        /// </summary>
        public virtual string[] Permissions
        {
            get
            {
                if (_permissions == null)
                {
                    _permissions = new string[]
                   {
                     "android.permission.ACCESS_FINE_LOCATION",
                     "android.permission.ACCESS_COARSE_LOCATION",
                     "android.permission.INTERNET",
                     "android.permission.WRITE_EXTERNAL_STORAGE",
                     "android.permission.READ_PHONE_STATE",
                     "android.permission.CAMERA",
                     "android.permission.ACCESS_NETWORK_STATE",
                     "android.permission.WAKE_LOCK"
                   };
                }
                return _permissions;
            }
        }

        /// <summary>
        /// Must run after the layout holding action_bar is set, or FindViewById returns null and
        /// setting Title throws; HeaderTitle is copied only once, here. The screen stays on while
        /// this window is visible.
        /// </summary>
        protected virtual void InitializeHeaderComponents()
        {
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            AndroidHelper.ValidatedPermission(Permissions, this);

            HeaderBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.action_bar);
            HeaderBar.Title = HeaderTitle;
            HeaderBar.InflateMenu(Resource.Menu.Options_menu);
            HeaderBar.MenuItemClick += HeaderBar_MenuItemClick;

            if (LocationBroadcastReceiver != null)
                AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager
                    .GetInstance(this)
                    .UnregisterReceiver(LocationBroadcastReceiver);
            LocationBroadcastReceiver = new LocationBroadcastReceiver();
            LocationBroadcastReceiver.OnMessenger += LocationBroadcastReceiver_OnMessenger;
            // Any earlier receiver is removed first, and the current one is removed in OnDestroy.
            AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager
                .GetInstance(this)
                .RegisterReceiver(
                LocationBroadcastReceiver,
                new Android.Content.IntentFilter("LocationService"));
        }

        /// <summary>
        /// Unregistering before the base call means no location broadcast reaches a destroyed
        /// activity; clearing the field keeps the same receiver from being unregistered twice.
        /// </summary>
        protected override void OnDestroy()
        {
            if (LocationBroadcastReceiver != null)
            {
                AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager
                    .GetInstance(this)
                    .UnregisterReceiver(LocationBroadcastReceiver);
                LocationBroadcastReceiver = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Shows the same GPS warning toast for every broadcast, whatever locationStatus holds.
        /// </summary>
        private void LocationBroadcastReceiver_OnMessenger(bool locationStatus)
        {
            Android.Widget.Toast.MakeText(this, "El servicio de ubicación se encuentra inactivo, por favor activar el GPS para mejorar la precisión de la ubicación.", ToastLength.Long).Show();
        }

        private void HeaderBar_MenuItemClick(object sender, AndroidX.AppCompat.Widget.Toolbar.MenuItemClickEventArgs e)
        {
            BarMenuItemClick(e.Item.ItemId);
        }

        /// <summary>
        /// When ItemSelected is nonzero its item is marked checked so the bar shows the current
        /// choice; an id missing from second_menu makes FindItem return null and the call throw.
        /// </summary>
        public void InitializeOptionMenuBar()
        {
            OptionMenuBar = FindViewById<BottomNavigationView>(Resource.Id.optionMenuBar);
            OptionMenuBar.InflateMenu(Resource.Menu.second_menu);
            this.SetShiftMode(OptionMenuBar, false, false);
            OptionMenuBar.NavigationItemSelected += OptionMenuBar_NavigationItemSelected;
            if(ItemSelected != 0)
                OptionMenuBar.Menu.FindItem(ItemSelected).SetChecked(true);
        }

        private void OptionMenuBar_NavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            // Stored before the switch, so it changes even for ids that start no screen.
            ItemSelected = e.Item.ItemId;
            switch (e.Item.ItemId)
            {
                case Resource.Id.FormActivity:
                    LayoutHelper.StartActivity(this, typeof(FormsModuleActivity), true);
                    break;
                case Resource.Id.NavigationScalesActivity:
                    LayoutHelper.StartActivity(this, typeof(NavigationScalesActivity), true);
                    break;
                case Resource.Id.TripNewsActivity:
                    LayoutHelper.StartActivity(this, typeof(TripNewsActivity), true);
                    break;
                case Resource.Id.TripsScalesActivity:
                    LayoutHelper.StartActivity(this, typeof(TripsScalesActivity), true);
                    break;
            }
        }

        /// <summary>
        /// Unknown ids do nothing. The MainActivity case is skipped when this already is
        /// MainActivity, so that screen is not started over itself.
        /// </summary>
        public void BarMenuItemClick(int itemSelected)
        {
            switch (itemSelected)
            {
                case Resource.Id.MainActivity:
                    if (!(this is MainActivity))
                        LayoutHelper.StartActivity(this, typeof(MainActivity), true);
                    break;
                case Resource.Id.action_Version:
                    string versionMessage = "Versión: " + GetVersion();
                    LayoutHelper.ShowToast(BaseContext, versionMessage, ToastLength.Short);
                    break;
                case Resource.Id.exitApp:
                    TryExitApp();
                    break;
                case Resource.Id.action_Diagnostic:
                    // The instance is created with this activity and not kept.
                    new _AppDiagnostic(this);
                    break;
            }
        }

        /// <summary>
        /// Get this app version
        /// </summary>
        /// <returns>version</returns>
        public string GetVersion()
        {
            // Returns an empty string when BaseContext is null; otherwise VersionName comes from
            // package info read with no extra flags.
            string version = string.Empty;
            if (BaseContext != null)
            {
                version = BaseContext.PackageManager.GetPackageInfo(BaseContext.PackageName, 0).VersionName;
            }
            return version;
        }

        /// <summary>
        /// While the location job is running the user only gets an alert and nothing is stopped or
        /// cleared. An exception from the check or from Exit is logged at info level and the app
        /// stays open, possibly with only some exit steps done.
        /// </summary>
        protected void TryExitApp()
        {
            try
            {
                if (JobServiceHelper.IsJobServiceRunning((int)ServiceIdentification.JobServicePrimaryLocationId))
                {
                    LayoutHelper.ShowAlert(this, "No se puede cerrar sesión porque un viaje está siendo rastreado.", "");
                    return;
                }
                StopAllService();
                Exit();
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Info("MenuBarActivity", ex.Message);
            }
        }

        /// <summary>
        /// An exception in one cancel skips the steps after it, is written to the console and does
        /// not reach the caller.
        /// </summary>
        public void StopAllService()
        {
            try
            {
                // Each job is cancelled by its own id; the alarm is found by its request code and
                // receiver, whichever screen or receiver armed it.
                JobServiceHelper.CancelJobServiceRunning((int)ServiceIdentification.JobServicePrimaryTrackingManager);

                JobServiceHelper.CancelJobServiceRunning((int)ServiceIdentification.JobServicePrimaryLocationBufferId);

                JobServiceHelper.CancelJobServiceRunning((int)ServiceIdentification.JobServicePrimaryLocationId);

                // With NoCreate, GetBroadcast returns null instead of creating an intent when none
                // with request code 1111 and this receiver exists, so no armed alarm means nothing
                // to cancel.
                PendingIntent = PendingIntent ?? PendingIntent.GetBroadcast(this, 1111, new Intent(this, typeof(AlarmManagerBroadcastReceiver)), PendingIntentFlags.NoCreate | PendingIntentFlags.Immutable);
                if (PendingIntent != null)
                {
                    ((AlarmManager)GetSystemService(AlarmService)).Cancel(PendingIntent);
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Error StopAllService: " + ex.Message);
            }
        }

        /// <summary>
        /// User data and the SessionData preferences are removed before the start screen is
        /// launched with a cleared back stack, so that screen finds no session.
        /// </summary>
        private void Exit()
        {
            LocalDBHelper.ClearUserData();
            SharedPreferencesHelper.DeleteAllSettings("SessionData");
            LayoutHelper.StartActivityWithClearStack(this,typeof(ApplicationStartActivity));
        }

        /// <summary>
        /// Reads the bar's first child as the menu view, writes its private mShiftingMode field
        /// through Java reflection, re-applies each item's checked state and refreshes the view. A
        /// first child of another type returns early; a missing field or failed reflection is
        /// swallowed and the bar keeps its default look.
        /// </summary>
        private void SetShiftMode(BottomNavigationView OptionMenuBar, bool enableShiftMode, bool enableItemShiftMode)
        {
            try
            {
                var menuView = OptionMenuBar.GetChildAt(0) as BottomNavigationMenuView;
                if (menuView == null) return;
                var shiftMode = menuView.Class.GetDeclaredField("mShiftingMode");
                shiftMode.Accessible = true;
                shiftMode.SetBoolean(menuView, enableShiftMode);
                shiftMode.Accessible = false;
                shiftMode.Dispose();

                for (var i = 0; i < menuView.ChildCount; i++)
                {
                    var item = menuView.GetChildAt(i) as BottomNavigationItemView;
                    item?.SetChecked(item.ItemData.IsChecked);
                }

                menuView.UpdateMenuView();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The tracking job decrypts the password from the stored session values itself, so it is
        /// not written to the preferences in plain text.
        /// </summary>
        protected void StartTrackingManager()
        {
            // Scheduled only when not already running, so repeated calls add no duplicate; it
            // passes 1000 * 60 = 60,000 ms, one minute, to RunJobService.
            if (!JobServiceHelper.IsJobServiceRunning((int)ServiceIdentification.JobServicePrimaryTrackingManager))
            {
                ComponentName serviceComponent = new ComponentName(ApplicationContext, Java.Lang.Class.FromType(typeof(JobServiceTrackingManager)));
                JobServiceHelper.RunJobService(serviceComponent, 1000 * 60, (int)ServiceIdentification.JobServicePrimaryTrackingManager);
            }
        }

        /// <summary>
        /// Receivers registered on the same LocalBroadcastManager for action
        /// PermissionBroadcastReceiver get permissionId under the PermissionStatus extra.
        /// </summary>
        private void SendBroadcastInfo(int permissionId)
        {
            var bManager = AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(this);
            Intent intent = new Intent("PermissionBroadcastReceiver");
            intent.PutExtra("PermissionStatus", permissionId);
            bManager.SendBroadcast(intent);
        }

        /// <summary>
        /// Returns at once and does its work on a thread pool thread. Request code 1111 and the
        /// AlarmManagerBroadcastReceiver target must match the lookup in StopAllService; with
        /// UpdateCurrent a repeat call reuses the same PendingIntent, so the new alarm replaces the
        /// earlier one. Trigger time is 45 minutes, 2,700,000 ms, added to the current time since
        /// boot.
        /// </summary>
        public void AlarmManagerService()
        {
            Task.Run(() =>
            {
                //Set the alarm to go off in 45min.
                long timeBeforeNextRun = Convert.ToInt32(TimeSpan.FromMinutes(45).TotalMilliseconds) + SystemClock.ElapsedRealtime();

                //Create an instance of the Alarm Manager
                AlarmManager = (AlarmManager)GetSystemService(AlarmService);

                //Create an intent to your AlarmManagerBroadcastReceiver
                Intent alarmIntent = new Intent(this, typeof(AlarmManagerBroadcastReceiver));

                //With the intent, create a PendingIntent 
                PendingIntent = PendingIntent.GetBroadcast(this, 1111, alarmIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);


                // API 23 and up uses SetExactAndAllowWhileIdle so the alarm can fire during Doze;
                // API 21 and 22 use SetExact; older versions fall back to Set.
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    //ELAPSED_REALTIME_WAKEUP uses the time since boot and wakes up the device when the alarm goes off
                    AlarmManager.SetExactAndAllowWhileIdle(AlarmType.ElapsedRealtimeWakeup, timeBeforeNextRun, PendingIntent);
                }
                else
                if ((int)Build.VERSION.SdkInt >= 21)
                    AlarmManager.SetExact(AlarmType.ElapsedRealtimeWakeup, timeBeforeNextRun, PendingIntent);
                else
                    AlarmManager.Set(AlarmType.ElapsedRealtimeWakeup, timeBeforeNextRun, PendingIntent);
            });
        }
    }
}
