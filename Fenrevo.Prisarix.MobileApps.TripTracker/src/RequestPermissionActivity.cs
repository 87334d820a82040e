/*
 * Shows the app's required permissions (battery optimization exemption, storage or media images,
 * phone state, camera, coarse location and, on Android 10 and later, background location), marks
 * each as granted or missing, and lets the user request each missing one. OnCreate inflates the
 * layout and InitializeComponents binds the views, wires the buttons and runs the first
 * ValidatePermissionInfo pass. That pass repaints every row from the live permission state and
 * attaches a request handler to each missing row. Each request handler redraws the screen right
 * after asking, and the refresh button redraws it again later. The continue button opens
 * MainActivity only when ValidatePermissions finds nothing missing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.LocalBroadcastManager.Content;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Listed configuration changes do not recreate the activity, so the bound view fields and
    /// handlers survive keyboard and screen-size changes; the screen is locked to portrait.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class RequestPermissionActivity : AppCompatActivity
    {
        #region Components
        /// <summary>
        /// Label views, one per permission row; their text color is set by ValidatePermissionInfo
        /// to the granted or the missing color.
        /// </summary>
        TextView txtBattery;
        TextView txtStorage;
        TextView txtPhone;
        TextView txtCamera;
        TextView txtUbication;
        TextView txtUbicationBackground;
        /// <summary>
        /// Underlined, clickable views shown only while a permission is missing; each opens the
        /// request for its row.
        /// </summary>
        TextView txtBatteryActive;
        TextView txtStorageActive;
        TextView txtPhoneActive;
        TextView txtCameraActive;
        TextView txtUbicationActive;
        TextView txtUbicationBackgroundActive;
        /// <summary>
        /// Icons tinted with primaryColor when granted and accentColor when missing;
        /// ubication_icon_2 belongs to the background location row.
        /// </summary>
        ImageView battery_icon;
        ImageView storage_icon;
        ImageView phone_icon;
        ImageView camera_icon;
        ImageView ubication_icon;
        ImageView ubication_icon_2;
        Button btnRefreshPermission;
        Button btnContinue;
        #endregion

        #region Variables
        /// <summary>
        /// This field hides the inherited Activity.Intent property, so inside this class the bare
        /// name means this reused settings intent, and the launching intent must be read through
        /// base.Intent.
        /// </summary>
        Intent Intent;
        #endregion

        #region Activity Methods
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The title feature must be removed before SetContentView, since window features
            // cannot change once content is set.
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_request_permission);
            InitializeComponents();
        }
        #endregion

        #region Methods
        private void InitializeComponents()
        {
            // Created once and reused by TxtBatteryActive_Click, whose SetAction and SetData calls
            // overwrite the previous values each time.
            Intent = new Intent();
            
            txtBattery = FindViewById<TextView>(Resource.Id.txtBattery);
            txtStorage = FindViewById<TextView>(Resource.Id.txtStorage);
            txtPhone = FindViewById<TextView>(Resource.Id.txtPhone);
            txtCamera = FindViewById<TextView>(Resource.Id.txtCamera);
            txtUbication = FindViewById<TextView>(Resource.Id.txt_ubication);
            txtUbicationBackground = FindViewById<TextView>(Resource.Id.txt_ubication_Background);
            txtBatteryActive = FindViewById<TextView>(Resource.Id.btn_battery_active);
            txtStorageActive = FindViewById<TextView>(Resource.Id.btn_storage_active);
            txtPhoneActive = FindViewById<TextView>(Resource.Id.btn_phone_active);
            txtCameraActive = FindViewById<TextView>(Resource.Id.btn_camera_active);
            txtUbicationActive = FindViewById<TextView>(Resource.Id.btn_Ubication_active);
            txtUbicationBackgroundActive = FindViewById<TextView>(Resource.Id.btn_Ubication_Background_active);
            battery_icon = FindViewById<ImageView>(Resource.Id.battery_icon);
            storage_icon = FindViewById<ImageView>(Resource.Id.storage_icon);
            phone_icon = FindViewById<ImageView>(Resource.Id.phone_icon);
            camera_icon = FindViewById<ImageView>(Resource.Id.camera_icon);
            ubication_icon = FindViewById<ImageView>(Resource.Id.ubication_icon);
            ubication_icon_2 = FindViewById<ImageView>(Resource.Id.ubication_icon_2);
            btnRefreshPermission = FindViewById<Button>(Resource.Id.btnRefreshPermission);
            btnContinue = FindViewById<Button>(Resource.Id.btnContinue);

            // Both buttons are wired exactly once here, because OnCreate runs once per activity
            // instance.
            btnRefreshPermission.Click += BtnRefresh_Click;
            btnContinue.Click += BtnContinue_Click;

            // The first pass must follow the FindViewById calls, since it writes to every bound
            // view.
            ValidatePermissionInfo();

            // Keeps the display awake for as long as this activity's window is shown.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        private void BtnContinue_Click(object sender, EventArgs e)
        {
            // ValidatePermissions stops at the first missing item, so this is false if any single
            // requirement is unmet.
            var flag = ValidatePermissions();

            if (!flag)
            {
                LayoutHelper.ShowAlert(this, "Para continuar debe aceptar todos los permisos de la aplicación.", "Permisos Requeridos");
                return;
            }

            // Reads the launching intent, not the reused field, and forwards its Activity_Error
            // extra. When the extra is absent or the activity has no intent, an empty string is
            // passed on instead of null.
            var activityError = base.Intent?.GetStringExtra("Activity_Error") ?? string.Empty;

            var additionalInfo = new Dictionary<string, string>
            {
                { "Activity_Error", activityError }
            };

            LayoutHelper.StartActivity(this, typeof(MainActivity), additionalInfo, true);
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            ValidatePermissionInfo();
        }

        /// <summary>
        /// Redraws every row from the current system state rather than from stored flags, so it can
        /// run any number of times. Each row has two outcomes. If granted, the icon is tinted
        /// primaryColor, the request link is hidden and the label gets the granted color. If
        /// missing, the icon is tinted accentColor, the link is underlined, shown and given its
        /// click handler, and the label gets the missing color.
        /// </summary>
        private void ValidatePermissionInfo()
        {
            // The battery row checks whether the package is exempt from battery optimizations, not
            // a runtime permission.
            var powerManager = (PowerManager)GetSystemService(Context.PowerService);
            var packageName = PackageName;
            if (powerManager.IsIgnoringBatteryOptimizations(packageName))
            {
                DrawableCompat.SetTint(battery_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtBatteryActive.Visibility = ViewStates.Gone;
                txtBattery.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(battery_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                // Removing the handler before adding it keeps exactly one subscription, even
                // though this method runs on every refresh and after every request.
                txtBatteryActive.Click -= TxtBatteryActive_Click;
                txtBatteryActive.Click += TxtBatteryActive_Click;
                txtBatteryActive.PaintFlags = PaintFlags.UnderlineText;
                txtBatteryActive.Visibility = ViewStates.Visible;
                txtBattery.SetTextColor(Color.ParseColor("#FF0000"));
            }

            // Storage is checked by API level: WriteExternalStorage below 33 and ReadMediaImages
            // from 33 on. The two conditions exclude each other, so exactly one block repaints the
            // storage row. For example, on API 34 only ReadMediaImages is checked.
            if ((int)Android.OS.Build.VERSION.SdkInt < 33)
            {
                if (ContextCompat.CheckSelfPermission((Android.Content.Context)this, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                    txtStorageActive.Visibility = ViewStates.Gone;
                    txtStorage.SetTextColor(Color.ParseColor("#548235"));
                }
                else
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                    txtStorageActive.Click -= TxtStorageActive_Click;
                    txtStorageActive.Click += TxtStorageActive_Click;
                    txtStorageActive.PaintFlags = PaintFlags.UnderlineText;
                    txtStorageActive.Visibility = ViewStates.Visible;
                    txtStorage.SetTextColor(Color.ParseColor("#FF0000"));
                }
            }

            if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
            {
                if (ContextCompat.CheckSelfPermission((Android.Content.Context)this, Android.Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Granted)
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                    txtStorageActive.Visibility = ViewStates.Gone;
                    txtStorage.SetTextColor(Color.ParseColor("#548235"));
                }
                else
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                    txtStorageActive.Click -= TxtStorageActive_Click;
                    txtStorageActive.Click += TxtStorageActive_Click;
                    txtStorageActive.PaintFlags = PaintFlags.UnderlineText;
                    txtStorageActive.Visibility = ViewStates.Visible;
                    txtStorage.SetTextColor(Color.ParseColor("#FF0000"));
                }
            }

            // The phone, camera and coarse location rows follow the same two-branch repaint with
            // their own permission and handler.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Granted)
            {
                DrawableCompat.SetTint(phone_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtPhoneActive.Visibility = ViewStates.Gone;
                txtPhone.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(phone_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                txtPhoneActive.Click -= TxtPhoneActive_Click;
                txtPhoneActive.Click += TxtPhoneActive_Click;
                txtPhoneActive.PaintFlags = PaintFlags.UnderlineText;
                txtPhoneActive.Visibility = ViewStates.Visible;
                txtPhone.SetTextColor(Color.ParseColor("#FF0000"));
            }


            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
            {
                DrawableCompat.SetTint(camera_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtCameraActive.Visibility = ViewStates.Gone;
                txtCamera.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(camera_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                txtCameraActive.Click -= TxtCameraActive_Click;
                txtCameraActive.Click += TxtCameraActive_Click;
                txtCameraActive.PaintFlags = PaintFlags.UnderlineText;
                txtCameraActive.Visibility = ViewStates.Visible;
                txtCamera.SetTextColor(Color.ParseColor("#FF0000"));
            }


            if (ContextCompat.CheckSelfPermission((this), Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted)
            {
                DrawableCompat.SetTint(ubication_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtUbicationActive.Visibility = ViewStates.Gone;
                txtUbication.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(ubication_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                txtUbicationActive.Click -= TxtUbicationActive_Click;
                txtUbicationActive.Click += TxtUbicationActive_Click;
                txtUbicationActive.PaintFlags = PaintFlags.UnderlineText;
                txtUbicationActive.Visibility = ViewStates.Visible;
                txtUbication.SetTextColor(Color.ParseColor("#FF0000"));
            }

            // Background location exists only from API 29, so only then is its row made visible
            // and checked. Below 29 these views keep whatever visibility the layout gives them,
            // which matches ValidatePermissions skipping this item on those versions.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                txtUbicationBackground.Visibility = ViewStates.Visible;
                ubication_icon_2.Visibility = ViewStates.Visible;

                if (ContextCompat.CheckSelfPermission((this), Android.Manifest.Permission.AccessBackgroundLocation) == Android.Content.PM.Permission.Granted)
                {
                    DrawableCompat.SetTint(ubication_icon_2.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                    txtUbicationBackgroundActive.Visibility = ViewStates.Gone;
                    txtUbicationBackground.SetTextColor(Color.ParseColor("#548235"));
                }
                else
                {
                    DrawableCompat.SetTint(ubication_icon_2.Drawable, ContextCompat.GetColor(this, Resource.Color.accentColor));
                    txtUbicationBackgroundActive.Click -= TxtUbicationBackgroundActive_Click;
                    txtUbicationBackgroundActive.Click += TxtUbicationBackgroundActive_Click;
                    txtUbicationBackgroundActive.PaintFlags = PaintFlags.UnderlineText;
                    txtUbicationBackgroundActive.Visibility = ViewStates.Visible;
                    txtUbicationBackground.SetTextColor(Color.ParseColor("#FF0000"));
                }
            }
        }

        /// <summary>
        /// Opens the system request to exempt this package from battery optimizations, addressed
        /// with a "package:" URI, but only if it is not already exempt. The redraw runs at once,
        /// before the user answers that screen, so a later change shows only after another refresh.
        /// </summary>
        private void TxtBatteryActive_Click(object sender, EventArgs e)
        {
            var powerManager = (PowerManager)GetSystemService(Context.PowerService);
            var packageName = PackageName;
            if (!powerManager.IsIgnoringBatteryOptimizations(packageName))
            {
                Intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                Intent.SetData(Android.Net.Uri.Parse("package:" + PackageName));
                StartActivity(Intent);
            }

            ValidatePermissionInfo();
        }
        /// <summary>
        /// Requests the same storage or media permission that ValidatePermissionInfo checks for the
        /// running API level, with request code 100. RequestPermissions does not wait for the
        /// user's answer, so the redraw shows the state before the dialog closes.
        /// </summary>
        private void TxtStorageActive_Click(object sender, EventArgs e)
        {
            if ((int)Build.VERSION.SdkInt < 33)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.WriteExternalStorage }, 100);
                ValidatePermissionInfo();
            }

            if ((int)Build.VERSION.SdkInt >= 33)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.ReadMediaImages }, 100);
                ValidatePermissionInfo();
            }
        }
        /// <summary>
        /// Request code 101 identifies the phone state request and matches the branch for 101 in
        /// PermissionBroadcast_OnMessenger.
        /// </summary>
        private void TxtPhoneActive_Click(object sender, EventArgs e)
        {
            ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.ReadPhoneState }, 101);
            ValidatePermissionInfo();
        }
        /// <summary>
        /// Request code 102 identifies the camera request.
        /// </summary>
        private void TxtCameraActive_Click(object sender, EventArgs e)
        {
            ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera }, 102);
            ValidatePermissionInfo();
        }
        /// <summary>
        /// Request code 103 identifies the coarse location request.
        /// </summary>
        private void TxtUbicationActive_Click(object sender, EventArgs e)
        {
            ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.AccessCoarseLocation }, 103);
            ValidatePermissionInfo();
        }

        /// <summary>
        /// Request code 104 identifies the background location request. Its link is only shown from
        /// API 29 on, where this permission exists.
        /// </summary>
        private void TxtUbicationBackgroundActive_Click(object sender, EventArgs e)
        {
            ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.AccessBackgroundLocation }, 104);
            ValidatePermissionInfo();
        }

        /// <summary>
        /// Takes a request code from 100 to 104 and marks the matching row granted by tinting its
        /// icon and hiding its link; any other value matches no branch. The full
        /// ValidatePermissionInfo pass that follows then repaints every row from the real system
        /// state, so the result shown matches the actual permission state.
        /// </summary>
        private void PermissionBroadcast_OnMessenger(int obj)
        {
            if (obj == 100)
            {
                DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtStorageActive.Visibility = ViewStates.Gone;
            }

            if (obj == 101)
            {
                DrawableCompat.SetTint(phone_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtPhoneActive.Visibility = ViewStates.Gone;
            }

            if (obj == 102)
            {
                DrawableCompat.SetTint(camera_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtCameraActive.Visibility = ViewStates.Gone;
            }

            if (obj == 103)
            {
                DrawableCompat.SetTint(ubication_icon.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtUbicationActive.Visibility = ViewStates.Gone;
            }

            if (obj == 104)
            {
                DrawableCompat.SetTint(ubication_icon_2.Drawable, ContextCompat.GetColor(this, Resource.Color.primaryColor));
                txtUbicationBackgroundActive.Visibility = ViewStates.Gone;
            }

            ValidatePermissionInfo();
        }

        /// <summary>
        /// Checks the same items as ValidatePermissionInfo, under the same API level rules, and
        /// returns false at the first one missing. The order is battery exemption, storage or
        /// media, phone, camera, coarse location and then background location. result is never
        /// changed, so reaching the end means true.
        /// </summary>
        private bool ValidatePermissions()
        {
            bool result = true;
            var powerManager = (PowerManager)GetSystemService(Context.PowerService);
            var packageName = PackageName;
            if (!powerManager.IsIgnoringBatteryOptimizations(packageName))
            {
                return false;
            }

            // Only one of these two storage checks can apply on a given device, because their API
            // level conditions exclude each other.
            if ((int)Build.VERSION.SdkInt < 33 && !AndroidHelper.IsEnabled(Android.Manifest.Permission.WriteExternalStorage, this))
            {
                return false;
            }

            if ((int)Build.VERSION.SdkInt >= 33 && !AndroidHelper.IsEnabled(Android.Manifest.Permission.ReadMediaImages, this))
            {
                return false;
            }

            if (!AndroidHelper.IsEnabled(Android.Manifest.Permission.ReadPhoneState, this))
            {
                return false;
            }

            if (!AndroidHelper.IsEnabled(Android.Manifest.Permission.Camera, this))
            {
                return false;
            }

            if (!AndroidHelper.IsEnabled(Android.Manifest.Permission.AccessCoarseLocation, this))
            {
                return false;
            }

            // On API levels below 29 the short-circuit skips this check, so background location is
            // not required there.
            if ((int)Build.VERSION.SdkInt >= 29 && !AndroidHelper.IsEnabled(Android.Manifest.Permission.AccessBackgroundLocation, this))
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Sends a process-local broadcast with action "PermissionBroadcastReceiver" and the given
        /// id in the "PermissionStatus" extra. Only receivers registered with this
        /// LocalBroadcastManager for that action get it; it never leaves the app's process.
        /// </summary>
        private void SendBroadcastInfo(int permissionId)
        {
            var localBroadcastManager = LocalBroadcastManager.GetInstance(this);
            var intent = new Intent("PermissionBroadcastReceiver");
            intent.PutExtra("PermissionStatus", permissionId);
            localBroadcastManager.SendBroadcast(intent);
        }
        #endregion
    }
}
