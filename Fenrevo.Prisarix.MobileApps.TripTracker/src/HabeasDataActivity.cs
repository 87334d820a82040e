/*
 * Gates app start on acceptance of a data-use agreement recorded in local app settings. OnCreate
 * asks for the phone-state permission, then InitilizeComponents decides what to show. If
 * validation is "1" and acceptance is "0", the terms page loads in a WebView with agree and cancel
 * buttons. Otherwise the required permissions are checked, and the user is forwarded to
 * RequestPermissionActivity or MainActivity. Agreeing logs the acceptance with the device id
 * through the service client, stores the accepted flag and moves on to MainActivity. Both
 * forwarding paths pass along any "Activity_Error" extra this activity received.
 */
using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xamarin.Essentials;
using Android.Content;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Android.Telephony;
using Android.Content.PM;


namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(Label = "@string/app_name",
              Theme = "@style/AppTheme.NoActionBar",
              MainLauncher = false,
              ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
              WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustPan)]
    public class HabeasDataActivity : MenuBarActivity
    {
        #region Atributos

        WebView wvHabeasData;

        Button btnAgree,
               btnCancel;

        [ThreadStatic]
        PrisarixServiceClient _PrisarixServiceClient;

        PrisarixServiceClient PrisarixServiceClient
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

        /// <summary>
        /// Builds the permission list lazily in the inherited _permissions field. It holds only
        /// ReadPhoneState, which OnCreate passes to ValidatedPermission before any screen decision
        /// is made.
        /// </summary>
        public override string[] Permissions
        {
            get
            {
                if (_permissions == null)
                {
                    _permissions = new string[]{
                            Android.Manifest.Permission.ReadPhoneState
                        };
                }
                return _permissions;
            }
        }

        #endregion Atributos

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_habeas_data);
            AndroidHelper.ValidatedPermission(Permissions, this);
            InitilizeComponents();
        }

        private void InitilizeComponents()
        {
            // A null value for either setting ends the method without wiring the buttons or
            // navigating, so the layout stays shown with inactive buttons. With validation on, any
            // accepted value other than "0" counts as accepted. A validation value other than "1"
            // skips the agreement entirely.
            string habeasDataValidationEnabled = LocalDBHelper.GetLocalAppSettingValue("HabeasDataValidationEnabled");
            if (habeasDataValidationEnabled != null)
            {

                if (habeasDataValidationEnabled.Equals("1"))
                {

                    string habeasDataAgreementAccepted = LocalDBHelper.GetLocalAppSettingValue("HabeasDataAgreementAccepted");
                    if (habeasDataAgreementAccepted != null)
                    {
                        if (habeasDataAgreementAccepted.Equals("0"))
                        {

                            string urlTermsAndConditions = LocalDBHelper.GetLocalAppSettingValue("TermsConditionsPageURL");
                            wvHabeasData = FindViewById<WebView>(Resource.Id.wvHabeasData);

                            btnAgree = FindViewById<Button>(Resource.Id.btnHabeasDataAgree);
                            btnCancel = FindViewById<Button>(Resource.Id.btnHabeasDataCancel);

                            wvHabeasData.LoadUrl(urlTermsAndConditions);

                            btnAgree.Click += BtnAgree_Click;
                            btnCancel.Click += BtnCancel_Click;
                        }
                        else
                        {
                            if (!ValidatePermissions())
                            {
                                SendToRequestPermission();
                                // The return keeps SendToMain from also running after the
                                // permission screen has been started.
                                return;
                            }
                            SendToMain();
                        }
                    }
                }
                else
                {
                    if (!ValidatePermissions())
                    {
                        SendToRequestPermission();
                        return;
                    }
                    else
                    {
                        SendToMain();
                    }
                }
            }
        }

        /// <summary>
        /// Declining calls the inherited TryExitApp instead of moving on to any other screen.
        /// </summary>
        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            TryExitApp();
        }

        /// <summary>
        /// The acceptance is logged remotely before the local flag is written. If
        /// SaveHabeasDataAgreementLog throws, the flag stays "0", the exception message is shown as
        /// the alert title, and the agreement page appears again on the next start. An empty device
        /// id is sent as a single space.
        /// </summary>
        private void BtnAgree_Click(object sender, System.EventArgs e)
        {

            try
            {
                string deviceId = DeviceHelper.GetDeviceId(base.GetSystemService(Context.TelephonyService) as TelephonyManager);
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = " ";
                }
                PrisarixServiceClient.SaveHabeasDataAgreementLog(deviceId);
                LocalDBHelper.SetLocalAppSettingValue("HabeasDataAgreementAccepted", "1");
                SendToMain();
            }
            catch (System.Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }

        }

        /// <summary>
        /// Copies the incoming "Activity_Error" extra, or an empty string when it is absent, into
        /// the parameters for MainActivity, so an error reported to this screen reaches the next
        /// one.
        /// </summary>
        private void SendToMain()
        {
            string strMessageError = this.Intent.GetStringExtra("Activity_Error") ?? string.Empty;
            IDictionary<string, string> parameters = new Dictionary<string, string>()
            {
                {"Activity_Error", strMessageError },
            };

            LayoutHelper.StartActivity(this, typeof(MainActivity), parameters, true);
        }

        private void SendToRequestPermission()
        {
            string strMessageError = this.Intent.GetStringExtra("Activity_Error") ?? string.Empty;
            IDictionary<string, string> parameters = new Dictionary<string, string>()
            {
                {"Activity_Error", strMessageError },
            };

            LayoutHelper.StartActivity(this, typeof(RequestPermissionActivity), parameters, true);
        }

        /// <summary>
        /// Returns false at the first missing grant, in this order: battery-optimization exemption,
        /// storage (WriteExternalStorage below API 33, ReadMediaImages from 33), phone state,
        /// camera, coarse location, and background location from API 29. For example, on API 30
        /// with every grant except background location, all checks pass until the last one and the
        /// method returns false. hasPermissions never changes, so reaching the end means true.
        /// </summary>
        private bool ValidatePermissions()
        {
            bool hasPermissions = true;

            var powerManager = (PowerManager)GetSystemService(Context.PowerService);
            var packageName = PackageName;
            
            if (!powerManager.IsIgnoringBatteryOptimizations(packageName))
            {
                return false;
            }

            //Validar si el permiso de almacenamiento esta habilitado si el device es para android versiones anteriores a Tiramisú
            if ((int)Build.VERSION.SdkInt < 33 && !AndroidHelper.IsEnabled(Android.Manifest.Permission.WriteExternalStorage, this))
            {
                return false;
            }

            //Validar si el permiso de almacenamiento esta habilitado si el device es para android versiónes más recientes a Tiramisú
            if ((int)Build.VERSION.SdkInt >= 33 && !AndroidHelper.IsEnabled(Android.Manifest.Permission.ReadMediaImages, this))
            {
                return false;
            }


            //Validar si el permiso Phone is enabled
            if (!AndroidHelper.IsEnabled(Android.Manifest.Permission.ReadPhoneState, this))
            {
                return false;
            }

            //Validar si el permiso Camera is enabled
            if (!AndroidHelper.IsEnabled(Android.Manifest.Permission.Camera, this))
            {
                return false;
            }

            //Validar si el permiso de localizacion esta habilitado
            if (!AndroidHelper.IsEnabled(Android.Manifest.Permission.AccessCoarseLocation, this))
            {
                return false;
            }

            //Validar si el permiso de localizacion en background está habilitado
            if ((int)Build.VERSION.SdkInt >= 29 && !AndroidHelper.IsEnabled(Android.Manifest.Permission.AccessBackgroundLocation, this))
            {
                return false;
            }

            return hasPermissions;
        }
    }
}
