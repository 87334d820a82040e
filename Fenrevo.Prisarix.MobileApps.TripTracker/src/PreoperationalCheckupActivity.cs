/*
 * Shows a pre-operational vehicle checklist, checks the input and saves the answers as one JSON
 * form record through the local repository. On creation it fills the vehicle and trailer plate
 * autocomplete boxes from stored data-source lists and, when the session holds a vehicle id,
 * prefills mileage and plate. Send runs the validation settings and then asks for confirmation;
 * the positive button reaches OnClick, which builds the model from tagged radio groups, wheel
 * switches and text fields, serializes it and stores it. GetJsonFormData sets dateTimeDataForm,
 * and SaveFormData reads it for the record key and save date, so the JSON must be built before the
 * save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.AppFacade.Trips;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Because ScreenSize and Orientation are declared as handled changes, rotating the device does
    /// not recreate the activity, so the loaded lists, typed text and inline errors stay in place;
    /// AdjustPan and StateHidden pan the window for the keyboard and keep it closed when the screen
    /// opens.
    /// </summary>
    [Activity(
    Label = "@string/app_name",
    Theme = "@style/AppTheme.NoActionBar",
    ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
    MainLauncher = false, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class PreoperationalCheckupActivity : MenuBarActivity, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Passed unchanged to GetVehicleSettings together with the vehicle id and user token.
        /// </summary>
        int APPLICATION_ID = 11;
        /// <summary>
        /// Formats dateTimeDataForm into the record RowKey as fourteen digits, year to second, with
        /// no separators; the key has one-second resolution.
        /// </summary>
        string DATE_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Mileage bounds are exclusive in GetValidationSettings: 1 and 99999999 both fail, while 2
        /// through 99999998 pass.
        /// </summary>
        private const int MaxMilage = 99999999;
        private const int MinMilage = 1;

        //DataSources
        int VEHICLE_DATA_SOURCE_ID = 374;
        /// <summary>
        /// Like the vehicle id on the line above, this value is only used as a key for the
        /// list-item repository lookups.
        /// </summary>
        int TRAILER_DATA_SOURCE_ID = 375;

        /// <summary>
        /// Filled by GetDataInfoSpinner, then sorted and replaced with a new list by
        /// SetDataSpinner; only each item's Value reaches the dropdown.
        /// </summary>
        List<DropDownListItem> VehiclesDatasource = new List<DropDownListItem>();
        List<DropDownListItem> TrailersDatasource = new List<DropDownListItem>();

        Button btnSend;
        /// <summary>
        /// Holds the checklist rows; their radio groups feed the model and the first child of each
        /// input row gets the long-press handler.
        /// </summary>
        TableLayout tlContent;
        /// <summary>
        /// Holds the wheel switches tagged Wheel1 to Wheel24; at least one must be on to avoid the
        /// warning message in IsValidFormFields.
        /// </summary>
        TableLayout tlSwitchs;

        AutoCompleteTextView ddlVehiclePlate;
        AutoCompleteTextView txtTrailerPlate;
        Akamud.Numericedittext.NumericEditText txtMileage;
        EditText txtComment;

        DateTime lastPressTime = DateTime.Now;

        /// <summary>
        /// Written into each saved record as FormId and, as the string "15", as its Partitionkey.
        /// </summary>
        int FormId
        {
            get { return 15; }
        }

        /// <summary>
        /// Set by GetJsonFormData just before the model is built and read by SaveFormData, so the
        /// JSON SaveDate and the record's RowKey and SaveDate carry the same instant.
        /// </summary>
        DateTime dateTimeDataForm;

        /// <summary>
        /// Set by GetVehicleInfo to the vehicle's odometer divided by 1000 (250000 becomes 250);
        /// InitializeComponent leaves the mileage box empty while this is 0.
        /// </summary>
        public double Mileage { get; set; }
        /// <summary>
        /// Set by GetVehicleInfo only when the returned settings carry a non-empty plate.
        /// </summary>
        public string VehiclePlate { get; set; }

        #region properties

        /// <summary>
        /// Read from the "SessionData" preferences on every access; a value of 0 makes
        /// InitializeComponent skip the vehicle prefill.
        /// </summary>
        public int VehicleId
        {
            get { return SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, "SessionData"); }
        }

        /// <summary>
        /// Shown as the initial plate text; GetValidationSettings later checks it against the
        /// stored vehicle list like a typed value.
        /// </summary>
        public string VehicleNameSelectedFromTrip
        {
            get { return SharedPreferencesHelper.Get(SessionKeys.VehicleName, "SessionData"); }
        }

        /// <summary>
        /// Read when each repository is first created, so a later change in preferences does not
        /// reach a repository that already exists.
        /// </summary>
        private string DatabasePath { get { return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData"); } }

        /// <summary>
        /// Copied into the model's ContactFullName; DriverDocument below goes to ContactDocument
        /// the same way.
        /// </summary>
        public string DriverName { get { return SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData"); } }

        public string DriverDocument { get { return SharedPreferencesHelper.Get(SessionKeys.DriverDocument, "SessionData"); } }

        PrisarixServiceClient _PrisarixServiceClient;
        /// <summary>
        /// Created on first use and reused for the life of the activity.
        /// </summary>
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

        [ThreadStatic]
        FormDataRepository _FormDataRepository;
        /// <summary>
        /// Created on first access with the DatabasePath of that moment; SaveFormData uses it to
        /// store the finished record.
        /// </summary>
        public FormDataRepository FormDataRepository
        {
            get
            {
                if (_FormDataRepository == null)
                {
                    _FormDataRepository = new FormDataRepository(DatabasePath);
                }

                return _FormDataRepository;
            }
        }

        [ThreadStatic]
        TripFacade _TripFacade;
        public TripFacade TripFacade
        {
            get
            {
                if (_TripFacade == null)
                {
                    _TripFacade = new TripFacade();
                }

                return _TripFacade;
            }
        }

        /// <summary>
        /// Sent with the vehicle id to GetVehicleSettings in GetVehicleInfo.
        /// </summary>
        public string UserToken
        {
            get { return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData"); }
        }

        DataFormFieldListItemRepository _DataFormFieldListItemRepository;

        /// <summary>
        /// Serves two lookups against the same data-source ids: list items for the autocomplete
        /// adapters, and full items for matching the typed plate by ListItemText.
        /// </summary>
        public DataFormFieldListItemRepository DataFormFieldListItemRepository
        {
            get
            {
                if (_DataFormFieldListItemRepository == null)
                {
                    _DataFormFieldListItemRepository = new DataFormFieldListItemRepository(DatabasePath);
                }

                return _DataFormFieldListItemRepository;
            }
        }

        #endregion

        /// <summary>
        /// Android requires RequestWindowFeature to run before SetContentView, so these two calls
        /// cannot swap places; InitializeComponent then needs the inflated layout to find its
        /// views.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_preoperational_checkup);
            this.Window.AddFlags((WindowManagerFlags)0x80);

            InitializeComponent();
        }

        /// <summary>
        /// Binds the views, loads the plate lists before attaching adapters that read them, and
        /// prefills from the vehicle only when the session holds one. A mileage of 0 is shown as an
        /// empty box, so the required-mileage check then fails until the user types a value.
        /// </summary>
        void InitializeComponent()
        {
            HeaderTitle = GetString(Resource.String.PreoperationalCheckup);

            InitializeHeaderComponents();

            btnSend = FindViewById<Button>(Resource.Id.btnSend);

            tlContent = FindViewById<TableLayout>(Resource.Id.tlContent);
            tlSwitchs = FindViewById<TableLayout>(Resource.Id.tlSwitchs);

            txtMileage = FindViewById<Akamud.Numericedittext.NumericEditText>(Resource.Id.txtMileage);
            ddlVehiclePlate = FindViewById<AutoCompleteTextView>(Resource.Id.ddlVehiclePlate);
            txtTrailerPlate = FindViewById<AutoCompleteTextView>(Resource.Id.txtTrailerPlate);
            txtComment = FindViewById<EditText>(Resource.Id.txtComment);


            GetDataInfoSpinner();
            SetDataSpinner();


            if (VehicleId != 0)
            {
                GetVehicleInfo();

                txtMileage.Text = Mileage != 0 ? Mileage.ToString(CultureInfo.InvariantCulture) : null;
                ddlVehiclePlate.Text = VehicleNameSelectedFromTrip;
            }

            btnSend.Click += BtnSend_Click;
            SetLongClick_Event();
        }

        /// <summary>
        /// The sender must be a LinearLayout, since SetLongClick_Event only wires the first child
        /// of each row; its TooltipText is shown as an alert.
        /// </summary>
        void LongClick(object sender, View.LongClickEventArgs e)
        {
            var layouts = (LinearLayout)sender; 
            LayoutHelper.ShowAlert(this, layouts.TooltipText, "");
        }

        /// <summary>
        /// IsValidFormFields decides whether to go on, and its message is non-empty only when no
        /// wheel switch is on. In that case the wheel warning replaces the usual confirmation text,
        /// but the user can still confirm. The dialog's listener is this activity, so the answer
        /// arrives in OnClick.
        /// </summary>
        void BtnSend_Click(object sender, EventArgs e)
        {
            string message = string.Empty;
            if (IsValidFormFields(out message))
            {
                if (string.IsNullOrEmpty(message))
                {
                    LayoutHelper.ShowConfirm(this, GetString(Resource.String.ConfirmSendingMessage), this, null, GetString(Resource.String.PreoperationalCheckup),"Si","No");
                }
                else
                {
                    LayoutHelper.ShowConfirm(this, message, this, null, GetString(Resource.String.PreoperationalCheckup), "Si", "No");
                }
            }
            else
            {
                // Reached when any validation setting failed; the matching controls already show
                // their inline errors.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.MissingInformation), "");
            }
        }

        /// <summary>
        /// Only saves when serialization produced text, so an empty result writes nothing and shows
        /// no alert.
        /// </summary>
        void SendFormData()
        {
            string jsonForm = GetJsonFormData();

            if (!string.IsNullOrEmpty(jsonForm))
            {
                SaveFormData(jsonForm);
            }               
        }

        /// <summary>
        /// Each checklist property is read from the radio group or switch whose tag equals the
        /// property name through nameof, so renaming a model property needs the matching layout
        /// tag. The validation settings are grouped by control and the first one kept, which
        /// reduces the three mileage entries to one per control.
        /// </summary>
        string GetJsonFormData()
        {
            var radioGroups = TableLayoutHelper.GetRadioGroups(tlContent);
            var switchs = TableLayoutHelper.GetSwitches(tlSwitchs);

            // Mileage, TrailerPlate and Comments are found below by comparing each control's Tag
            // with the property name, and First throws when no control carries that tag.
            var fieldsValidationModel = GetValidationSettings().GroupBy(x => x.FieldControl).Select(z => z.FirstOrDefault());

            // Stamped here so the JSON SaveDate and the RowKey and SaveDate that SaveFormData
            // writes later share one instant.
            dateTimeDataForm = DateTimeUtil.GetLocalDateTime();

            DataFormFieldListItem VehicleInfo = null;
            // VehicleInfo stays null for an empty plate box. Validation in BtnSend_Click blocks
            // both an empty plate and an unknown one, so by the time the user confirms a match has
            // been found. The match is exact and case-sensitive on the raw text.
            if (!string.IsNullOrEmpty(ddlVehiclePlate.Text))
            {
               VehicleInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(VEHICLE_DATA_SOURCE_ID).Where(x => x.ListItemText.Equals(ddlVehiclePlate.Text)).FirstOrDefault();
            }

            PreOperationalFormT1 model = new PreOperationalFormT1
            {
                AirFilterInspection = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.AirFilterInspection), radioGroups)),
                Batteries = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Batteries), radioGroups)),
                Bicyclemen = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Bicyclemen), radioGroups)),
                BodyConditions = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.BodyConditions), radioGroups)),
                BrakesLeaks = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.BrakesLeaks), radioGroups)),
                BrakeLight = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.BrakeLight), radioGroups)),
                BrakesTest = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.BrakesTest), radioGroups)),
                Bumps = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Bumps), radioGroups)),
                CleanOverfloors = null,
                CleanlinessForInsects = null,
                CleanlinessFifthWheelMousetraps = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.CleanlinessFifthWheelMousetraps), radioGroups)),
                CleanlinessBulkCarrier = null,
                CleanFloor = null,
                CleanSlitsFloorTables = null,
                Comments = fieldsValidationModel.Where(item => Convert.ToString(item.FieldControl.Tag, CultureInfo.InvariantCulture) == nameof(PreOperationalFormT1.Comments)).Select(item => item.FieldValue).First(),
                CockpitInstruments = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.CockpitInstruments), radioGroups)),
                DrivingLicense = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.DrivingLicense), radioGroups)),
                EngineOilLeaks = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.EngineOilLeaks), radioGroups)),
                EngineOilLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.EngineOilLevel), radioGroups)),
                FifthWheelCheck = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.FifthWheelCheck), radioGroups)),
                FirstAidKit = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.FirstAidKit), radioGroups)),
                FuelCaps = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.FuelCaps), radioGroups)),
                FuelFilterInspection = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.FuelFilterInspection), radioGroups)),
                FuelTanks = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.FuelTanks), radioGroups)),
                GeneralSanitaryConditions = null,
                HydraulicTankCap = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.HydraulicTankCap), radioGroups)),
                Insurance = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Insurance), radioGroups)),
                LeadDirectional = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LeadDirectional), radioGroups)),
                Lights = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Lights), radioGroups)),
                LiquidRefrigerantLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LiquidRefrigerantLevel), radioGroups)),
                Mileage = fieldsValidationModel.Where(item => Convert.ToString(item.FieldControl.Tag, CultureInfo.InvariantCulture) == nameof(PreOperationalFormT1.Mileage)).Select(item => Convert.ToInt32(Convert.ToDouble(item.FieldValue.ToString()))).First(),
                MechanicalTechnician = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.MechanicalTechnician), radioGroups)),
                NoticeFoodTransportation = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.NoticeFoodTransportation), radioGroups)),
                OilFilterInspection = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.OilFilterInspection), radioGroups)),
                Panoramic = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Panoramic), radioGroups)),
                RadiatorCap = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.RadiatorCap), radioGroups)),
                RearViewMirrors = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.RearViewMirrors), radioGroups)),
                ReverseLight = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.ReverseLight), radioGroups)),
                RegistrationCard = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.RegistrationCard), radioGroups)),
                ReverseWhistle = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.ReverseWhistle), radioGroups)),
                RoadEquipment = null,
                SeatBelt = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SeatBelt), radioGroups)),
                StatusCleanlinessTents = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.StatusCleanlinessTents), radioGroups)),
                StatusCleanRailings = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.StatusCleanRailings), radioGroups)),
                SteeringLeaks = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SteeringLeaks), radioGroups)),
                SupportTrain = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SupportTrain), radioGroups)),
                TrailerPlate = fieldsValidationModel.Where(item => Convert.ToString(item.FieldControl.Tag, CultureInfo.InvariantCulture) == nameof(PreOperationalFormT1.TrailerPlate)).Select(item => item.FieldValue).First(),
                TensionStraps = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TensionStraps), radioGroups)),
                TentState = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TentState), radioGroups)),
                TrailerBrakesTest = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TrailerBrakesTest), radioGroups)),
                TrailerConnections = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TrailerConnections), radioGroups)),
                TransitLicense = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TransitLicense), radioGroups)),
                TransmitterLeaks = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TransmitterLeaks), radioGroups)),
                Turntable = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Turntable), radioGroups)),
                VehiclePlate = VehicleInfo.ListItemText,
                VehicleWithoutResidualOdors = null,
                WaterWiperWasherLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.WaterWiperWasherLevel), radioGroups)),
                Whistle = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.Whistle), radioGroups)),
                WiperWasherNibs = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.WiperWasherNibs), radioGroups)),
                Wheel1 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel1), switchs)),
                Wheel2 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel2), switchs)),
                Wheel3 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel3), switchs)),
                Wheel4 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel4), switchs)),
                Wheel5 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel5), switchs)),
                Wheel6 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel6), switchs)),
                Wheel7 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel7), switchs)),
                Wheel8 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel8), switchs)),
                Wheel9 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel9), switchs)),
                Wheel10 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel10), switchs)),
                Wheel11 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel11), switchs)),
                Wheel12 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel12), switchs)),
                Wheel13 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel13), switchs)),
                Wheel14 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel14), switchs)),
                Wheel15 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel15), switchs)),
                Wheel16 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel16), switchs)),
                Wheel17 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel17), switchs)),
                Wheel18 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel18), switchs)),
                Wheel19 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel19), switchs)),
                Wheel20 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel20), switchs)),
                Wheel21 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel21), switchs)),
                Wheel22 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel22), switchs)),
                Wheel23 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel23), switchs)),
                Wheel24 = TableLayoutHelper.SwitchIsChecked(TableLayoutHelper.GetValueByTagForSwitchs(nameof(PreOperationalFormT1.Wheel24), switchs)),
                SaveDate = dateTimeDataForm,
                ContactFullName = DriverName,
                ContactDocument = DriverDocument,
                SummaryFilterField1 = VehicleInfo.AuxValue1,
                SanitarySecurityBomper = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SanitarySecurityBomper), radioGroups)),
                SanitarySecurityInspection = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SanitarySecurityInspection), radioGroups)),
                SanitarySecurityVerification = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SanitarySecurityVerification), radioGroups)),
                SanitarySecurityVerificationrins = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SanitarySecurityVerificationrins), radioGroups)),
                SanitarySecurityVerificationSure = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.SanitarySecurityVerificationSure), radioGroups)),
                kitCat = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitCat), radioGroups)),
                kitCross = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitCross), radioGroups)),
                kitTriangularSigns = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitTriangularSigns), radioGroups)),
                kitExtinguisher = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitExtinguisher), radioGroups)),
                kitBlocksVehicle = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitBlocksVehicle), radioGroups)),
                kitBasicToolBox = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitBasicToolBox), radioGroups)),
                kitSpareTire = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitSpareTire), radioGroups)),
                kitFlashlight = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.kitFlashlight), radioGroups)),
                LeadBackDirectional = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LeadBackDirectional), radioGroups)),
                LeadReserva = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LeadReserva), radioGroups)),
                LeadFrenos = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LeadFrenos), radioGroups)),
                LeadLightMiddle = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LeadLightMiddle), radioGroups)),
                LeadLightDireccional = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.LeadLightDireccional), radioGroups)),
                FugaFrenos = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.FugaFrenos), radioGroups)),
                TensionCorreas = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.TensionCorreas), radioGroups)),
                BumpsScratches = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.BumpsScratches), radioGroups)),
                CleanCabinToilet = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.CleanCabinToilet), radioGroups)),
                CleanSemiTrailerToilet = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, nameof(PreOperationalFormT1.CleanSemiTrailerToilet), radioGroups)),
            };

            // The serialized model is what SaveFormData stores as JsonFormData.
            return JsonHelper.Serialize(model);
        }

        /// <summary>
        /// Validates every setting without stopping at the first failure, so each bad control gets
        /// its inline error in a single press. The return value covers only the field settings; the
        /// wheel check only fills message.
        /// </summary>
        bool IsValidFormFields(out string message)
        {
            bool valid = true;
            message = string.Empty;

            var fieldsValidationSettings = GetValidationSettings();

            foreach (var field in fieldsValidationSettings)
            {
                if (ValidateField(field))
                {
                    valid = false;
                }
            }

            // Turning no wheel on is a warning, not a failure: it changes the confirmation text
            // but leaves valid untouched.
            if (!TableLayoutHelper.GetSwitches(tlSwitchs).Any(x => x.Checked))
            {
                message = GetString(Resource.String.NonSelectWheels);
            }

            return valid;
        }

        bool ValidateField(FieldValidationSetting validationInfo)
        {
            var validationResult = false;

            try
            {
                if (validationInfo != null)
                {
                    var validationValue = validationInfo.FieldValue;

                    if (validationInfo.InvalidValueCondition != null)
                    {
                        validationResult = validationInfo.InvalidValueCondition(validationValue);
                    }
                }
            }
            catch
            {
                validationResult = true;
            }
            finally
            {
                // The error is set only when the control has none yet. In GetValidationSettings
                // the required check comes before the bound checks, so an empty mileage shows the
                // required message and the later mileage failures do not overwrite it.
                if (validationResult)
                {
                    var control = validationInfo.FieldControl;

                    // Only controls derived from TextView can carry the inline error; other
                    // controls fail silently apart from the return value.
                    if (control is TextView && string.IsNullOrEmpty((control as TextView).Error))
                    {
                        (control as TextView).Error = validationInfo.ValidationError;
                        (control as TextView).TextChanged += TextView_TextChanged;
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Clears the inline error on the first edit, so the next press of Send can set it again
        /// with a fresh message.
        /// </summary>
        void TextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            (sender as TextView).Error = null;
        }

        /// <summary>
        /// The rows come from TableLayoutHelper.GetTableInputRows, and each row's first child must
        /// be a LinearLayout, because the cast throws otherwise; a long press then shows that
        /// layout's tooltip.
        /// </summary>
        void SetLongClick_Event()
        {
            List<TableRow> TablesRowsWithAdditionalInfo = new List<TableRow>();


            IEnumerable<TableRow> tableRows = TableLayoutHelper.GetTableInputRows(tlContent);
            TablesRowsWithAdditionalInfo.AddRange(tableRows);

            foreach (var row in TablesRowsWithAdditionalInfo)
            {
                var linear = (LinearLayout)((ViewGroup)row).GetChildAt(0) as LinearLayout;
                linear.LongClick += LongClick;            
            }
        }

        /// <summary>
        /// Stores the JSON locally with status code 0 and a RowKey taken from the dateTimeDataForm
        /// that GetJsonFormData set. On success the alert's button runs AlertAction, which closes
        /// the activity. A WebException shows the network error text, and any other exception shows
        /// its own message while keeping the form open.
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
                    StatusCode = 0,
                    SaveDate = dateTimeDataForm
                };

                this.FormDataRepository.Create(model);

                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.SentInformation), GetString(Resource.String.PreoperationalCheckup));
            }
            catch (WebException)
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.NetworkConnectionError), "");
            }
            catch (System.Exception e)
            {
                LayoutHelper.ShowAlert(this, e.Message, "");
            }
        }

        /// <summary>
        /// Runs from the success alert, so the activity closes only after the user acknowledges the
        /// save.
        /// </summary>
        void AlertAction(object sender, DialogClickEventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        /// Builds a fresh list from the current control text on every call, so IsValidFormFields
        /// and GetJsonFormData each see the values at their own moment. The order of the entries
        /// decides which message an invalid control shows. The trailer plate and comment entries
        /// have no condition; they exist so GetJsonFormData can read those values by tag.
        /// </summary>
        List<FieldValidationSetting> GetValidationSettings()
        {

            var validationSettings = new List<FieldValidationSetting>
            {
                //Mileage
                new FieldValidationSetting
                {
                    // Three entries share this control: required first, then the upper bound, then
                    // the lower bound. For example, "1" fails only the lower-bound check and
                    // "50000" passes all three.
                    FieldControl = txtMileage,
                    FieldValue = txtMileage.Text,
                    InvalidValueCondition = (string t) => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de odometro es requerido",
                },
                //TrailerPlate
                new FieldValidationSetting
                {
                    FieldControl = txtTrailerPlate,
                    FieldValue = txtTrailerPlate.Text.ToUpper(),
                },
                //Mileage
                new FieldValidationSetting
                {
                    FieldControl = txtMileage,
                    FieldValue = txtMileage.Text,
                    InvalidValueCondition = (string t) => Convert.ToDouble(t) >= MaxMilage,
                    ValidationError = string.Format("Valor de odometro inválido, debe ser menor a {0}", MaxMilage),
                },
                //Mileage
                new FieldValidationSetting
                {
                    FieldControl = txtMileage,
                    FieldValue = txtMileage.Text,
                    InvalidValueCondition = (string t) => Convert.ToDouble(t) <= MinMilage,
                    ValidationError = string.Format("Valor de odometro inválido, debe ser mayor a {0}", MinMilage),
                },
                new FieldValidationSetting
                {
                    FieldControl = txtComment,
                    FieldValue = txtComment.Text,
                }
            };

            // A non-empty plate must match a stored vehicle's ListItemText exactly, while an empty
            // plate gets the required-value setting instead.
            if (!string.IsNullOrEmpty(ddlVehiclePlate.Text))
            {
                var vehicleInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(VEHICLE_DATA_SOURCE_ID).Where(x => x.ListItemText.Equals(ddlVehiclePlate.Text)).FirstOrDefault();

                if (vehicleInfo == null)
                {
                    // Its condition reads vehicleInfo, which is null in this branch, so calling it
                    // throws; ValidateField catches that and marks the plate invalid, which means
                    // an unknown plate always shows this error.
                    var VehiclePlateSetting = new FieldValidationSetting
                    {
                        FieldControl = ddlVehiclePlate,
                        FieldValue = ddlVehiclePlate.Text.ToUpper(),
                        InvalidValueCondition = (string t) => string.IsNullOrEmpty(vehicleInfo.ListItemText),
                        ValidationError = "La placa digitada no existe.",
                    };

                    validationSettings.Add(VehiclePlateSetting);
                }
            }
            else
            {
                var VehiclePlateSetting = new FieldValidationSetting
                {
                    FieldControl = ddlVehiclePlate,
                    FieldValue = ddlVehiclePlate.Text.ToUpper(),
                    InvalidValueCondition = (string t) => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de la placa es requerido.",
                };

                validationSettings.Add(VehiclePlateSetting);
            }

            return validationSettings;
        }

        /// <summary>
        /// Load the data of the selected vehicle
        /// </summary>
        void GetVehicleInfo()
        {
            // When the settings come back null, Mileage stays 0 and VehiclePlate stays null, and
            // an odometer of 0 also leaves Mileage at 0, which keeps the mileage box empty.
            var settings = PrisarixServiceClient.GetVehicleSettings(VehicleId, UserToken, APPLICATION_ID);

            if (settings != null)
            {
                if (settings.CurrentOdometer != 0)
                {
                    Mileage = (settings.CurrentOdometer / 1000);
                }

                if (!string.IsNullOrEmpty(settings.Plate))
                {
                    VehiclePlate = settings.Plate;
                }
            }

        }

        /// <summary>
        /// Only the positive button of the confirmation dialog sends the form; any other button
        /// does nothing here.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which.Equals((int)DialogButtonType.Positive))
            {
                SendFormData();
            }
        }

        /// <summary>
        /// Get the data source of the autocomplete number plate inputs
        /// </summary>
        void GetDataInfoSpinner()
        {
            // Uses GetFormFieldDataSourceListItems, not the GetFormFieldDataSource call that
            // validation matches against. AddRange appends, so calling this twice would list each
            // plate twice.
            var datasourceVehicle = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(VEHICLE_DATA_SOURCE_ID);
            var datasourceTrailer = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(TRAILER_DATA_SOURCE_ID);

            if (datasourceVehicle.Any())
            {
                VehiclesDatasource.AddRange(datasourceVehicle);
            }

            if (datasourceTrailer.Any())
            {
                TrailersDatasource.AddRange(datasourceTrailer);
            }

        }

        /// <summary>
        /// Load autocomplete number plate inputs with its data source
        /// </summary>
        public void SetDataSpinner()
        {
            // Sorts by Value in ascending order and offers those Value strings as suggestions. A
            // chosen suggestion is later matched against ListItemText from the other repository
            // call.
            VehiclesDatasource = VehiclesDatasource.OrderBy(x => x.Value).ToList();
            ArrayAdapter adpVehicle = new ArrayAdapter(this, Android.Resource.Layout.SimpleDropDownItem1Line, VehiclesDatasource.Select(x => x.Value).ToList());
            ddlVehiclePlate.Adapter = adpVehicle;

            TrailersDatasource = TrailersDatasource.OrderBy(x => x.Value).ToList();
            ArrayAdapter adpTrailer = new ArrayAdapter(this, Android.Resource.Layout.SimpleDropDownItem1Line, TrailersDatasource.Select(x => x.Value).ToList());
            txtTrailerPlate.Adapter = adpTrailer;
        }
    }
}
