/*
 * Shows a dialog that reports whether the app holds each permission or exemption it relies on:
 * battery optimization exemption, storage (write storage below Android 13, media images from 13),
 * phone state, camera, coarse location and, on Android 10 and later, background location.
 * Constructing the class builds, fills and shows the dialog at once and registers a local
 * broadcast receiver; dismissing the dialog unregisters it. ValidatePermissionInfo is the one
 * place that reads the actual grant state and paints each row, and the refresh button, every tap
 * handler and the broadcast handler all end by calling it. Tapping a missing row either opens the
 * battery exemption prompt or starts a runtime permission request with a code from 100 to 104, and
 * the broadcast handler maps those same codes back to rows.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.LocalBroadcastManager.Content;
using Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    public class _AppDiagnostic
    {
        /// <summary>
        /// The activity is the Context for system services, permission checks and the broadcast
        /// manager. It is also the activity that permission requests are raised from, so their
        /// results are delivered to it rather than to this class.
        /// </summary>
        private Activity SourceActivity { get; set; }
        /// <summary>
        /// Created and shown once in InitializeComponents; its dismissal is the only place the
        /// receiver is unregistered.
        /// </summary>
        private Dialog Diagnostic { get; set; }

        //LocalBroadcastReceiver
        PermissionBroadcastReceiver PermissionBroadcast;

        //TextView
        TextView txtBattery;
        TextView txtStorage;
        TextView txtPhone;
        TextView txtCamera;
        TextView txtUbication;
        TextView txtUbicationBackground;
        /// <summary>
        /// Each *Active view is a tap target paired with the label above it. It is hidden when the
        /// permission is present, and underlined, made visible and wired to its request handler
        /// when the permission is missing.
        /// </summary>
        TextView txtBatteryActive;
        TextView txtStorageActive;
        TextView txtPhoneActive;
        TextView txtCameraActive;
        TextView txtUbicationActive;
        TextView txtUbicationBackgroundActive;

        //ImageView
        ImageView battery_icon;
        ImageView storage_icon;
        ImageView phone_icon;
        ImageView camera_icon;
        ImageView ubication_icon;
        /// <summary>
        /// Icon for the background location row; it and txtUbicationBackground are made visible
        /// here only on Android 10 (Q) and later.
        /// </summary>
        ImageView ubication_icon_2;

        //Button
        Button btnRefreshPermission;

        //Intent
        Intent Intent;

        /// <summary>
        /// Building an instance is enough to show the dialog; the caller needs no further call.
        /// </summary>
        public _AppDiagnostic(Activity sourceActivity)
        {
            SourceActivity = sourceActivity;
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // The receiver passes an int code to PermissionBroadcast_OnMessenger, and the codes
            // that handler acts on are the request codes 100 to 104 used by the tap handlers
            // below.
            PermissionBroadcast = new PermissionBroadcastReceiver();
            PermissionBroadcast.OnMessenger += PermissionBroadcast_OnMessenger;
            // Registered once per instance and unregistered when the dialog is dismissed.
            LocalBroadcastManager.GetInstance(SourceActivity).RegisterReceiver(PermissionBroadcast, new IntentFilter("PermissionBroadcastReceiver"));

            Intent = new Intent();
            Diagnostic = new Dialog(SourceActivity);
            // Hooked before Show so that every way of closing the dialog reaches the unregister
            // step.
            Diagnostic.DismissEvent += Diagnostic_DismissEvent;
            Diagnostic.SetContentView(Resource.Layout.AppDiagnostic);

            txtBattery = Diagnostic.FindViewById<TextView>(Resource.Id.txtBattery);
            txtStorage = Diagnostic.FindViewById<TextView>(Resource.Id.txtStorage);
            txtPhone = Diagnostic.FindViewById<TextView>(Resource.Id.txtPhone);
            txtCamera = Diagnostic.FindViewById<TextView>(Resource.Id.txtCamera);
            txtUbication = Diagnostic.FindViewById<TextView>(Resource.Id.txtUbication);
            txtUbicationBackground = Diagnostic.FindViewById<TextView>(Resource.Id.txtUbicationBackground);
            txtBatteryActive = Diagnostic.FindViewById<TextView>(Resource.Id.txtBatteryActive);
            txtStorageActive = Diagnostic.FindViewById<TextView>(Resource.Id.txtStorageActive);
            txtPhoneActive = Diagnostic.FindViewById<TextView>(Resource.Id.txtPhoneActive);
            txtCameraActive = Diagnostic.FindViewById<TextView>(Resource.Id.txtCameraActive);
            txtUbicationActive = Diagnostic.FindViewById<TextView>(Resource.Id.txtUbicationActive);
            txtUbicationBackgroundActive = Diagnostic.FindViewById<TextView>(Resource.Id.txtUbicationBackgroundActive);

            battery_icon = Diagnostic.FindViewById<ImageView>(Resource.Id.battery_icon);
            storage_icon = Diagnostic.FindViewById<ImageView>(Resource.Id.storage_icon);
            phone_icon = Diagnostic.FindViewById<ImageView>(Resource.Id.phone_icon);
            camera_icon = Diagnostic.FindViewById<ImageView>(Resource.Id.camera_icon);
            ubication_icon = Diagnostic.FindViewById<ImageView>(Resource.Id.ubication_icon);
            ubication_icon_2 = Diagnostic.FindViewById<ImageView>(Resource.Id.ubication_icon_2);

            btnRefreshPermission = Diagnostic.FindViewById<Button>(Resource.Id.btnRefreshPermission);
            btnRefreshPermission.Click += BtnRefresh_Click;

            // Rows are painted before Show so the dialog first appears with the current grant
            // state.
            ValidatePermissionInfo();

            Diagnostic.Show();
        }

        /// <summary>
        /// Re-reads every permission, which picks up changes made outside the dialog, such as in
        /// system settings.
        /// </summary>
        private void BtnRefresh_Click(object sender, System.EventArgs e)
        {
            ValidatePermissionInfo();
        }

        /// <summary>
        /// Undoes both halves of the registration made in InitializeComponents. After this the
        /// instance no longer reacts to broadcasts, and the class offers no way to show the dialog
        /// again.
        /// </summary>
        private void Diagnostic_DismissEvent(object sender, System.EventArgs e)
        {
            LocalBroadcastManager.GetInstance(SourceActivity).UnregisterReceiver(PermissionBroadcast);
            PermissionBroadcast.OnMessenger -= PermissionBroadcast_OnMessenger;
        }

        /// <summary>
        /// Every row follows one pattern. When granted, it tints the icon with the success color,
        /// hides the *Active link and gives the label the success text color. When missing, it
        /// tints dark red, re-hooks the link's Click, underlines and shows the link, and colors the
        /// label red. Rows are repainted rather than reset, so each call overwrites whatever a
        /// previous call or the broadcast handler set.
        /// </summary>
        private void ValidatePermissionInfo()
        {
            // Battery is an exemption rather than a runtime permission, so it is read from
            // PowerManager for this package instead of through CheckSelfPermission.
            PowerManager pm = (PowerManager)SourceActivity.GetSystemService(Context.PowerService);
            string packageName = SourceActivity.PackageName;

            // Validate Active Battery
            if (pm.IsIgnoringBatteryOptimizations(packageName))
            {
                DrawableCompat.SetTint(battery_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtBatteryActive.Visibility = Android.Views.ViewStates.Gone;
                txtBattery.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(battery_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                // Removing before adding keeps exactly one handler attached however many times
                // this method runs while the permission is missing. Without the removal, one tap
                // would fire the request once per earlier refresh.
                txtBatteryActive.Click -= TxtBatteryActive_Click;
                txtBatteryActive.Click += TxtBatteryActive_Click;
                txtBatteryActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                txtBatteryActive.Visibility = Android.Views.ViewStates.Visible;
                txtBattery.SetTextColor(Color.ParseColor("#FF0000"));
            }

            // Validate Active Storage
            // Below Android 13 (Tiramisu)
            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
            {
                // Below Android 13 the storage row checks WriteExternalStorage. The two version
                // blocks are mutually exclusive, so exactly one of them paints the storage row.
                bool isWriteStoragePermitted = ContextCompat.CheckSelfPermission(SourceActivity, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted;

                if (isWriteStoragePermitted)
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                    txtStorageActive.Visibility = Android.Views.ViewStates.Gone;
                    txtStorage.SetTextColor(Color.ParseColor("#548235"));
                }
                else
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                    txtStorageActive.Click -= TxtStorageActive_Click;
                    txtStorageActive.Click += TxtStorageActive_Click;
                    txtStorageActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                    txtStorageActive.Visibility = Android.Views.ViewStates.Visible;
                    txtStorage.SetTextColor(Color.ParseColor("#FF0000"));
                }
            }
            // Android 13 (Tiramisu) and above
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                // From Android 13 the row checks ReadMediaImages instead, which matches what
                // TxtStorageActive_Click requests on those versions.
                bool isReadStoragePermitted = AndroidX.Core.Content.ContextCompat.CheckSelfPermission(SourceActivity, Android.Manifest.Permission.ReadMediaImages) == Android.Content.PM.Permission.Granted;

                if (isReadStoragePermitted)
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                    txtStorageActive.Visibility = Android.Views.ViewStates.Gone;
                    txtStorage.SetTextColor(Color.ParseColor("#548235"));
                }
                else
                {
                    DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                    txtStorageActive.Click -= TxtStorageActive_Click;
                    txtStorageActive.Click += TxtStorageActive_Click;
                    txtStorageActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                    txtStorageActive.Visibility = Android.Views.ViewStates.Visible;
                    txtStorage.SetTextColor(Color.ParseColor("#FF0000"));
                }
            }

            // Validate Active Phone
            bool isReadPhonePermitted = ContextCompat.CheckSelfPermission(SourceActivity, Android.Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Granted;
            if (isReadPhonePermitted)
            {
                DrawableCompat.SetTint(phone_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtPhoneActive.Visibility = Android.Views.ViewStates.Gone;
                txtPhone.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(phone_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                txtPhoneActive.Click -= TxtPhoneActive_Click;
                txtPhoneActive.Click += TxtPhoneActive_Click;
                txtPhoneActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                txtPhoneActive.Visibility = Android.Views.ViewStates.Visible;
                txtPhone.SetTextColor(Color.ParseColor("#FF0000"));
            }

            //Validate Active Camera
            bool isCameraPermitted = ContextCompat.CheckSelfPermission(SourceActivity, Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted;
            if (isCameraPermitted)
            {
                DrawableCompat.SetTint(camera_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtCameraActive.Visibility = Android.Views.ViewStates.Gone;
                txtCamera.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(camera_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                txtCameraActive.Click -= TxtCameraActive_Click;
                txtCameraActive.Click += TxtCameraActive_Click;
                txtCameraActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                txtCameraActive.Visibility = Android.Views.ViewStates.Visible;
                txtCamera.SetTextColor(Color.ParseColor("#FF0000"));
            }

            // Validate Active Ubication
            bool isUbicationPermitted = ContextCompat.CheckSelfPermission(SourceActivity, Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted;
            // The location row is judged by AccessCoarseLocation alone; fine location is not
            // checked here.
            if (isUbicationPermitted)
            {
                DrawableCompat.SetTint(ubication_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtUbicationActive.Visibility = Android.Views.ViewStates.Gone;
                txtUbication.SetTextColor(Color.ParseColor("#548235"));
            }
            else
            {
                DrawableCompat.SetTint(ubication_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                txtUbicationActive.Click -= TxtUbicationActive_Click;
                txtUbicationActive.Click += TxtUbicationActive_Click;
                txtUbicationActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                txtUbicationActive.Visibility = Android.Views.ViewStates.Visible;
                txtUbication.SetTextColor(Color.ParseColor("#FF0000"));
            }

            // Background location is a separate permission from Android 10 (Q), so its row is
            // revealed and checked only there. On earlier versions this block is skipped and both
            // views keep the visibility the layout gives them.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                txtUbicationBackground.Visibility = Android.Views.ViewStates.Visible;
                ubication_icon_2.Visibility = Android.Views.ViewStates.Visible;

                // Validate Active Ubication
                bool isUbicationBackgroundPermitted = ContextCompat.CheckSelfPermission(SourceActivity, Android.Manifest.Permission.AccessBackgroundLocation) == Android.Content.PM.Permission.Granted;

                if (isUbicationBackgroundPermitted)
                {
                    DrawableCompat.SetTint(ubication_icon_2.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                    txtUbicationBackgroundActive.Visibility = Android.Views.ViewStates.Gone;
                    txtUbicationBackground.SetTextColor(Color.ParseColor("#548235"));
                }
                else
                {
                    DrawableCompat.SetTint(ubication_icon_2.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.dark_red));
                    txtUbicationBackgroundActive.Click -= TxtUbicationBackgroundActive_Click;
                    txtUbicationBackgroundActive.Click += TxtUbicationBackgroundActive_Click;
                    txtUbicationBackgroundActive.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                    txtUbicationBackgroundActive.Visibility = Android.Views.ViewStates.Visible;
                    txtUbicationBackground.SetTextColor(Color.ParseColor("#FF0000"));
                }
            }
        }

        /// <summary>
        /// Opens the system prompt to exempt this package from battery optimization, reusing the
        /// shared Intent by overwriting its action and data. StartActivity returns without waiting
        /// for that screen, so the refresh at the end repaints the state from before the user
        /// answers; the refresh button picks up the change afterwards.
        /// </summary>
        private void TxtBatteryActive_Click(object sender, System.EventArgs e)
        {
            PowerManager pm = (PowerManager)SourceActivity.GetSystemService(Context.PowerService);
            string packageName = SourceActivity.PackageName;

            // Validate Active Battery
            if (!pm.IsIgnoringBatteryOptimizations(packageName))
            {
                Intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                // A URI of the form package:<name> tells the prompt which app the exemption is
                // for.
                Intent.SetData(Uri.Parse("package:" + SourceActivity.PackageName));
                SourceActivity.StartActivity(Intent);
            }

            ValidatePermissionInfo();
        }

        /// <summary>
        /// Requests the same storage permission that ValidatePermissionInfo checks on this Android
        /// version, under request code 100.
        /// </summary>
        private void TxtStorageActive_Click(object sender, System.EventArgs e)
        {
            // Below Android 13 (Tiramisu)
            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
            {
                // RequestPermissions returns at once without waiting for the user's answer, so
                // this refresh repaints the state from before that answer. The row changes later
                // only through the refresh button or the broadcast handler receiving code 100.
                ActivityCompat.RequestPermissions(SourceActivity, new string[] { Android.Manifest.Permission.WriteExternalStorage }, 100);
                ValidatePermissionInfo();
            }
            // Android 13 (Tiramisu) and above
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                ActivityCompat.RequestPermissions(SourceActivity, new string[] { Android.Manifest.Permission.ReadMediaImages }, 100);
                ValidatePermissionInfo();
            }
        }

        /// <summary>
        /// Code 101 is the one PermissionBroadcast_OnMessenger maps to the phone row; camera uses
        /// 102 and coarse location 103 in the handlers below.
        /// </summary>
        private void TxtPhoneActive_Click(object sender, System.EventArgs e)
        {
            ActivityCompat.RequestPermissions(SourceActivity, new string[] { Android.Manifest.Permission.ReadPhoneState }, 101);
            ValidatePermissionInfo();
        }

        private void TxtCameraActive_Click(object sender, System.EventArgs e)
        {
            ActivityCompat.RequestPermissions(SourceActivity, new string[] { Android.Manifest.Permission.Camera }, 102);
            ValidatePermissionInfo();
        }

        private void TxtUbicationActive_Click(object sender, System.EventArgs e)
        {
            ActivityCompat.RequestPermissions(SourceActivity, new string[] { Android.Manifest.Permission.AccessCoarseLocation }, 103);
            ValidatePermissionInfo();
        }

        /// <summary>
        /// Code 104 maps to the background location row; this link is shown only on Android 10 and
        /// later.
        /// </summary>
        private void TxtUbicationBackgroundActive_Click(object sender, System.EventArgs e)
        {
            ActivityCompat.RequestPermissions(SourceActivity, new string[] { Android.Manifest.Permission.AccessBackgroundLocation }, 104);
            ValidatePermissionInfo();
        }

        /// <summary>
        /// Maps a code from the receiver to a row: 100 storage, 101 phone, 102 camera, 103
        /// location, 104 background location. Any other value only triggers the final refresh. The
        /// early tint and hide are then checked against the real state. For example, on 102 the
        /// camera icon turns to the success color and its link hides, but if the camera permission
        /// is still not granted, ValidatePermissionInfo tints it dark red and shows the link again.
        /// The label text color is set only by that final refresh.
        /// </summary>
        private void PermissionBroadcast_OnMessenger(int obj)
        {
            if (obj == 100)
            {
                DrawableCompat.SetTint(storage_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtStorageActive.Visibility = Android.Views.ViewStates.Gone;
            }
            if (obj == 101)
            {
                DrawableCompat.SetTint(phone_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtPhoneActive.Visibility = Android.Views.ViewStates.Gone;
            }
            if (obj == 102)
            {
                DrawableCompat.SetTint(camera_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtCameraActive.Visibility = Android.Views.ViewStates.Gone;
            }
            if (obj == 103)
            {
                DrawableCompat.SetTint(ubication_icon.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtUbicationActive.Visibility = Android.Views.ViewStates.Gone;
            }
            if (obj == 104)
            {
                DrawableCompat.SetTint(ubication_icon_2.Drawable, ContextCompat.GetColor(SourceActivity, Resource.Color.success));
                txtUbicationBackgroundActive.Visibility = Android.Views.ViewStates.Gone;
            }
            ValidatePermissionInfo();
        }

    }
}
