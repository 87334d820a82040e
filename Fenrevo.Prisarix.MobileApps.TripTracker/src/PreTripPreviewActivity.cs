using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Revisión previa al viaje (formulario 7). Cada punto de la revisión es un interruptor de la
    /// tabla cuyo tag es el nombre de su propiedad en PreTripReview. El formulario se guarda en el
    /// dispositivo con estado pendiente y el DispatcherService lo envía.
    /// </summary>
    [Activity(
    Label = "@string/app_name",
    Theme = "@style/AppTheme.NoActionBar",
    ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
    MainLauncher = false, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class PreTripPreviewActivity : MenuBarActivity, IDialogInterfaceOnClickListener
    {
        #region Atributos

        /// <summary>
        /// The RowKey is the save time to the second, as in the other forms.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";

        TableLayout tlSwitchs;
        EditText txtComment;
        Button btnSend;

        int FormId => (int)CustomDataForm.VehicleCheck;

        DateTime dateTimeDataForm;

        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        [ThreadStatic]
        FormDataRepository _FormDataRepository;
        public FormDataRepository FormDataRepository => _FormDataRepository
                                                        ?? (_FormDataRepository = new FormDataRepository(DatabasePath));

        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_pre_trip_preview);

            InitializeComponent();
        }

        void InitializeComponent()
        {
            HeaderTitle = GetString(Resource.String.pre_trip_review_title);
            InitializeHeaderComponents();

            tlSwitchs = FindViewById<TableLayout>(Resource.Id.tlSwitchs);
            txtComment = FindViewById<EditText>(Resource.Id.txtComment);
            btnSend = FindViewById<Button>(Resource.Id.btnSend);

            btnSend.Click += BtnSend_Click;
        }

        void BtnSend_Click(object sender, EventArgs e)
        {
            LayoutHelper.ShowConfirm(this, GetString(Resource.String.ConfirmSendingMessage), this, null, GetString(Resource.String.pre_trip_review_title));
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Only the positive button saves; otherwise the form stays open.
            if (which == (int)DialogButtonType.Positive)
            {
                SaveFormData(GetJsonFormData());
            }
        }

        /// <summary>
        /// Builds the review from the switches (on means the item is in order) and the session's
        /// driver, vehicle and fleet.
        /// </summary>
        string GetJsonFormData()
        {
            List<Switch> switchs = TableLayoutHelper.GetSwitches(tlSwitchs);
            bool IsChecked(string tag) => TableLayoutHelper.GetValueByTagForSwitchs(tag, switchs);

            // The same instant is used for the JSON SaveDate and for the record in SaveFormData.
            dateTimeDataForm = DateTimeUtil.GetLocalDateTime();

            PreTripReview model = new PreTripReview
            {
                TransitLicence = IsChecked(nameof(PreTripReview.TransitLicence)),
                SOAT = IsChecked(nameof(PreTripReview.SOAT)),
                MechanicalTecReview = IsChecked(nameof(PreTripReview.MechanicalTecReview)),
                ForwardLights = IsChecked(nameof(PreTripReview.ForwardLights)),
                BackLights = IsChecked(nameof(PreTripReview.BackLights)),
                Claxon = IsChecked(nameof(PreTripReview.Claxon)),
                ReverseClaxon = IsChecked(nameof(PreTripReview.ReverseClaxon)),
                MainBreak = IsChecked(nameof(PreTripReview.MainBreak)),
                EmergencyBreak = IsChecked(nameof(PreTripReview.EmergencyBreak)),
                Mirrors = IsChecked(nameof(PreTripReview.Mirrors)),
                MedicineKit = IsChecked(nameof(PreTripReview.MedicineKit)),
                Estinguisher = IsChecked(nameof(PreTripReview.Estinguisher)),
                Comments = txtComment.Text,
                DriverId = Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData")),
                DriverName = SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData"),
                VehicleId = SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, "SessionData"),
                VehicleName = SharedPreferencesHelper.Get(SessionKeys.VehicleName, "SessionData"),
                FleetId = SharedPreferencesHelper.GetInt(SessionKeys.FleetId, "SessionData"),
                SaveDate = dateTimeDataForm
            };

            return JsonHelper.Serialize(model);
        }

        /// <summary>
        /// Stores the form with the pending status; the dispatcher sends it later. On success the
        /// alert's button closes the screen, on failure the error is shown and the screen stays.
        /// </summary>
        void SaveFormData(string jsonForm)
        {
            try
            {
                FormDataInfo model = new FormDataInfo
                {
                    FormId = this.FormId,
                    Partitionkey = this.FormId.ToString(),
                    RowKey = dateTimeDataForm.ToString(DATE_FORMAT),
                    JsonFormData = jsonForm,
                    StatusCode = FormData.StatusCode.Pending,
                    SaveDate = dateTimeDataForm
                };

                this.FormDataRepository.Create(model);

                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.SentInformation), GetString(Resource.String.pre_trip_review_title));
            }
            catch (Exception e)
            {
                LayoutHelper.ShowAlert(this, e.Message, "");
            }
        }

        void AlertAction(object sender, DialogClickEventArgs e)
        {
            this.Finish();
        }
    }
}
