/*
 * Shows the T2 pre-operational vehicle checklist, validates the odometer, plate and switch inputs,
 * and stores the answers as a pending JSON form record in the local database. OnCreate inflates
 * the layout, and InitializeComponents binds the plate list, preselects the session vehicle and
 * wires up the send button and the row long-clicks. Pressing send runs IsValidFormFields. On
 * success a confirmation dialog opens with this activity as its listener, and only its positive
 * button reaches OnClick, which builds the JSON in GetJsonFormData and then persists it in
 * SaveFormData. GetJsonFormData sets DateTimeDataForm, which SaveFormData reuses for the record
 * key and save date, so the two must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Akamud.Numericedittext;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using SysWebException = System.Net.WebException;
using SysException = System.Exception;
using Android.Text;
using System.Net;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Besides being the screen, the class is the click listener for the confirmation dialog
    /// through OnClick, which is how a confirmed submission gets back into the save path.
    /// </summary>
    [Activity(Label = "PreoperationalCheckupT2Activity")]
    public class PreoperationalCheckupT2Activity : MenuBarActivity, IDialogInterfaceOnClickListener
    {
        #region DS Variables

        //DataSources
        private readonly int VEHICLES_DATASOURCE_ID = 607; //Lista de vehículos de transporte

        /// <summary>
        /// Key is the vehicle id, matched against the session VehicleId, and Value is the plate
        /// text shown in the drop-down. BindVehiclesList appends to this list, so it is filled once
        /// per InitializeComponents call.
        /// </summary>
        private List<DropDownListItem> VehiclesDatasource = new List<DropDownListItem>();

        //Controls
        private AutoCompleteTextView ddlVehiclesT2;
        private Button btnSendForm;
        private NumericEditText txtMileage;
        private EditText txtComment;

        /// <summary>
        /// The switches in this table are read by tag for Wheel1 to Wheel7. IsValidFormFields also
        /// checks that at least one of them is on.
        /// </summary>
        private TableLayout tlSwitchs;
        /// <summary>
        /// Holds the checklist radio groups read in GetJsonFormData and the input rows that get
        /// long-click tooltips.
        /// </summary>
        private TableLayout tlContent;
        /// <summary>
        /// Gives a 14-digit local timestamp with one-second resolution, used as the stored record's
        /// RowKey. Two saves within the same second produce the same key.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Both bounds are exclusive in validation: 99999999 and 1 are rejected, while 99999998 and
        /// 2 pass.
        /// </summary>
        private const int MaxMilage = 99999999;
        private const int MinMilage = 1;

        #endregion DS Variables

        #region Properties
        /// <summary>
        /// Cast from the form enum and stored both as the record's FormId and, as a string, as its
        /// partition key.
        /// </summary>
        private int FormId => (int)CustomDataForm.PreOperationalCheckT2;

        private DateTime DateTimeDataForm { get; set; }

        /// <summary>
        /// Read from shared preferences on every access. A value of 0 means no vehicle in the
        /// session and leaves the plate box empty.
        /// </summary>
        public int VehicleId => SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, SessionKeys.SessionData);

        /// <summary>
        /// Read on each access, but each repository below captures the path only on its first use.
        /// </summary>
        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, SessionKeys.SessionData);

        private DataFormFieldListItemRepository _DataFormFieldListItemRepository;

        public DataFormFieldListItemRepository DataFormFieldListItemRepository
        {
            get
            {
                // Created lazily, so the database path is read when the vehicle list is first
                // bound during InitializeComponents, not when the activity is constructed.
                if (_DataFormFieldListItemRepository is null)
                {
                    _DataFormFieldListItemRepository = new DataFormFieldListItemRepository(DatabasePath);
                }
                return _DataFormFieldListItemRepository;
            }
        }


        [ThreadStatic]
        private FormDataRepository _FormDataRepository;

        public FormDataRepository FormDataRepository
        {
            get
            {
                // First used in SaveFormData, so this repository opens the database path current
                // at the first save.
                if (_FormDataRepository is null)
                {
                    _FormDataRepository = new FormDataRepository(DatabasePath);
                }
                return _FormDataRepository;
            }
        }

        /// <summary>
        /// Copied into the submitted form along with DriverDocument. Both are read from session
        /// data at the moment the form is built.
        /// </summary>
        public string DriverName
        {
            get { return SharedPreferencesHelper.Get(SessionKeys.DriverName, SessionKeys.SessionData); }
        }

        public string DriverDocument
        {
            get { return SharedPreferencesHelper.Get(SessionKeys.DriverDocument, SessionKeys.SessionData); }
        }

        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The layout is inflated before anything else so that the FindViewById lookups in
            // InitializeComponents find their views.
            SetContentView(Resource.Layout.activity_pre_operational_checkup_T2);
            base.OnCreate(savedInstanceState);
            InitializeComponents();
        }

        public void InitializeComponents()
        {
            txtMileage =
               FindViewById<NumericEditText>(Resource.Id.pre_operational_checkup_txt_mileage_t2);
            txtComment =
               FindViewById<EditText>(Resource.Id.pre_operational_checkup_txt_comment_t2);

            ddlVehiclesT2 =
                FindViewById<AutoCompleteTextView>(Resource.Id.pre_operational_checkup_vehicle_plate_T2);
            btnSendForm = FindViewById<Button>(Resource.Id.pre_operational_checkup_T2_btn_send);
            tlSwitchs = this.FindViewById<TableLayout>(Resource.Id.tableLayoutSwitch_preoperational_T2_form);
            tlContent = this.FindViewById<TableLayout>(Resource.Id.tableLayout_pre_operational_checkup_T2_form);

            // The list must be bound before the adapter is built from it and before the session
            // vehicle is looked up in it.
            BindVehiclesList();
            SetVehiclePlateInDropDownList();

            btnSendForm.Click += BtnSendForm_Click;


            // Example: a session VehicleId of 12 with an item whose Key is 12 shows that item's
            // Value. An id of 0, or one with no matching item or with an empty plate, leaves the
            // box empty.
            if (VehicleId is not default(int))
            {

                string vehiclePlate = VehiclesDatasource.Where(vehicle => vehicle.Key == VehicleId)
                    .Select(vehicle => vehicle.Value)
                    .FirstOrDefault();

                if (!string.IsNullOrEmpty(vehiclePlate))
                {
                    ddlVehiclesT2.Text = vehiclePlate;
                }
                else
                {
                    ddlVehiclesT2.Text = "";
                }
            }
            else
            {
                ddlVehiclesT2.Text = "";
            }
            SetLongClick_Event();
        }

        /// <summary>
        /// Gives each checklist input row a long-click that shows the row's tooltip text in an
        /// alert. Each row returned by TableLayoutHelper must have a LinearLayout as its first
        /// child; otherwise the as-cast yields null and the subscription throws.
        /// </summary>
        void SetLongClick_Event()
        {
            List<TableRow> tablerows = new List<TableRow>();

            IEnumerable<TableRow> inputs = TableLayoutHelper.GetTableInputRows(tlContent);
            tablerows.AddRange(inputs);

            //set LongClick in all tablerows
            foreach (var item in tablerows)
            {
                var row = item.GetChildAt(0) as LinearLayout;
                row.LongClick += LongClick;
            }
        }

        private void LongClick(object sender, View.LongClickEventArgs e)
        {
            LinearLayout view = (LinearLayout)sender;
            // The sender is the row's LinearLayout that the handler was attached to, so its
            // TooltipText becomes the alert message.
            LayoutHelper.ShowAlert(this, view.TooltipText, "");
        }

        private void BindVehiclesList()
        {
            IEnumerable<DropDownListItem> _formFieldList;

            // Fetches the plate items for the vehicle data source from the local database. An
            // empty result leaves the list empty, and the drop-down then offers no suggestions.
            _formFieldList = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(VEHICLES_DATASOURCE_ID);

            if (_formFieldList.Any())
            {
                VehiclesDatasource.AddRange(_formFieldList);
            }
        }

        public void SetVehiclePlateInDropDownList()
        {
            List<string> _items = VehiclesDatasource.Select(x => x.Value)
                               .ToList();
            // The adapter holds only the plate strings, so suggestions and any later match against
            // the typed text work on the plate text alone.
            var adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, _items.ToList());
            ddlVehiclesT2.Adapter = adapter;
        }

        void BtnSendForm_Click(object sender, EventArgs e)
        {
            string MsgPopUp = string.Empty;

            // A true result covers the field checks only. The switch check reaches this point
            // through MsgPopUp, so a form with no switch on still opens the confirmation, just
            // with the warning as its message.
            if (IsValidFormFields(out MsgPopUp))
            {

                if (string.IsNullOrEmpty(MsgPopUp))
                {
                    // The activity is passed as the listener, so the user's answer arrives in
                    // OnClick.
                    LayoutHelper.ShowConfirm(this, GetString(Resource.String.text_msg_confirm_form_submit), this, null, GetString(Resource.String.dialog_text_ok), "Si", "No");
                }
                else
                {
                    LayoutHelper.ShowConfirm(this, MsgPopUp, this, null, GetString(Resource.String.dialog_text_ok), "Si", "No");
                }
                return;

            }

            // ValidateField has already set the per-field errors on the controls; this alert only
            // reports that something failed.
            LayoutHelper.ShowAlert(this, GetString(Resource.String.text_msg_validation_form), "");
            return;

        }

        /// <summary>
        /// Runs every validation setting instead of stopping at the first failure, so all bad
        /// fields show their errors at once. The message only carries the no-switch warning and
        /// never changes the result.
        /// </summary>
        bool IsValidFormFields(out string message)
        {
            bool result = true;
            message = string.Empty;
            List<FieldValidationSetting> validationSettingList = GetValidationSettings();

            foreach (var item in validationSettingList)
            {
                if (ValidateField(item))
                {
                    result = false;
                }
            }

            List<Switch> switchs = TableLayoutHelper.GetSwitches(tlSwitchs);
            // Example: with every switch off, the message is set, yet the result can still be true
            // if all fields pass.
            bool isswithChecked = switchs.Any(x => x.Checked == true);

            if (!isswithChecked)
            {
                message = GetString(Resource.String.message_one_switch);
            }

            return result;
        }

        List<FieldValidationSetting> GetValidationSettings()
        {

            List<FieldValidationSetting> validationSetting = new List<FieldValidationSetting>
            {
                new FieldValidationSetting()
                {
                    FieldControl = txtMileage,
                    FieldValue = txtMileage.Text,
                    InvalidValueCondition = (t) => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de odometro es requerido"
                },
                new FieldValidationSetting()
                {
                    FieldControl = txtMileage,
                    FieldValue = txtMileage.Text,
                    InvalidValueCondition = (t) => Convert.ToDouble(t) >= MaxMilage,
                    ValidationError = string.Format("Valor de odometro inválido, debe ser menor a {0}", MaxMilage)
                },
                new FieldValidationSetting()
                {
                    FieldControl = txtMileage,
                    FieldValue = txtMileage.Text,
                    InvalidValueCondition = (t) => Convert.ToDouble(t) <= MinMilage,
                    ValidationError = string.Format("Valor de odometro inválido, debe ser mayor a {0}", MinMilage)
                },
                 new FieldValidationSetting()
                 {
                     FieldControl = txtComment,
                     FieldValue = txtComment.Text,

                 }
            };

            // A typed plate must equal a list item's text exactly, including case, because the
            // lookup compares the raw box text. The ToUpper below affects only FieldValue.
            if (!string.IsNullOrEmpty(ddlVehiclesT2.Text))
            {
                DataFormFieldListItem vehicleInfo = DataFormFieldListItemRepository
                   .GetFormFieldDataSource(VEHICLES_DATASOURCE_ID)
                   .Where(x => x.ListItemText.Equals(ddlVehiclesT2.Text)).FirstOrDefault();

                if (vehicleInfo is null)
                {
                    // Evaluating this condition throws, because vehicleInfo is null in this
                    // branch. ValidateField turns the throw into a failure, so an unmatched plate
                    // always reports that it does not exist.
                    FieldValidationSetting ValidPlate = new FieldValidationSetting()
                    {
                        FieldControl = ddlVehiclesT2,
                        FieldValue = ddlVehiclesT2.Text.ToUpper(),
                        InvalidValueCondition = (t) => string.IsNullOrEmpty(vehicleInfo.ListItemText),
                        ValidationError = "La placa digitada no existe.",
                    };

                    validationSetting.Add(ValidPlate);

                }
            }
            else
            {
                // An empty plate box always fails here with the required-value message.
                FieldValidationSetting ValidPlate = new FieldValidationSetting()
                {
                    FieldControl = ddlVehiclesT2,
                    FieldValue = ddlVehiclesT2.Text.ToUpper(),
                    InvalidValueCondition = (t) => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de la placa es requerido.",
                };

                validationSetting.Add(ValidPlate);

            }


            return validationSetting;
        }

        /// <summary>
        /// Returns true when the field is invalid. A setting without a condition never fails, and
        /// any exception thrown by a condition counts as a failure.
        /// </summary>
        bool ValidateField(FieldValidationSetting validationInfo)
        {
            bool result = false;
            try
            {
                if (validationInfo is not null)
                {
                    string Value = validationInfo.FieldValue;

                    if (validationInfo.InvalidValueCondition is not null)
                        result = validationInfo.InvalidValueCondition(Value);
                }
            }
            catch
            {
                result = true;
            }
            finally
            {

                // The error is set only if the control has none yet, so when several settings fail
                // for one control, the first in list order wins. The TextChanged hookup then
                // clears the error on the next edit.
                if (result)
                {
                    View fieldControl = validationInfo.FieldControl;

                    if (fieldControl is TextView tv)
                    {
                        if (string.IsNullOrEmpty(tv.Error))
                        {
                            tv.Error = validationInfo.ValidationError;
                            tv.TextChanged += TextView_TextChanged;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Any edit removes the error, even one that leaves the value invalid. The error reappears
        /// only on the next send.
        /// </summary>
        private void TextView_TextChanged(object sender, TextChangedEventArgs e) => (sender as TextView).Error = null;

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Only the positive button submits; any other button does nothing here.
            if (which.Equals((int)DialogButtonType.Positive))
            {
                SendFormData();
            }

        }

        void SendFormData()
        {
            string jsonFormInfo = GetJsonFormData();

            // A record is written only when the JSON is not empty.
            if (!string.IsNullOrEmpty(jsonFormInfo))
            {
                SaveFormData(jsonFormInfo);
            }
        }

        string GetJsonFormData()
        {
            string jsonFormInfo = string.Empty;
            //Capturando los radiogrups
            List<RadioGroup> radioGroups = TableLayoutHelper.GetRadioGroups(tlContent);
            List<Switch> switchs = TableLayoutHelper.GetSwitches(tlSwitchs);

            // The time is captured here and reused by SaveFormData for RowKey and SaveDate, so the
            // stored key and the JSON's SaveDate come from the same instant.
            DateTimeDataForm = DateTimeUtil.GetLocalDateTime();
            DataFormFieldListItem vehicleInfo = null;

            // The repository item is fetched here, rather than the drop-down entry, because its
            // AuxValue1 is copied into SummaryFilterField1. Validation has already rejected any
            // text that matches no item.
            if (!string.IsNullOrEmpty(ddlVehiclesT2.Text))
            {
                vehicleInfo = DataFormFieldListItemRepository
                   .GetFormFieldDataSource(VEHICLES_DATASOURCE_ID)
                   .Where(x => x.ListItemText.Equals(ddlVehiclesT2.Text)).FirstOrDefault();
            }

            // Each checklist property is read by using the enum member's name as the tag to find a
            // radio group in tlContent, and each Wheel property uses the same kind of tag among
            // the switches of tlSwitchs. Mileage is parsed as a double and then passed to
            // Convert.ToInt32, which rounds to the nearest integer with ties to even, so 150.5
            // becomes 150 and 151.5 becomes 152.
            PreOperationalFormT2 formData = new PreOperationalFormT2()
            {
                DriverFullName = DriverName,
                DriverIdentification = DriverDocument,
                SaveDate = DateTimeDataForm,
                VehiclePlate = vehicleInfo.ListItemText,
                Mileage = Convert.ToInt32(Convert.ToDouble(txtMileage.Text.ToString()))
                             ,
                EngineOilLeaks =
                  TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .EngineOilLeaks).ToString(), radioGroups))
                             ,
                BeltTension = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .BeltTension).ToString(), radioGroups))
                             ,

                RadiatorCover = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.RadiatorCover).ToString(), radioGroups))
                             ,
                FuelCaps = TableLayoutHelper.RadioButtonIsChecked(
                     TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                         .FuelCaps).ToString(), radioGroups))
                             ,
                HydraulicTankCover = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .HydraulicTankCover).ToString(), radioGroups))
                             ,
                EngineOilLevel = TableLayoutHelper.RadioButtonIsChecked(
                     TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                         .EngineOilLevel).ToString(), radioGroups))
                             ,
                TransmissionLeaks = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .TransmissionLeaks).ToString(), radioGroups))
                             ,
                DirectionLeaks = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .DirectionLeaks).ToString(), radioGroups))
                             ,
                BrakesLeaks = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .BrakesLeaks).ToString(), radioGroups))
                             ,
                WiperWaterLevel = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .WiperWaterLevel).ToString(), radioGroups))
                             ,
                CoolantLevel = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .CoolantLevel).ToString(), radioGroups))
                             ,
                OilFilterInspection = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .OilFilterInspection).ToString(), radioGroups))
                             ,
                FuelFilterInspection = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.FuelFilterInspection).ToString(), radioGroups))
                             ,
                AirFilterInspection = TableLayoutHelper.RadioButtonIsChecked(
                     TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                         .AirFilterInspection).ToString(), radioGroups))
                            ,
                BatteriesTerminalsAndSulfation = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.BatteriesTerminalsAndSulfation).ToString(), radioGroups))
                             ,
                FuelTank = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .FuelTank).ToString(), radioGroups))
                            ,

                BumpsAndScratches = TableLayoutHelper.RadioButtonIsChecked(
                   TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                       .BumpsAndScratches).ToString(), radioGroups))
                            ,
                Wheel1 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                          .Wheel1).ToString(), switchs)),

                Wheel2 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                         .Wheel2).ToString(), switchs)),

                Wheel3 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                         .Wheel3).ToString(), switchs)),

                Wheel4 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                         .Wheel4).ToString(), switchs)),

                Wheel5 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                         .Wheel5).ToString(), switchs)),

                Wheel6 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                         .Wheel6).ToString(), switchs)),

                Wheel7 = TableLayoutHelper.SwitchIsChecked(
                      TableLayoutHelper.GetValueByTagForSwitchs((PreOperationalT2FormFields
                         .Wheel7).ToString(), switchs)),
                RoadEquipment =
                  TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .RoadEquipment).ToString(), radioGroups))
                             ,
                FirstAidKit = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .FirstAidKit).ToString(), radioGroups))
                             ,
                ReverseWhistle = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .ReverseWhistle).ToString(), radioGroups))
                             ,
                Panoramic = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .Panoramic).ToString(), radioGroups))
                             ,
                WiperBlades = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .WiperBlades).ToString(), radioGroups))
                             ,
                CockpitInstruments = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .CockpitInstruments).ToString(), radioGroups))
                             ,
                RearViewMirrors = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .RearViewMirrors).ToString(), radioGroups))
                             ,
                Whistle = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .Whistle).ToString(), radioGroups))
                             ,
                SeatBelt = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .SeatBelt).ToString(), radioGroups))
                             ,
                ReverseLight = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .ReverseLight).ToString(), radioGroups))
                             ,
                LeftAndRightBrakeLight = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.LeftAndRightBrakeLight).ToString(), radioGroups))
                             ,

                HighMediumAndLowLights = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.HighMediumAndLowLights).ToString(), radioGroups))
                             ,
                FrontDirectionalLeftAndRight = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .FrontDirectionalLeftAndRight).ToString(), radioGroups))
                             ,
                MechanicalTechnicalReview = TableLayoutHelper.RadioButtonIsChecked(
                     TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                         .MechanicalTechnicalReview).ToString(), radioGroups))
                             ,
                Soat = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .Soat).ToString(), radioGroups))
                             ,
                TruckTrafficLicense = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .TruckTrafficLicense).ToString(), radioGroups))
                             ,
                DrivingLicense = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .DrivingLicense).ToString(), radioGroups))
                             ,
                AluminumBodyCurtains = TableLayoutHelper.RadioButtonIsChecked(
                     TableLayoutHelper.GetValueByTagForRadioButton(this,
                         (PreOperationalT2FormFields.AluminumBodyCurtains).ToString(),
                         radioGroups))
                             ,
                SliderTent = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .SliderTent).ToString(), radioGroups))
                             ,
                Palletized = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .Palletized).ToString(), radioGroups))
                             ,
                FoodTransportationNotice = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.FoodTransportationNotice).ToString(), radioGroups))
                             ,
                CartSupport = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .CartSupport).ToString(), radioGroups))
                             ,
                ExternalCabinCleaning = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                          .ExternalCabinCleaning).ToString(), radioGroups))
                             ,
                CabinFloorCleaning = TableLayoutHelper.RadioButtonIsChecked(
                      TableLayoutHelper.GetValueByTagForRadioButton(this,
                          (PreOperationalT2FormFields.CabinFloorCleaning).ToString(), radioGroups))
                             ,
                CabinDashboardCleaning = TableLayoutHelper.RadioButtonIsChecked(
                    TableLayoutHelper.GetValueByTagForRadioButton(this, (PreOperationalT2FormFields
                        .CabinDashboardCleaning).ToString(), radioGroups))
                             ,
                Comments = txtComment.Text,
                SummaryFilterField1 = vehicleInfo.AuxValue1
            };

            // SendFormData checks this serialized string for emptiness and passes it to
            // SaveFormData.
            jsonFormInfo = JsonHelper.Serialize(formData);

            return jsonFormInfo;
        }

        void SaveFormData(string jsonForm)
        {
            try
            {
                // The partition key groups records by form id, and within it each record is keyed
                // by the timestamp from GetJsonFormData. New records are stored as Pending.
                FormDataInfo formDataInfo = new FormDataInfo()
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = DateTimeDataForm.ToString(DATE_FORMAT),
                    JsonFormData = jsonForm,
                    StatusCode = FormData.StatusCode.Pending,
                    SaveDate = DateTimeDataForm
                };

                // If Create throws, the success alert is skipped and the matching catch shows an
                // error instead, leaving the activity open.
                FormDataRepository.Create(formDataInfo);

                // AlertAction is this alert's button handler, so confirming the success message
                // closes the activity.
                LayoutHelper.ShowAlert(this, AlertAction
                    , GetString(Resource.String.AlertMessageSuccesfullSend)
                    , GetString(Resource.String.dialog_text_ok));
            }
            catch (SysWebException)
            {
                // A WebException shows the internet-required message instead of its own text,
                // while any other exception shows its own message.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.text_error_message_connection_internet_required), "");
            }
            catch (SysException ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }
        }

        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            this.Finish();
        }
    }
}
