/*
 * Runs a preoperational checklist screen. On creation it binds the layout, fills the vehicle
 * autosuggest and the turn spinner from locally stored data sources, and hooks long-press help
 * onto each input row. Pressing send first validates every field and marks each bad one, and only
 * a fully valid form gets a confirmation dialog. A positive answer reaches OnClick, which turns
 * the session driver data, vehicle, turn, hourmeter, every radio-group answer and the comment into
 * JSON, then stores it through FormDataRepository as a pending record keyed by the save time.
 * DateTimeDataForm is set during serialization and reused when saving, so those two steps must
 * stay in that order.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Implements IDialogInterfaceOnClickListener so the activity can pass itself as the listener
    /// of its own confirmation dialog and receive the chosen button in OnClick.
    /// </summary>
    [Activity(Label = "PreoperationalCheckupT3Activity")]
    public class PreoperationalCheckupT3Activity : Activity, IDialogInterfaceOnClickListener
    {
        //constants
        private readonly int VEHICLES_DATASOURCE_ID = 1102;
        /// <summary>
        /// Data source identifier for the turn items. The vehicle identifier above is used both for
        /// the autosuggest list and for the exact-match lookups in GetValidationSettings and
        /// GetJsonFormData.
        /// </summary>
        private readonly int TURNS_DATASOURCE_ID = 1099;
        //constants

        #region "View members"

        private TableLayout tlContent;
        private AutoCompleteTextView ddlVehiclesT3;
        private EditText txtHourmeter;
        private Spinner ddlTurn;
        private Button btnSendFormT3;
        private EditText txtCommentT3;
        #endregion
        /// <summary>
        /// Set by GetJsonFormData just before serializing and read by SaveFormData for both RowKey
        /// and SaveDate, so the stored key matches the time inside the JSON.
        /// </summary>
        DateTime DateTimeDataForm { get; set; }

        /// <summary>
        /// Form identifier written into each saved record; its string form also becomes the
        /// record's partition key.
        /// </summary>
        int FormId => 21;
        private const int DEFAULT_VALUE = 0;
        /// <summary>
        /// Fourteen digits from year down to second, so RowKey strings sort in time order and tell
        /// saves apart only to the second.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Session values are read again from the "SessionData" preferences on every access, so the
        /// values current at send time are used.
        /// </summary>
        public string DriverId => SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData");
        public string DriverDocument => SharedPreferencesHelper.Get(SessionKeys.DriverDocument, "SessionData");
        public string DriverName => SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
        /// <summary>
        /// Read only when a repository below is first created; a later change of path does not
        /// reach a repository that already exists.
        /// </summary>
        string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        DataFormFieldListItemRepository _DataFormFieldListItemRepository;
        public DataFormFieldListItemRepository DataFormFieldListItemRepository
        {
            get
            {
                // Created lazily on first use, so the database path is read only when list data is
                // first needed in OnCreate.
                if (_DataFormFieldListItemRepository == null)
                {
                    _DataFormFieldListItemRepository = new DataFormFieldListItemRepository(DatabasePath);
                }
                return _DataFormFieldListItemRepository;
            }
        }
        [field: ThreadStatic()]
        FormDataRepository _FormDataRepository;
        public FormDataRepository FormDataRepository
        {
            get
            {
                // Created lazily on first access, which happens only when a confirmed form is
                // saved.
                if (_FormDataRepository == null)
                {
                    _FormDataRepository = new FormDataRepository(DatabasePath);
                }
                return _FormDataRepository;
            }
        }
        /// <summary>
        /// Filled by BindVehiclesT3List; only the Value of each item is shown in the autosuggest.
        /// </summary>
        List<DropDownListItem> VehiclesT3Datasource = new List<DropDownListItem>();
        /// <summary>
        /// Replaced by a sorted list in SetTurnsInDropDownList. Its order must match the spinner
        /// adapter because GetJsonFormData indexes it by the spinner's selected position.
        /// </summary>
        List<DropDownListItem> TurnsT3Datasource = new List<DropDownListItem>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before InitializeComponents, or every FindViewById lookup
            // would return null.
            SetContentView(Resource.Layout.layout_preoperational_check_t3);
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            ddlVehiclesT3 = FindViewById<AutoCompleteTextView>(Resource.Id.ddlVehiclesT3);
            ddlTurn = FindViewById<Spinner>(Resource.Id.ddlTurn);                
            txtHourmeter = FindViewById<EditText>(Resource.Id.txtHourmeter);           
            tlContent = FindViewById<TableLayout>(Resource.Id.tlContent);           
            btnSendFormT3 = FindViewById<Button>(Resource.Id.btnSendFormT3);
            txtCommentT3 = FindViewById<EditText>(Resource.Id.txtCommentT3);            
            // Data lists are loaded before the adapters are built from them; if these calls were
            // reordered, both controls would show no items.
            BindVehiclesT3List();
            BindTurnsT3List();
            SetVehiclePlateInDropDownList();
            SetTurnsInDropDownList();           
            SetLongClick_Event();
            btnSendFormT3.Click += BtnSendFormT3_Click;           
        }
        /// <summary>
        /// Attaches a long-press handler to the first child of every input row from
        /// TableLayoutHelper, and expects that child to be a LinearLayout.
        /// </summary>
        private void SetLongClick_Event()
        {
            List<TableRow> tableRows = new List<TableRow>();
            IEnumerable<TableRow> filterResult = TableLayoutHelper.GetTableInputRows(tlContent);
            tableRows.AddRange(filterResult);
            foreach (TableRow table in tableRows)
            {
                (table.GetChildAt(0) as LinearLayout).LongClick += LongClick;
            }
        }
        /// <summary>
        /// Shows the pressed row's tooltip text as help in an alert, so each row's TooltipText
        /// doubles as its help content.
        /// </summary>
        private void LongClick(object sender, View.LongClickEventArgs e)
        {
            LinearLayout view = (LinearLayout)sender;
            LayoutHelper.ShowAlert(this, view.TooltipText, "");
        }
        private void BindVehiclesT3List()
        {
            //Get DataSource Vehicles
            IEnumerable<DropDownListItem> vehiclesDataSource = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(VEHICLES_DATASOURCE_ID);
            // An empty result leaves the list empty, and the autosuggest then offers no
            // suggestions.
            if (vehiclesDataSource.Any())
            {
                VehiclesT3Datasource.AddRange(vehiclesDataSource);                
            }
        }
        private void BindTurnsT3List()
        {
            //Get DataSource Turns
            IEnumerable<DataFormFieldListItem> routesDataSource = DataFormFieldListItemRepository.GetFormFieldDataSource(TURNS_DATASOURCE_ID);
            if (routesDataSource.Any())
            {
                // Each turn's label joins its text and auxiliary value, e.g. ListItemText "Day"
                // with AuxValue1 "6-14" shows as "Day - 6-14"; the key stays the list item id.
                IEnumerable<DropDownListItem> busStructure = routesDataSource.Select(x => new DropDownListItem()
                {
                    Key = x.ListItemId,
                    Value = x.ListItemText+" - "+x.AuxValue1
                });
                TurnsT3Datasource.AddRange(busStructure);
            }
        }
        public void SetVehiclePlateInDropDownList()
        {
            //Get Vehicle List from Datasource
            List<string> autoSuggest = VehiclesT3Datasource.Select(x => x.Value).ToList();
            //Setting onto UI list    
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, autoSuggest.ToList());
            ddlVehiclesT3.Adapter = adapter;
        }
        public void SetTurnsInDropDownList()
        {
            // Adds a placeholder with key 0 that the user must move away from; IsValidFormFields
            // rejects the spinner's first position.
            TurnsT3Datasource.Add(new DropDownListItem()
            {
                Key = 0,
                Value = "Jornada."
            });
            // Sorting by key puts the placeholder at position 0 as long as every loaded key is
            // positive. The list is reassigned before the adapter is built so spinner positions
            // and list indexes line up.
            TurnsT3Datasource = TurnsT3Datasource.OrderBy(x => x.Key).ToList();
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, TurnsT3Datasource.Select(x => x.Value).ToList());
            ddlTurn.Adapter = adapter;
        }
        private void BtnSendFormT3_Click(object sender, EventArgs e)
        {
            string message = string.Empty;
            // Validation runs before any dialog; the confirmation, and with it the save, is
            // offered only when every rule passes.
            if (IsValidFormFields(out message))
            {
                if (string.IsNullOrEmpty(message))
                {
                    LayoutHelper.ShowConfirm(this, GetString(Resource.String.confirm_send_data), this, null, GetString(Resource.String.app_name), positiveButtonText: "Si", negativeButtonText: "No");
                }
                else
                {
                    LayoutHelper.ShowConfirm(this, message, this, null, GetString(Resource.String.app_name), positiveButtonText: "Si", negativeButtonText: "No");
                }
            }
            else
            {
                // On failure the individual fields already carry their own error marks, and this
                // alert only asks the user to review them.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.warning_review_data), "");
            }
        }
        bool IsValidFormFields(out string message)
        {
            bool isValidForm = true;
            message = string.Empty;
            List<FieldValidationSetting> fieldValidations = GetValidationSettings();
            // Every rule is evaluated with no early exit, so all invalid fields get their error
            // shown in a single pass.
            foreach (var fieldValidation in fieldValidations)
            {
                if (ValidateField(fieldValidation))
                {
                    isValidForm = false;
                }
            }
            // With an ArrayAdapter the selected item id is the position, so 0 means the
            // placeholder "Jornada." is still selected; the error text and red underline go on the
            // spinner's shown view.
            if (ddlTurn.SelectedItemId.Equals(0))
            {
                (ddlTurn.SelectedView as TextView).Error = "Debe seleccionar una jornada.";
                ddlTurn.SetBackgroundResource(Resource.Drawable.error_udnerline_shape);
                isValidForm = false;
            }
            return isValidForm;
        }
        List<FieldValidationSetting> GetValidationSettings()
        {
            List<FieldValidationSetting> validationSettings = new List<FieldValidationSetting>()
            {
                new FieldValidationSetting
                {
                    // The hourmeter is always required. FieldValue holds the text as it was when
                    // the rule was built, not when it is checked.
                    FieldControl = txtHourmeter,
                    FieldValue = txtHourmeter.Text,
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de horómetro es requerido"
                },
            };
            // A typed plate must equal some vehicle item's ListItemText exactly (case-sensitive),
            // because the autosuggest still lets the user type free text.
            if (!string.IsNullOrEmpty(ddlVehiclesT3.Text))
            {
                //Validar que sea un valor del autosuggest
                DataFormFieldListItem vehicleInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(VEHICLES_DATASOURCE_ID).Where(x => x.ListItemText.Equals(ddlVehiclesT3.Text)).FirstOrDefault();
                // Once added, this setting always leads ValidateField to flag the plate, because
                // any exception thrown by a condition counts as an error there.
                if (vehicleInfo == null)
                {
                    FieldValidationSetting fieldValidationSetting = new FieldValidationSetting()
                    {
                        FieldControl = ddlVehiclesT3,
                        FieldValue = ddlVehiclesT3.Text.ToUpper(),
                        InvalidValueCondition = t => string.IsNullOrEmpty(vehicleInfo.ListItemText),
                        ValidationError = "La placa digitada no existe."
                    };
                    validationSettings.Add(fieldValidationSetting);
                }
            }
            else
            {
                // An empty plate gets the required-value rule instead, whose condition is true for
                // the empty text it receives.
                FieldValidationSetting fieldValidationSetting = new FieldValidationSetting()
                {
                    FieldControl = ddlVehiclesT3,
                    FieldValue = ddlVehiclesT3.Text.ToUpper(),
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de la placa es requerido."
                };
                validationSettings.Add(fieldValidationSetting);
            }
            // Added only for non-blank text that is not a number or is below 1. Any value that
            // gets here ends flagged: "0" gives 0 < 1, and "0.5" or "abc" make Convert.ToInt32
            // throw, which ValidateField counts as an error.
            if (!string.IsNullOrWhiteSpace(txtHourmeter.Text) && (!double.TryParse(txtHourmeter.Text, out double hourmeterValue) || hourmeterValue < 1))
            {
                FieldValidationSetting fieldValidationSetting1 = new FieldValidationSetting()
                {
                    FieldControl = txtHourmeter,
                    FieldValue = txtHourmeter.Text,
                    InvalidValueCondition = t => Convert.ToInt32(t) < 1,
                    ValidationError = "Valor debe ser mayor a 0."
                };
                validationSettings.Add(fieldValidationSetting1);
            }
            return validationSettings;
        }
        /// <summary>
        /// Returns true when the field is invalid, which is the reverse of IsValidFormFields'
        /// result; the error mark is applied in finally so it covers both the condition result and
        /// the catch path.
        /// </summary>
        bool ValidateField(FieldValidationSetting validationInfo)
        {
            bool hasError = false;
            try
            {
                // A null setting or a missing condition counts as valid, and the finally block
                // then does nothing because hasError stays false.
                if (validationInfo != null)
                {
                    string fieldValue = validationInfo.FieldValue;
                    if (validationInfo.InvalidValueCondition != null)
                    {
                        hasError = validationInfo.InvalidValueCondition(fieldValue);
                    }
                }
            }
            catch
            {
                // Any exception from the condition or its input is treated as a validation failure
                // rather than left to crash the screen.
                hasError = true;
            }
            finally
            {
                if (hasError)
                {
                    var viewField = validationInfo.FieldControl;
                    // A control that still shows an error from an earlier send keeps that message
                    // and gets no second handler; only controls that are TextViews can show the
                    // error.
                    if (viewField is TextView && string.IsNullOrEmpty((viewField as TextView).Error))
                    {
                        (viewField as TextView).Error = validationInfo.ValidationError;
                        (viewField as TextView).TextChanged += TextView_TextChanged;
                    }
                }
            }
            return hasError;
        }

        /// <summary>
        /// Clears the error mark as soon as the user edits the field, so the mark stays only until
        /// the next edit.
        /// </summary>
        private void TextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            (sender as TextView).Error = null;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // -1 is Android's positive-button value (DialogInterface.ButtonPositive); the negative
            // button just closes the dialog and nothing is saved.
            if (which.Equals(-1))
            {
                SendFormData();
            }
        }
        void SendFormData()
        {
            string json = GetJsonFormData();
            // A record is written only when serialization produced some text.
            if (!string.IsNullOrEmpty(json))
            {
                SaveFormData(json);
            }
        }
        string GetJsonFormData()
        {
            string JsonFormData = string.Empty;
            // Radio groups are collected once and then searched by tag for each checklist property
            // below.
            List<RadioGroup> radioGroups = TableLayoutHelper.GetRadioGroups(tlContent);

            DateTimeDataForm = DateTimeUtil.GetLocalDateTime();
            
            DataFormFieldListItem vehicleInfo = null;
            // Repeats the exact-text lookup from validation to get the vehicle's id, plate and
            // auxiliary value for the payload.
            if (!string.IsNullOrEmpty(ddlVehiclesT3.Text))
            {
                vehicleInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(VEHICLES_DATASOURCE_ID).Where(x => x.ListItemText.Equals(ddlVehiclesT3.Text)).FirstOrDefault();
            }
            // Validation has already required an exact plate match, so vehicleInfo is expected to
            // be set. TurnId comes from TurnsT3Datasource at the spinner position and Turn is the
            // shown label. Each checklist flag is whether the radio button picked by that tag is
            // checked, and SummaryFilterField1 carries the vehicle's AuxValue1.
            JsonFormData= JsonHelper.Serialize(new PreOperationalFormT3
            {
                SaveDate = DateTimeDataForm,
                DriverId = Convert.ToInt32(DriverId),
                DriverIdentification = DriverDocument,
                DriverFullName = DriverName,
                TurnId = Convert.ToInt32(TurnsT3Datasource[ddlTurn.SelectedItemPosition].Key),
                Turn = ddlTurn.SelectedItem.ToString(),
                VehicleId = vehicleInfo.ListItemId,
                VehiclePlate = vehicleInfo.ListItemText,
                Hourmeter = txtHourmeter.Text,
                                                                
                StructuralDamage = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "StructuralDamage", radioGroups)),
                NailCurvature = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "NailCurvature", radioGroups)),
                ChainTension = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "ChainTension", radioGroups)),
                ForkMismatch = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "ForkMismatch", radioGroups)),
                MotorOil = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "MotorOil", radioGroups)),
                HydraulicOil = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "HydraulicOil", radioGroups)),
                TransmissionOil = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "TransmissionOil", radioGroups)),
                DifferentialOil = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "DifferentialOil", radioGroups)),
                Coolant = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Coolant", radioGroups)),
                BrakeFluid = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "BrakeFluid", radioGroups)),
                GoodOperation = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "GoodOperation", radioGroups)),
                KnobControl = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "KnobControl", radioGroups)),
                AbnormalNoises = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "AbnormalNoises", radioGroups)),
                StabilizingCap = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "StabilizingCap", radioGroups)),
                ExternalDirt = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "ExternalDirt", radioGroups)),
                InternalDirt = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "InternalDirt", radioGroups)),
                BumpsOnTheTeam = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "BumpsOnTheTeam", radioGroups)),
                CounterweightAlignment = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "CounterweightAlignment", radioGroups)),
                ChairOperation = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "ChairOperation", radioGroups)),
                LooseParts = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "LooseParts", radioGroups)),
                DamageToStanchions = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "DamageToStanchions", radioGroups)),
                RoofOrGrillDamage = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "RoofOrGrillDamage", radioGroups)),
                OilLevelEngine = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "OilLevelEngine", radioGroups)),
                MotorBelt = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "MotorBelt", radioGroups)),
                StrangeNoisesEngine = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "StrangeNoisesEngine", radioGroups)),
                GasEmission = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "GasEmission", radioGroups)),
                RubberDamage = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "RubberDamage", radioGroups)),
                RingDamage = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "RingDamage", radioGroups)),
                WheelDamage = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "WheelDamage", radioGroups)),
                FloatingOrLooseNuts = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "FloatingOrLooseNuts", radioGroups)),
                HydraulicOilLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "HydraulicOilLevel", radioGroups)),
                HydraulicOilContamination = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "HydraulicOilContamination", radioGroups)),
                DamagedLamps = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "DamagedLamps", radioGroups)),
                BurntLightBulb = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "BurntLightBulb", radioGroups)),
                Reverse = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Reverse", radioGroups)),
                CoolantLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "CoolantLevel", radioGroups)),
                PanelCleaning = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "PanelCleaning", radioGroups)),
                RadiatorDeterioration = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "RadiatorDeterioration", radioGroups)),
                TransmissionOilLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "TransmissionOilLevel", radioGroups)),
                TransmissionOilContamination = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "TransmissionOilContamination", radioGroups)),
                CorrectGear = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "CorrectGear", radioGroups)),
                BrakeFluidLevel = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "BrakeFluidLevel", radioGroups)),
                BrakingEffect = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "BrakingEffect", radioGroups)),
                LongPedalActuation = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "LongPedalActuation", radioGroups)),
                StrangeNoisesBreaks = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "StrangeNoisesBreaks", radioGroups)),
                Vibration = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Vibration", radioGroups)),
                SmoothOperation = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "SmoothOperation", radioGroups)),
                Toning = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Toning", radioGroups)),
                Sound = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Sound", radioGroups)),
                Button = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Button", radioGroups)),
                Damage = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Damage", radioGroups)),
                Dirt = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Dirt", radioGroups)),
                Angle = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Angle", radioGroups)),
                LongGrip = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "LongGrip", radioGroups)),
                HardLever = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "HardLever", radioGroups)),
                Effectiveness = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "Effectiveness", radioGroups)),
                GoodBatteryCharge = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "GoodBatteryCharge", radioGroups)),
                ParkingBrakeIndicator = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "ParkingBrakeIndicator", radioGroups)),
                EngineTemperature = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "EngineTemperature", radioGroups)),
                SeatBeltIndicator = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "SeatBeltIndicator", radioGroups)),
                LightBoardBackground = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "LightBoardBackground", radioGroups)),
                Comments = txtCommentT3.Text,
                SummaryFilterField1=vehicleInfo.AuxValue1
            });
            // Returns the serialized PreOperationalFormT3; SaveFormData reads DateTimeDataForm,
            // which this method has just set.
            return JsonFormData;
        }
        void SaveFormData(string jsonForm)
        {
            try
            {
                // The record is stored locally with Pending status; RowKey is the save time
                // formatted with DATE_FORMAT, under partition key "21".
                FormDataInfo formData = new FormDataInfo()
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = DateTimeDataForm.ToString(DATE_FORMAT),//Identifier must be unique by Form
                    JsonFormData = jsonForm,
                    StatusCode = FormData.StatusCode.Pending,
                    SaveDate = DateTimeDataForm,
                };
                // Success feedback comes only after Create returns; any exception skips it and
                // goes to the handlers below.
                FormDataRepository.Create(formData);
                // AlertAction runs when this alert is dismissed through its button and closes the
                // screen.
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.ok_save_data), GetString(Resource.String.app_name));
            }
            catch (System.Net.WebException)
            {
                // A network failure gets the localized connectivity message; the screen stays open
                // so the user can confirm again.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.error_save_internet), "");
            }
            catch (Exception ex)
            {
                // Any other failure shows the exception's own message and also leaves the form
                // open with its data intact.
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }
        }
        /// <summary>
        /// Ends the activity once the user acknowledges a successful save, returning to the
        /// previous screen.
        /// </summary>
        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            Finish();
        }
    }
}
