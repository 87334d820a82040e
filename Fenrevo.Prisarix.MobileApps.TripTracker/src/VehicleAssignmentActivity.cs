/*
 * Runs a vehicle assignment checklist screen: it loads vehicle, assignment reason and driver lists
 * from a local database into input controls, validates the answers when the send button is tapped,
 * asks for confirmation and then stores the answers as a JSON form record. OnCreate calls
 * InitializeComponents, which fills the three data source lists and then builds adapters from
 * them. A tap runs IsValidFormFields, which gets rules from GetValidationSettings and checks each
 * one with ValidateField. The confirmation dialog calls back into OnClick on this same activity,
 * which runs SendFormData, then GetJsonFormData, then SaveFormData. GetJsonFormData sets
 * DateTimeDataForm and SaveFormData reads it, so the two must run in that order within one send.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(Label = "VehicleAssignmentActivity")]
    public class VehicleAssignmentActivity : Activity, Android.Content.IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Data source ids passed to the repository to choose which list to load; the vehicle and
        /// driver ids are also used again to look up typed text during validation and
        /// serialization.
        /// </summary>
        private readonly int VEHICLES_DATASOURCE_ID = 696;
        private readonly int ASSIGNMENT_REASON_DATASOURCE_ID = 703;
        private readonly int DRIVER_DATASOURCE_ID = 699;

        /// <summary>
        /// Each list is filled once by its Bind method; the adapters take a copied list of values,
        /// so later changes to these lists are not shown on screen.
        /// </summary>
        private List<DropDownListItem> VehiclesDatasource = new List<DropDownListItem>();
        /// <summary>
        /// Reassigned in sorted order by SetAssignmentReasonInDropDownList, and that order must
        /// keep matching the spinner positions read in GetJsonFormData.
        /// </summary>
        private List<DropDownListItem> AssignmentReasonDatasource = new List<DropDownListItem>();
        private List<DropDownListItem> DriverDatasource = new List<DropDownListItem>();

        private AutoCompleteTextView ddlVehiclesT1;
        private Spinner ddlAssignmentReason;
        private AutoCompleteTextView ddlDriversT1;
        private Button btnSendForm;
        private EditText txtComment;
        private EditText txtTieDownStrapsTwo;
        private EditText txtTieDownStrapsFour;
        private TableLayout tlContent;

        /// <summary>
        /// Key given to the placeholder reason, and also treated like -1 as "nothing checked" when
        /// a radio group is checked in GetValidationSettings.
        /// </summary>
        private const int DEFAULT_VALUE = 0;
        /// <summary>
        /// Row key format of 14 digits at one-second resolution: year, month, day, hour, minute,
        /// second.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Stored both as the numeric FormId and as the partition key string "19".
        /// </summary>
        private int FORM_ID => 19;

        /// <summary>
        /// Read from the shared preferences on every access and written into the serialized form.
        /// </summary>
        public string UserName => SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");

        /// <summary>
        /// Read only when a repository is first created, so later changes to this preference do not
        /// reach a repository already built.
        /// </summary>
        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        private DataFormFieldListItemRepository _DataFormFieldListItemRepository;
        public DataFormFieldListItemRepository DataFormFieldListItemRepository
        {
            get
            {
                // Created on first access and reused for the rest of the activity's life.
                _DataFormFieldListItemRepository ??= new DataFormFieldListItemRepository(DatabasePath);
                return _DataFormFieldListItemRepository;
            }
        }

        [ThreadStatic]
        private FormDataRepository _FormDataRepository;

        /// <summary>
        /// Written by GetJsonFormData and read by SaveFormData, so both the SaveDate in the JSON
        /// and the row key come from one moment.
        /// </summary>
        private DateTime DateTimeDataForm { get; set; }

        public FormDataRepository FormDataRepository
        {
            get
            {
                // Created on first access with the current database path, then reused.
                _FormDataRepository ??= new FormDataRepository(DatabasePath);
                return _FormDataRepository;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before InitializeComponents, because FindViewById searches
            // this content view.
            SetContentView(Resource.Layout.VehicleAssignment_Layout);

            InitializeComponents();
        }

        private void InitializeComponents()
        {
            ddlVehiclesT1 = FindViewById<AutoCompleteTextView>(Resource.Id.ddlVehiclesT1);
            ddlAssignmentReason = FindViewById<Spinner>(Resource.Id.ddlAssignmentReason);
            ddlDriversT1 = FindViewById<AutoCompleteTextView>(Resource.Id.ddlDriversT1);
            btnSendForm = FindViewById<Button>(Resource.Id.btnSendForm);
            txtComment = FindViewById<EditText>(Resource.Id.txtComment);
            txtTieDownStrapsTwo = FindViewById<EditText>(Resource.Id.txtTieDownStrapsTwo);
            txtTieDownStrapsFour = FindViewById<EditText>(Resource.Id.txtTieDownStrapsFour);
            tlContent = FindViewById<TableLayout>(Resource.Id.tlContent);

            // The Bind calls must come before the Set calls, because each adapter is built from
            // what its list holds at that moment.
            BindVehiclesList();
            BindAssignmentReasonList();
            BindDriverList();

            // SetAssignmentReasonInDropDownList adds a placeholder each time it runs, so it runs
            // only once here.
            SetVehiclePlateInDropDownList();
            SetAssignmentReasonInDropDownList();
            SetDriverInDropDownList();

            // Subscribed once per OnCreate, so each tap runs one validation pass.
            btnSendForm.Click += BtnSendForm_Click;
        }

        private void BindVehiclesList()
        {
            // Returns the plates for the vehicles data source; only the Value text of each item
            // reaches the screen.
            IEnumerable<DropDownListItem> vehiclesList = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(VEHICLES_DATASOURCE_ID);
            // When the result is empty, the list stays empty and the control offers no
            // suggestions.
            if (vehiclesList.Any())
            {
                VehiclesDatasource.AddRange(vehiclesList);
            }
        }

        private void BindAssignmentReasonList()
        {
            // When this is empty, the spinner later shows only the placeholder.
            IEnumerable<DropDownListItem> assignmentReasonsList = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(ASSIGNMENT_REASON_DATASOURCE_ID);
            if (assignmentReasonsList.Any())
            {
                AssignmentReasonDatasource.AddRange(assignmentReasonsList);
            }
        }

        private void BindDriverList()
        {
            // Drivers are offered by their Value text; the id and identification are looked up
            // again by text at send time.
            IEnumerable<DropDownListItem> driversList = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(DRIVER_DATASOURCE_ID);
            if (driversList.Any())
            {
                DriverDatasource.AddRange(driversList);
            }
        }

        public void SetVehiclePlateInDropDownList()
        {
            // The AutoCompleteTextView suggests these plates as the user types, but any text can
            // still be entered, so GetValidationSettings checks that the typed plate exists.
            var sourceList = VehiclesDatasource.Select(x => x.Value).ToList();
            var categoryAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleDropDownItem1Line, sourceList.ToList());
            ddlVehiclesT1.Adapter = categoryAdapter;
        }

        public void SetAssignmentReasonInDropDownList()
        {
            // Ordering by Key puts the placeholder first when every loaded key is above 0: keys 7
            // and 3 plus the placeholder's 0 become 0, 3, 7, so the spinner shows "Seleccione."
            // then the reasons with keys 3 and 7.
            AssignmentReasonDatasource.Add(new DropDownListItem() { Key = DEFAULT_VALUE, Value = "Seleccione." });
            AssignmentReasonDatasource = AssignmentReasonDatasource.OrderBy(x => x.Key).ToList();
            // The spinner shows the Values in list order, so spinner position i maps to
            // AssignmentReasonDatasource[i].
            var categoryAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleDropDownItem1Line, AssignmentReasonDatasource.Select(x => x.Value).ToList());
            ddlAssignmentReason.Adapter = categoryAdapter;
        }

        public void SetDriverInDropDownList()
        {
            // Same pattern as the vehicles list: the typed driver text is checked for existence
            // later.
            var sourceList = DriverDatasource.Select(x => x.Value).ToList();
            var categoryAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleDropDownItem1Line, sourceList.ToList());
            ddlDriversT1.Adapter = categoryAdapter;
        }

        private void BtnSendForm_Click(object sender, EventArgs e)
        {
            // IsValidFormFields only ever sets message to empty, so the branch that shows the
            // standard question resource is the one taken.
            string message = string.Empty;
            if (IsValidFormFields(out message))
            {
                if (string.IsNullOrEmpty(message))
                {
                    // This activity is passed as the click listener, so the dialog's buttons reach
                    // OnClick, and "Si" is the positive button.
                    LayoutHelper.ShowConfirm(this, GetString(Resource.String.gi_DialogQuestionJustInCaseYouHaventSent), this, null, GetString(Resource.String.Message), "Si", "No");
                }
                else
                {
                    LayoutHelper.ShowConfirm(this, message, this, null, GetString(Resource.String.Message), "Si", "No");
                }
            }
            else
            {
                // Only a general alert appears here; the error text and red tints on each field
                // were already applied during validation.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.gi_DialogAlertFieldWithErrorMessages), "");
            }
        }

        /// <summary>
        /// Returns true only when no setting's condition fired and the reason check did not fire;
        /// isFormInvalid starts true and any failure clears it, so true means the form passed.
        /// </summary>
        private bool IsValidFormFields(out string message)
        {
            bool isFormInvalid = true;
            message = string.Empty;

            List<FieldValidationSetting> validationSettings = GetValidationSettings();

            // All settings are checked with no early exit, so one tap marks every failing field at
            // once.
            foreach (FieldValidationSetting validationSetting in validationSettings)
            {
                // ValidateField returns true when a setting's invalid-value condition holds or
                // throws.
                if (ValidateField(validationSetting))
                {
                    isFormInvalid = false;
                }
            }

            // The reason is checked outside the setting list because a Spinner is not a TextView,
            // so ValidateField could not place error text on it.
            if (ddlAssignmentReason.SelectedItemId.Equals(DEFAULT_VALUE))
            {
                ((TextView)ddlAssignmentReason.SelectedView).Error = "Debe seleccionar un motivo de asignación.";
                ddlAssignmentReason.SetBackgroundResource(Resource.Drawable.spinner_bg_error);
                isFormInvalid = false;
            }

            return isFormInvalid;
        }

        /// <summary>
        /// Builds the rule list: three required text fields, then at most one range rule per strap
        /// field, one rule per unanswered radio group, and the plate and driver rules. FieldValue
        /// is captured as the text at build time, and the conditions receive that captured value
        /// inside ValidateField.
        /// </summary>
        private List<FieldValidationSetting> GetValidationSettings()
        {
            List<FieldValidationSetting> validationSettings = new()
            {
                new FieldValidationSetting
                {
                    FieldControl = txtTieDownStrapsTwo,
                    FieldValue = txtTieDownStrapsTwo.Text,
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de correa de amarre de 2 es requerido."
                },
                new FieldValidationSetting
                {
                    FieldControl = txtTieDownStrapsFour,
                    FieldValue = txtTieDownStrapsFour.Text,
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de correa de amarre de 4 es requerido."
                },
                new FieldValidationSetting
                {
                    FieldControl = txtComment,
                    FieldValue = txtComment.Text,
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de Estado mecánico del vehículo es obligatorio."
                }
            };

            // Straps must be between 1 and 10: "0" adds the minimum check and "11" adds the
            // maximum check. Text that is not a number is read as 0, so the minimum check is added
            // and its condition throws inside ValidateField's try, which counts as a failure.
            if (!string.IsNullOrEmpty(txtTieDownStrapsTwo.Text))
            {
                int.TryParse(txtTieDownStrapsTwo.Text, out int numTieDownStrapsTwo);
                // The else-if adds at most one range rule per strap field: "0" gets only the
                // minimum rule and "15" gets only the maximum rule.
                if (numTieDownStrapsTwo < 1)
                {
                    FieldValidationSetting validation = new()
                    {
                        FieldControl = txtTieDownStrapsTwo,
                        FieldValue = txtTieDownStrapsTwo.Text,
                        InvalidValueCondition = t => Convert.ToInt32(t) < 1,
                        ValidationError = "Valor mínimo es de 1."
                    };
                    validationSettings.Add(validation);
                }
                else if (numTieDownStrapsTwo > 10)
                {
                    FieldValidationSetting validation = new()
                    {
                        FieldControl = txtTieDownStrapsTwo,
                        FieldValue = txtTieDownStrapsTwo.Text.ToUpper(),
                        InvalidValueCondition = t => Convert.ToInt32(t) > 10,
                        ValidationError = "Valor máximo es de 10."
                    };
                    validationSettings.Add(validation);
                }
            }

            if (!string.IsNullOrEmpty(txtTieDownStrapsFour.Text))
            {
                // Same parsing and range rules as the two-strap field, applied to the four-strap
                // field.
                int.TryParse(txtTieDownStrapsFour.Text, out int numTieDownStrapsFour);
                if (numTieDownStrapsFour < 1)
                {
                    FieldValidationSetting validation = new()
                    {
                        FieldControl = txtTieDownStrapsFour,
                        FieldValue = txtTieDownStrapsFour.Text,
                        InvalidValueCondition = t => Convert.ToInt32(t) < 1,
                        ValidationError = "Valor mínimo es de 1."
                    };
                    validationSettings.Add(validation);
                }
                else if (numTieDownStrapsFour > 10)
                {
                    FieldValidationSetting validation = new()
                    {
                        FieldControl = txtTieDownStrapsFour,
                        FieldValue = txtTieDownStrapsFour.Text,
                        InvalidValueCondition = t => Convert.ToInt32(t) > 10,
                        ValidationError = "Valor máximo es de 10."
                    };
                    validationSettings.Add(validation);
                }
            }

            // Each public property name of VehicleAssignment is used as a tag to find a radio
            // group; only properties whose lookup returns a group are checked.
            foreach (PropertyInfo property in typeof(VehicleAssignment).GetProperties())
            {
                // Wheel11 is not required here, yet GetJsonFormData still serializes it.
                if (property.Name.Equals("Wheel11")) 
                {
                    continue; 
                }

                // Gathers the radio groups under tlContent, which are then searched by tag for the
                // current property.
                List<RadioGroup> radiogroups = TableLayoutHelper.GetRadioGroups(tlContent);
                RadioGroup questionOption = TableLayoutHelper.GetValueByTagForRadioButton(this, property.Name, radiogroups);

                if (questionOption is not null)
                {
                    var optionSelected = questionOption.CheckedRadioButtonId;
                    var optionsQuantity = questionOption.ChildCount;

                    // -1 is the RadioGroup value for no checked button, and 0 is also counted as
                    // unanswered.
                    if (optionSelected == DEFAULT_VALUE || optionSelected == -1)
                    {
                        // The options are tinted red because a RadioGroup is not a TextView, so
                        // ValidateField cannot show error text for it.
                        for (int i = 0; i < optionsQuantity; i++)
                        {
                            ((RadioButton)questionOption.GetChildAt(i)).ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Red);
                        }

                        // FieldValue stays null, so the condition is true and this rule counts as
                        // a failure with no error text; the red tint is the only visible mark.
                        FieldValidationSetting validation = new()
                        {
                            FieldControl = questionOption,
                            InvalidValueCondition = t => string.IsNullOrEmpty(t),
                            ValidationError = "Debe seleccionar una opción."
                        };
                        validationSettings.Add(validation);
                    }
                    else 
                    {
                        // The blue tint restores the normal look of a group that was tinted red on
                        // an earlier tap and has since been answered.
                        for (int i = 0; i < optionsQuantity; i++)
                        {
                            ((RadioButton)questionOption.GetChildAt(i)).ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.DodgerBlue);
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(ddlVehiclesT1.Text))
            {
                // Matches the typed text exactly and case-sensitively against ListItemText in the
                // full vehicles source, read again from the repository on each validation.
                DataFormFieldListItem vehicleInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(VEHICLES_DATASOURCE_ID).Where(x => x.ListItemText.Equals(ddlVehiclesT1.Text)).FirstOrDefault();
                if (vehicleInfo is null)
                {
                    // vehicleInfo is null here, so reading ListItemText inside the condition
                    // throws in ValidateField; the catch counts that as a failure and the plate
                    // message is shown.
                    FieldValidationSetting validation = new()
                    {
                        FieldControl = ddlVehiclesT1,
                        FieldValue = ddlVehiclesT1.Text.ToUpper(),
                        InvalidValueCondition = t => string.IsNullOrEmpty(vehicleInfo.ListItemText),
                        ValidationError = "La placa digitada no existe."
                    };
                    validationSettings.Add(validation);
                }
            }
            else
            {
                // With empty text the condition is true, so the required-plate message is shown.
                FieldValidationSetting validation = new()
                {
                    FieldControl = ddlVehiclesT1,
                    FieldValue = ddlVehiclesT1.Text.ToUpper(),
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de la placa es requerido."
                };
                validationSettings.Add(validation);
            }

            if (!string.IsNullOrEmpty(ddlDriversT1.Text))
            {
                // Same exact-text lookup as for vehicles, against the drivers source.
                DataFormFieldListItem driverInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(DRIVER_DATASOURCE_ID).Where(x => x.ListItemText.Equals(ddlDriversT1.Text)).FirstOrDefault();
                if (driverInfo is null)
                {
                    // As with the plate, the null driverInfo makes the condition throw, which
                    // ValidateField counts as a failure with the driver message.
                    FieldValidationSetting validation = new()
                    {
                        FieldControl = ddlDriversT1,
                        FieldValue = ddlDriversT1.Text.ToUpper(),
                        InvalidValueCondition = t => string.IsNullOrEmpty(driverInfo.ListItemText),
                        ValidationError = "El conductor digitado no existe."
                    };
                    validationSettings.Add(validation);
                }
            }
            else
            {
                FieldValidationSetting validation = new()
                {
                    FieldControl = ddlDriversT1,
                    FieldValue = ddlDriversT1.Text.ToUpper(),
                    InvalidValueCondition = t => string.IsNullOrEmpty(t),
                    ValidationError = "Valor de conductor es requerido."
                };
                validationSettings.Add(validation);
            }

            // List order matters: ValidateField writes an error only on a control that has none,
            // so for a control with several rules the first failing rule's message wins, and an
            // error from an earlier tap stays until the text changes.
            return validationSettings;
        }

        /// <summary>
        /// Returns true when the setting reports an invalid value or its condition throws; a null
        /// setting or a null condition gives false, and finally then touches nothing.
        /// </summary>
        private bool ValidateField(FieldValidationSetting validationInfo)
        {
            bool isValid = false;
            try
            {
                if (validationInfo is not null)
                {
                    var fieldValue = validationInfo.FieldValue;

                    if (validationInfo.InvalidValueCondition is not null)
                    {
                        // The condition receives the FieldValue captured in GetValidationSettings,
                        // not the control's current text.
                        isValid = validationInfo.InvalidValueCondition(fieldValue);
                    }
                }
            }
            catch
            {
                // A throwing condition counts as an invalid value: unparsable strap text or an
                // unknown plate or driver lands here.
                isValid = true;
            }
            finally 
            {
                // finally also runs after the catch, so a thrown condition still gets its error
                // text applied.
                if (isValid)
                {
                    var controlInfo = validationInfo.FieldControl;
                    // EditText and AutoCompleteTextView are TextViews and receive the message;
                    // RadioGroup controls are skipped, and an existing error is not overwritten.
                    if (controlInfo is TextView && string.IsNullOrEmpty((controlInfo as TextView).Error))
                    {
                        (controlInfo as TextView).Error = validationInfo.ValidationError;
                        (controlInfo as TextView).TextChanged += TextView_TextChanged;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Any text change clears the error, so the message disappears as soon as the user edits
        /// the field.
        /// </summary>
        private void TextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            (sender as TextView).Error = null;
        }

        public void OnClick(Android.Content.IDialogInterface dialog, int which)
        {
            // -1 is the dialog's positive button ("Si"); any other button closes the dialog
            // without sending.
            if (which.Equals(-1))
            {
                SendFormData();
            }
        }

        private void SendFormData()
        {
            string jsonForm = GetJsonFormData();
            // An empty JSON string skips saving, so no record and no success alert are produced.
            if (!string.IsNullOrEmpty(jsonForm))
            {
                SaveFormData(jsonForm);
            }
        }

        /// <summary>
        /// Requires that validation has passed: an empty or unknown plate or driver leaves
        /// vehicleInfo or driverInfo null, and the property reads below would throw.
        /// </summary>
        private string GetJsonFormData()
        {
            List<RadioGroup> radiogroups = TableLayoutHelper.GetRadioGroups(tlContent);

            DataFormFieldListItem vehicleInfo = null;
            if (!string.IsNullOrEmpty(ddlVehiclesT1.Text))
            {
                vehicleInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(VEHICLES_DATASOURCE_ID).Where(x => x.ListItemText.Equals(ddlVehiclesT1.Text)).FirstOrDefault();
            }

            DataFormFieldListItem driverInfo = null;
            if (!string.IsNullOrEmpty(ddlDriversT1.Text))
            {
                driverInfo = DataFormFieldListItemRepository.GetFormFieldDataSource(DRIVER_DATASOURCE_ID).Where(x => x.ListItemText.Equals(ddlDriversT1.Text)).FirstOrDefault();
            }

            // Captured once so that SaveDate in the JSON and the row key in SaveFormData share the
            // same moment.
            DateTimeDataForm = DateTimeUtil.GetLocalDateTime();
            // The reason id indexes the sorted AssignmentReasonDatasource by spinner position:
            // with keys 0, 3, 7 and position 2 chosen, the id is 7. The description is the
            // displayed Value text. Wheel fields, four document items and the other checklist
            // items use three different helpers.
            string formData = JsonHelper.Serialize(new VehicleAssignment
            {
                SaveDate = DateTimeDataForm,
                VehicleId = vehicleInfo.ListItemId,
                VehiclePlate = vehicleInfo.ListItemText,
                DriverId = driverInfo.ListItemId,
                DriverIdentification = driverInfo.AuxValue1,
                DriverFullName = driverInfo.ListItemText,
                AssignmentReasonId = Convert.ToInt32(AssignmentReasonDatasource[ddlAssignmentReason.SelectedItemPosition].Key),
                AssignmentReasonDescription = ddlAssignmentReason.SelectedItem.ToString(),
                StopLamp = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "StopLamp", radiogroups)),
                SparePartsHolder = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "SparePartsHolder", radiogroups)),
                RightFender = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightFender", radiogroups)),
                MirrorsWithRightArms = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "MirrorsWithRightArms", radiogroups)),
                SealedUnitsAndRightHoops = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "SealedUnitsAndRightHoops", radiogroups)),
                RightMiddleLightLamp = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightMiddleLightLamp", radiogroups)),
                LeftFender = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftFender", radiogroups)),
                MirrorsWithLeftArms = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "MirrorsWithLeftArms", radiogroups)),
                SealedUnitsAndLeftHoops = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "SealedUnitsAndLeftHoops", radiogroups)),
                LeftMiddleLightLamp = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftMiddleLightLamp", radiogroups)),
                Blind = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Blind", radiogroups)),
                GlassAndWindshieldWithGasket = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "GlassAndWindshieldWithGasket", radiogroups)),
                Dashboard = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Dashboard", radiogroups)),
                FloorRubbersMats = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "FloorRubbersMats", radiogroups)),
                EngineOilCap = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "EngineOilCap", radiogroups)),
                HydraulicTankCover = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "HydraulicTankCover", radiogroups)),
                BonnetEmblems = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "BonnetEmblems", radiogroups)),
                AirHosesRedAndBlue = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "AirHosesRedAndBlue", radiogroups)),
                Radio = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Radio", radiogroups)),
                Speakers = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Speakers", radiogroups)),
                EmblemLinings = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "EmblemLinings", radiogroups)),
                ReflectiveCones = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "ReflectiveCones", radiogroups)),
                FirstAidKit = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "FirstAidKit", radiogroups)),
                FireExtinguisher20Lb = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "FireExtinguisher20Lb", radiogroups)),
                Hood = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Hood", radiogroups)),
                GloveBoxWithBadgesAndkeys = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "GloveBoxWithBadgesAndkeys", radiogroups)),
                CushionsAndLinings = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "CushionsAndLinings", radiogroups)),
                RadiatorCover = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RadiatorCover", radiogroups)),
                GlassWasherTankCover = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "GlassWasherTankCover", radiogroups)),
                SevenWayCable = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "SevenWayCable", radiogroups)),
                FifthWheel = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "FifthWheel", radiogroups)),
                RightDoorGlass = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightDoorGlass", radiogroups)),
                RightVentilationGlass = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightVentilationGlass", radiogroups)),
                RightParasol = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightParasol", radiogroups)),
                RightDoors = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightDoors", radiogroups)),
                HandlesAndPlatesRight = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "HandlesAndPlatesRight", radiogroups)),
                RightWindshieldWiperArmAndBlades = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightWindshieldWiperArmAndBlades", radiogroups)),
                RightFuelTankCap = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RightFuelTankCap", radiogroups)),
                LeftDoorGlass = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftDoorGlass", radiogroups)),
                LeftVentilationGlass = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftVentilationGlass", radiogroups)),
                LeftSunVisor = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftSunVisor", radiogroups)),
                LeftDoors = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftDoors", radiogroups)),
                LeftHandlesAndPlates = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftHandlesAndPlates", radiogroups)),
                RearLeftCabinGlass = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "RearLeftCabinGlass", radiogroups)),
                LeftFuelTankCap = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "LeftFuelTankCap", radiogroups)),
                RearGrillChassis = TableLayoutHelper.RadioButtonIsCheck(TableLayoutHelper.GetValueByTagForRadioButton(this, "RearGrillChassis", radiogroups)),
                PropertyCard = TableLayoutHelper.RadioButtonIsCheck(TableLayoutHelper.GetValueByTagForRadioButton(this, "PropertyCard", radiogroups)),
                Soat = TableLayoutHelper.RadioButtonIsCheck(TableLayoutHelper.GetValueByTagForRadioButton(this, "Soat", radiogroups)),
                TechnomechanicalReview = TableLayoutHelper.RadioButtonIsCheck(TableLayoutHelper.GetValueByTagForRadioButton(this, "TechnomechanicalReview", radiogroups)),
                TwentyTonJack = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "TwentyTonJack", radiogroups)),
                Pliers = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Pliers", radiogroups)),
                SpadeScrewdriver = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "SpadeScrewdriver", radiogroups)),
                StarScrewdriver = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "StarScrewdriver", radiogroups)),
                Flashlight = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "Flashlight", radiogroups)),
                SetOfMixedKeys = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "SetOfMixedKeys", radiogroups)),
                ExpansionKeyTwelve = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "ExpansionKeyTwelve", radiogroups)),
                AirHoseForInflatingTires = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "AirHoseForInflatingTires", radiogroups)),
                OneHundredAndFiftyPsiTirePressureGauge = TableLayoutHelper.RadioButtonIsSelected(TableLayoutHelper.GetValueByTagForRadioButton(this, "OneHundredAndFiftyPsiTirePressureGauge", radiogroups)),
                TieDownStrapsTwo = txtTieDownStrapsTwo.Text,
                TieDownStrapsFour = txtTieDownStrapsFour.Text,
                Wheel1 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel1", radiogroups)),
                Wheel2 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel2", radiogroups)),
                Wheel3 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel3", radiogroups)),
                Wheel4 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel4", radiogroups)),
                Wheel5 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel5", radiogroups)),
                Wheel6 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel6", radiogroups)),
                Wheel7 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel7", radiogroups)),
                Wheel8 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel8", radiogroups)),
                Wheel9 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel9", radiogroups)),
                Wheel10 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel10", radiogroups)),
                Wheel11 = TableLayoutHelper.RadioButtonIsSelectedWheel(TableLayoutHelper.GetValueByTagForRadioButton(this, "Wheel11", radiogroups)),
                Comments = txtComment.Text,
                UserName = UserName
            });

            return formData;
        }

        /// <summary>
        /// Must run after GetJsonFormData in the same send, because RowKey and SaveDate read
        /// DateTimeDataForm.
        /// </summary>
        private void SaveFormData(string jsonForm)
        {
            try
            {
                // RowKey is the save time formatted as 14 digits: a save at 09:05:03 gives a key
                // ending in "090503". StatusCode starts at 0 for the new record.
                FormDataInfo formDataInfo = new FormDataInfo
                {
                    FormId = FORM_ID,
                    Partitionkey = FORM_ID.ToString(),
                    RowKey = DateTimeDataForm.ToString(DATE_FORMAT),
                    JsonFormData = jsonForm,
                    StatusCode = 0,
                    SaveDate = DateTimeDataForm
                };

                // If Create throws, the success alert is skipped and one of the catches below
                // reports the error.
                FormDataRepository.Create(formDataInfo);


                // The alert's button runs AlertAction, so the screen closes only after the user
                // acknowledges success.
                LayoutHelper.ShowAlert(this, (sender, e) => AlertAction(sender, e), GetString(Resource.String.gi_DialogAlertFormSentSuccessfully), GetString(Resource.String.Message));
            }
            catch (WebException)
            {
                // Network failures show a fixed resource message; any other exception shows its
                // own message, and the screen stays open so the user can retry.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.gi_ExceptionNetworkError), "");
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }
        }

        void AlertAction(object sender, Android.Content.DialogClickEventArgs e) {
            // Ends this activity and returns to the previous screen.
            Finish();
        }
    }
}
