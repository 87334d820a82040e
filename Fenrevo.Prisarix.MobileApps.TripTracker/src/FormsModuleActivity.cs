/*
 * Shows the forms menu for a driver session. OnCreate inflates the layout, starts the dispatcher
 * service, finds the form buttons, wires their click handlers and fills FormsOptions, which pairs
 * each numeric form id with its button. OnStart then runs AuthorizeForms. It reads the user's
 * permitted forms from the local UserFormsRepository and, for each row whose FormId is in that
 * map, makes the button visible, enabled and titled from the row. Session values such as the
 * database path, selected trip and Play Store version are read from the "SessionData" shared
 * preferences on every access. Clicking a form button disables it and opens its activity, and four
 * of the forms first require a selected trip.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Android.Content;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Android.Views;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fenrevo.Prisarix.MobileApps.Services;
using Xamarin.Essentials;
using Google.Android.Material.Snackbar;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(Label = "@string/app_name",
              Theme = "@style/AppTheme.NoActionBar",
              MainLauncher = false,
              ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
              WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustPan)]
    public class FormsModuleActivity : MenuBarActivity
    {
        #region Atributos

        /// <summary>
        /// Each of these buttons opens one form activity. BindMenuOptions registers each one in
        /// FormsOptions so that AuthorizeForms can reveal and title it by form id.
        /// </summary>
        Button btnFormMilkCollect,
               btnFormPikingMilk,
               btnPreTripReview,
               btnWzFormPikingMilk,
               btnPreOperational,
               btnDeliveryTest,
               btnPreoperationalCheckup,
               btnServiceTest,
               btnPreoperationalCheckupT2,
               btnPreoperationalCheckupT3,
               btnVehicleAssignment;

        /// <summary>
        /// Root layout of the screen, used as the anchor view for the Play Store update Snackbar.
        /// </summary>
        RelativeLayout rlFormsModule;

        Button btnDriverWorkTime;
        Button btnMaintenanceRegister;

        [ThreadStatic]
        UserFormsRepository _UserFormsRepository;

        /// <summary>
        /// The repository is created on first access with the DatabasePath stored at that moment.
        /// An instance that already exists does not see a later change to the stored path.
        /// </summary>
        public UserFormsRepository UserFormsRepository
        {
            get
            {
                if (_UserFormsRepository == null)
                {
                    _UserFormsRepository = new UserFormsRepository(DatabasePath);
                }
                return _UserFormsRepository;
            }
        }

        /// <summary>
        /// Read from the application context when the activity object is constructed. It is passed
        /// to the Play Store update request.
        /// </summary>
        readonly string PACKAGE_NAME = Android.App.Application.Context.PackageName;

        /// <summary>
        /// Form ids as they appear in UsersPermissionForms.FormId. Each one is the key under which
        /// BindMenuOptions stores one button, so AuthorizeForms ignores a repository row whose id
        /// is not listed here.
        /// </summary>
        const int MILK_COLLECT_FORM_ID                          = 1;
        const int DEMO_MILK_COLLECT_FORM_ID                     = 9;
        const int FENREVO_MILK_COLLECT_FORM_ID                   = 10;
        const int PREVIEW_TRIP_FORM_ID                          = 7;
        const int PRE_OPERATIONAL_FORM_ID                       = 11;
        const int DELIVERY_TEST_FORM                            = 13;
        const int PREOPERATIONAL_CHECKUP_FORM                   = 15;
        const int SERVICE_TEST_FORM                             = 16;
        const int PREOPERATIONAL_CHECKUP_T2_FORM                = 17;
        const int PREOPERATIONAL_CHECKUP_T3_FORM                = 21;
        const int VEHICLE_ASSIGNMENT = 19;
        const int DRIVER_WORK_TIME = 22;
        const int MAINTENANCE_REGISTER = 23;


        string DatabasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
            }
        }

        /// <summary>
        /// Filled by BindMenuOptions in OnCreate and read by AuthorizeForms in OnStart. Because the
        /// getter is lazy, a lookup made before binding finds an empty map rather than null.
        /// </summary>
        IDictionary<int, Button> _FormsOptions;

        IDictionary<int, Button> FormsOptions
        {
            get
            {
                if (_FormsOptions == null)
                {
                    _FormsOptions = new Dictionary<int, Button>();
                }
                return _FormsOptions;
            }
        }

        public string UserToken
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

        public string UserPermissionForms
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserPermissionForms, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.UserPermissionForms, value, "SessionData");
            }
        }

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
        /// Parses the stored trip id on each read. Convert.ToInt32 turns a null value into 0 and
        /// throws FormatException on text that is not a number.
        /// </summary>
        private int SelectedTrip
        {
            get
            {
                return Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
            }
        }

        public string PlayStoreVersion
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.PlayStoreVersion, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.PlayStoreVersion, value.ToString(), "SessionData");
            }
        }

        #endregion Atributos

        /// <summary>
        /// RequestWindowFeature has to come before SetContentView, because Android accepts window
        /// features only before content is set. The KeepScreenOn flag keeps the display awake while
        /// this activity is in front.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.layout_menu_bar_forms);
            Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
            App.StartDispatcherService();
            InitilizeComponents();
        }

        /// <summary>
        /// OnStart runs on the first show and again each time the user comes back from a form
        /// activity. AuthorizeForms therefore re-enables the buttons that the click handlers
        /// disabled, as long as their form is still in the repository.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            AuthorizeForms();
        }

        /// <summary>
        /// A trip counts as selected when the stored id parses to a non-zero number. For example,
        /// "42" gives true; "0" or a null value gives false; "abc" throws inside SelectedTrip and
        /// is caught as false.
        /// </summary>
        private bool HasTripId()
        {
            var userHasTrip = false;
            try
            {
                switch (SelectedTrip)
                {
                    case 0: break;
                    default: userHasTrip = true; break;
                }
            }
            catch (Exception)
            {
                userHasTrip = false;
            }
            return userHasTrip;
        }

        private void InitilizeComponents()
        {
            this.HeaderTitle = base.Resources.GetString(Resource.String.forms_module_title);
            InitializeHeaderComponents();
            this.ItemSelected = Resource.Id.FormActivity;
            InitializeOptionMenuBar();

            // Each id must exist in layout_menu_bar_forms, because the Click subscriptions below
            // dereference every button found here.
            btnFormMilkCollect      = FindViewById<Button>(Resource.Id.btnFormMilkCollect);
            btnPreTripReview        = FindViewById<Button>(Resource.Id.btn_PreTripPreview);
            btnFormPikingMilk       = FindViewById<Button>(Resource.Id.btn_Form_PickingMilk);
            btnWzFormPikingMilk     = FindViewById<Button>(Resource.Id.btn_Form_ProwizenzPickingMilk);
            btnPreOperational       = FindViewById<Button>(Resource.Id.btn_Form_PreOperational);
            btnDeliveryTest         = FindViewById<Button>(Resource.Id.btnFormDeliveryTest);
            btnPreoperationalCheckup = FindViewById<Button>(Resource.Id.btnFormPreoperationalCheckup);
            btnServiceTest = FindViewById<Button>(Resource.Id.btnFormServiceTest);
            btnPreoperationalCheckupT2 = FindViewById<Button>(Resource.Id.btnFormPreoperationalCheckupT2);
            btnPreoperationalCheckupT3 = FindViewById<Button>(Resource.Id.btnFormPreoperationalCheckupT3);

            btnVehicleAssignment = FindViewById<Button>(Resource.Id.btnVehicleAssignment);

            rlFormsModule = FindViewById<RelativeLayout>(Resource.Id.rlFormsModule);

            btnDriverWorkTime = FindViewById<Button>(Resource.Id.btnFormDriverWorkTime);

            btnMaintenanceRegister = FindViewById<Button>(Resource.Id.btnFormMaintenanceRegister);

            btnFormMilkCollect      .Click  += BtnFormMilkCollect_Click;
            btnPreTripReview        .Click  += BtnPreTripReview_Click;
            btnFormPikingMilk       .Click  += BtnPikingMilk_Click;
            btnWzFormPikingMilk     .Click  += BtnWzFormPikingMilk_Click;
            btnPreOperational       .Click  += BtnPreOperational_Click;
            btnDeliveryTest         .Click  += BtnDeliveryTest_Click;
            btnPreoperationalCheckup.Click  += BtnPreoperationalCheckup_Click;
            btnServiceTest.Click  += BtnServiceTest_Click;
            btnPreoperationalCheckupT2.Click  += BtnPreoperationalCheckupT2_Click;
            btnPreoperationalCheckupT3.Click  += BtnPreoperationalCheckupT3_Click;

            // Without a selected trip, the option menu bar is hidden when the activity is created.
            if (!HasTripId())
            {
                OptionMenuBar.Visibility = ViewStates.Gone;
            }

            btnVehicleAssignment.Click += BtnVehicleAssignment_Click;
            btnDriverWorkTime.Click += BtnDriverWorkTime_Click;

            btnMaintenanceRegister.Click += BtnMaintenanceRegister_Click;


            // BindMenuOptions has to run here in OnCreate, which precedes OnStart, so that
            // AuthorizeForms has buttons to match form ids against.
            BindMenuOptions();

            //Validamos si hay una version mas nueva o no en la playStore
            var versionCompare = AndroidHelper.CompareVersions(PackageManager.GetPackageInfo(PackageName, 0).VersionName, PlayStoreVersion);

            // The banner needs all three conditions: a stored Play Store version, a negative
            // CompareVersions result for the installed version name against that version, and API
            // level 24 or higher. SetDuration(10000) after Make replaces the indefinite length, so
            // the Snackbar closes after 10 seconds.
            if (!String.IsNullOrEmpty(PlayStoreVersion) && versionCompare < 0 && (int)Build.VERSION.SdkInt >= 24)
            {
                Snackbar.Make(rlFormsModule, Resource.String.play_store_update_available_description, Snackbar.LengthIndefinite)
                   .SetAction("Actualizar", v => {
                       SendToUpdate();
                   })
                     .SetDuration(10000).Show();
            }
        }

        /// <summary>
        /// Disabling the tapped button stops a second tap from starting the activity again while it
        /// opens. AuthorizeForms enables the button again on the next OnStart if its form is still
        /// permitted.
        /// </summary>
        private void BtnMaintenanceRegister_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnMaintenanceRegister = sender as Button;
            btnMaintenanceRegister.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(MaintenanceRegisterActivity), false);
        }

        /// <summary>
        /// Same disable-then-open pattern as the other form buttons; this one needs no selected
        /// trip.
        /// </summary>
        private void BtnDriverWorkTime_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnDriverWorkTime = sender as Button;
            btnDriverWorkTime.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(DriverWorkTimeActivity), false);
        }

        /// <summary>
        /// Called from the Snackbar action. It hands this activity and the package name to the Play
        /// Store update helper.
        /// </summary>
        private void SendToUpdate()
        {
            Fenrevo.Prisarix.MobileApps.AppFacade.GooglePlayServiceClient.TryUpdateAppPlayStore(this, PACKAGE_NAME);
        }

        private void BtnPreoperationalCheckupT3_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnPreoperationalCheckupT3 = sender as Button;
            btnPreoperationalCheckupT3.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(PreoperationalCheckupT3Activity), false);
        }

        private void BtnVehicleAssignment_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnVehicleAssignment = sender as Button;
            btnVehicleAssignment.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(VehicleAssignmentActivity), false);
        }

        private void BtnPreoperationalCheckupT2_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnPreoperationalCheckupT2 = sender as Button;
            btnPreoperationalCheckupT2.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(PreoperationalCheckupT2Activity), false);
        }

        private void BtnServiceTest_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnServiceTest = sender as Button;
            btnServiceTest.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(ServiceTestActivity), false);
        }

        private void BtnPreoperationalCheckup_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnPreoperationalCheckup = sender as Button;
            btnPreoperationalCheckup.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(PreoperationalCheckupActivity), false);
        }

        /// <summary>
        /// Requires a selected trip. Without one, the button stays enabled and an alert shows the
        /// no-trip validation message instead of opening the form.
        /// </summary>
        private void BtnDeliveryTest_Click(object sender, EventArgs e)
        {
            if (HasTripId())
            {
                //Extra: Desactivar el boton
                var btnDeliveryTest = sender as Button;
                btnDeliveryTest.Enabled = false;

                LayoutHelper.StartActivity(this, typeof(DeliveryTestActivity), false);
            }
            else
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.generic_alert_title), GetString(Resource.String.validation_form_error_message_without_user_trip));
            }
        }

        private void BtnPreOperational_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnPreOperational = sender as Button;
            btnPreOperational.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(PreOperationalVehicleActivity), false);
        }

        /// <summary>
        /// Same trip check as the delivery test: the button is disabled only when the form activity
        /// actually starts.
        /// </summary>
        private void BtnWzFormPikingMilk_Click(object sender, EventArgs e)
        {
            if (HasTripId())
            {
                //Extra: Desactivar el boton
                var btnWzFormPikingMilk = sender as Button;
                btnWzFormPikingMilk.Enabled = false;

                LayoutHelper.StartActivity(this, typeof(WzPickingMilkActivity), false);
            }
            else
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.generic_alert_title), GetString(Resource.String.validation_form_error_message_without_user_trip));
            }
        }

        /// <summary>
        /// Same trip check: without a selected trip, the alert is shown and nothing is disabled.
        /// </summary>
        private void BtnPikingMilk_Click(object sender, EventArgs e)
        {
            if (HasTripId())
            {
                //Extra: Desactivar el boton
                var btnFormPikingMilk = sender as Button;
                btnFormPikingMilk.Enabled = false;

                LayoutHelper.StartActivity(this, typeof(PickingMilkActivity), false);
            }
            else
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.generic_alert_title), GetString(Resource.String.validation_form_error_message_without_user_trip));
            }
        }

        private void BtnPreTripReview_Click(object sender, EventArgs e)
        {
            //Extra: Desactivar el boton
            var btnPreTripReview = sender as Button;
            btnPreTripReview.Enabled = false;

            LayoutHelper.StartActivity(this, typeof(PreTripPreviewActivity), false);
        }


        /// <summary>
        /// Same trip check as the other trip-bound forms, here before opening MilkCollectActivity.
        /// </summary>
        private void BtnFormMilkCollect_Click(object sender, EventArgs e)
        {
            if (HasTripId())
            {
                //Extra: Desactivar el boton
                var btnFormMilkCollect = sender as Button;
                btnFormMilkCollect.Enabled = false;

                LayoutHelper.StartActivity(this, typeof(MilkCollectActivity), false);
            }
            else
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.generic_alert_title), GetString(Resource.String.validation_form_error_message_without_user_trip));
            }
        }

        /// <summary>
        /// For each permission row, the button is looked up by FormId, and rows whose id has no
        /// button are skipped. A matched button becomes visible and enabled, and its text is
        /// replaced by the row's Title. Buttons without a row keep whatever state the layout and
        /// earlier calls gave them. Any exception is logged at Info level with only its message,
        /// and buttons updated before the failure keep their new state.
        /// </summary>
        private void AuthorizeForms()
        {
            try
            {
                IEnumerable<UsersPermissionForms> forms = UserFormsRepository.GetAll();
                if (forms.Any())
                {
                    foreach (UsersPermissionForms itemForm in forms)
                    {
                        Button optionForm = null;
                        FormsOptions.TryGetValue(itemForm.FormId, out optionForm);

                        if (optionForm != null)
                        {
                            optionForm.Visibility = ViewStates.Visible;
                            optionForm.Text = itemForm.Title;
                            optionForm.Enabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info("FormsModuleActivity", ex.Message);
            }
        }

        /// <summary>
        /// Indexer assignment overwrites, so if two constants shared a value only the last button
        /// would be reachable. All thirteen values used here are distinct.
        /// </summary>
        private void BindMenuOptions()
        {
            FormsOptions[MILK_COLLECT_FORM_ID]          = btnFormMilkCollect;
            FormsOptions[PREVIEW_TRIP_FORM_ID]          = btnPreTripReview;
            FormsOptions[DEMO_MILK_COLLECT_FORM_ID]     = btnFormPikingMilk;
            FormsOptions[FENREVO_MILK_COLLECT_FORM_ID]   = btnWzFormPikingMilk;
            FormsOptions[PRE_OPERATIONAL_FORM_ID]       = btnPreOperational;
            FormsOptions[DELIVERY_TEST_FORM]            = btnDeliveryTest;
            FormsOptions[PREOPERATIONAL_CHECKUP_FORM]   = btnPreoperationalCheckup;
            FormsOptions[SERVICE_TEST_FORM] = btnServiceTest;
            FormsOptions[PREOPERATIONAL_CHECKUP_T2_FORM] = btnPreoperationalCheckupT2;
            FormsOptions[PREOPERATIONAL_CHECKUP_T3_FORM] = btnPreoperationalCheckupT3;

            FormsOptions[VEHICLE_ASSIGNMENT] = btnVehicleAssignment;

            FormsOptions[DRIVER_WORK_TIME] = btnDriverWorkTime;

            FormsOptions[MAINTENANCE_REGISTER] = btnMaintenanceRegister;
        }
    }
}
