/*
 * Shows a pre-operational vehicle checklist, checks it and saves the answers as one JSON record in
 * a local SQLite-backed repository. During creation the vehicle's plate and odometer are looked up
 * through the service client and shown in the form. Pressing Send validates the mileage and plate
 * boxes and then asks for confirmation. The activity itself listens for that dialog, and only its
 * positive button builds the JSON and saves it. The JSON holds one boolean for each radio group in
 * the rows tagged "Input", the three text boxes, and the save date and driver data from
 * SharedPreferences.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.AppFacade.Trips;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using DataFormField = Fenrevo.Prisarix.MobileApps.Dto.FormDataModel.DataFormField;
using Fenrevo.Prisarix.MobileApps.Utils;
using Newtonsoft.Json;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Because screen size and orientation changes are handled in place, rotating the device does
    /// not recreate the activity, so typed values stay and OnCreate does not repeat the vehicle
    /// lookup.
    /// </summary>
    [Activity(Label = "@string/app_name",
        Theme = "@style/AppTheme.NoActionBar",
        MainLauncher = false,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
        WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden
    )]
    public class PreOperationalVehicleActivity : MenuBarActivity, IDialogInterfaceOnClickListener
    {
        // Declare view fields
        RadioGroup rgEngineOil;
        RadioGroup rgEngineRefrigerant;
        Button btnSend;
        /// <summary>
        /// Its direct TableRow children tagged "Input" are scanned for RadioGroups, and those
        /// groups become the boolean fields of the JSON.
        /// </summary>
        TableLayout tlContent;

        EditText txtVehicle;
        EditText txtMileage;
        EditText txtComment;


        /// <summary>
        /// Passed to GetVehicleSettings together with the vehicle id and the user token.
        /// </summary>
        private int APPLICATION_ID = 11;
        /// <summary>
        /// A 14-digit, second-precision timestamp used as the RowKey of each saved record, so two
        /// saves within the same second get equal RowKeys.
        /// </summary>
        private string DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Set when the activity is created and updated after every back press, so the double-press
        /// check always compares against the previous press.
        /// </summary>
        private DateTime lastPressTime = DateTime.Now;

        int FormId => 11;
        public double Mileage { get; set; }
        public string VehiclePlate { get; set; }

        /// <summary>
        /// Read from the "SessionData" preferences on every access; a value of 0 skips the vehicle
        /// lookup and leaves the form empty.
        /// </summary>
        public int VehicleId => SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, "SessionData");
        private string DatabasePath => Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
            "PrisarixTripTrackerDb.db3");
        public string DriverName => SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
        public string DriverDocument => SharedPreferencesHelper.Get(SessionKeys.DriverDocument, "SessionData");
        PrisarixServiceClient _PrisarixServiceClient;
        /// <summary>
        /// Created on first use and reused for the rest of the activity's life.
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
        /// Opens the database file in the app's personal folder the first time a form is saved.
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
        private TripFacade _TripFacade;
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

        public string UserToken => SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
        /// <summary>
        /// The layout must be set before InitializeComponent, because every FindViewById call there
        /// searches this layout.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_preoperational_vehicle);
            InitializeComponent();
        }

        /// <summary>
        /// When a vehicle id is stored, the lookup runs inside OnCreate, before the screen is
        /// shown. A nonzero mileage is written with the invariant culture, so the decimal separator
        /// is always a period. A zero mileage leaves the box empty, which makes it fail validation
        /// until the driver types a value.
        /// </summary>
        private void InitializeComponent()
        {
            HeaderTitle = this.GetString(Resource.String.preoperative_vehicle);
            InitializeHeaderComponents();

            rgEngineOil = FindViewById<RadioGroup>(Resource.Id.rgEngineOil);
            rgEngineRefrigerant = FindViewById<RadioGroup>(Resource.Id.rgEngineRefrigerant);
            btnSend = FindViewById<Button>(Resource.Id.btnSend);
            tlContent = FindViewById<TableLayout>(Resource.Id.tlContent);

            txtMileage = FindViewById<EditText>(Resource.Id.txtMileage);
            txtVehicle = FindViewById<EditText>(Resource.Id.txtVehicle);
            txtComment = FindViewById<EditText>(Resource.Id.txtComment);


            if (VehicleId != 0)
            {
                GetVehicleInfo();
                txtMileage.Text = Mileage != 0 ? Mileage.ToString(CultureInfo.InvariantCulture) : null;
                txtVehicle.Text = VehiclePlate ?? null;
            }
            btnSend.Click += BtnSend_Click;
        }

        /// <summary>
        /// The confirmation dialog passes this activity as its listener, so the answer arrives in
        /// OnClick. An invalid form shows a general alert, and the affected boxes are already
        /// marked with their own error messages.
        /// </summary>
        private void BtnSend_Click(object sender, EventArgs e)
        {
            if (IsValidFormFields())
            {
                LayoutHelper.ShowConfirm(this, GetString(Resource.String.confirmation_send_form), this, null, this.GetString(Resource.String.preoperative_vehicle), "Si", "No");
            }
            else
            {
                LayoutHelper.ShowAlert(this, this.GetString(Resource.String.invalid_field_in_form), "");
            }
        }


        /// <summary>
        /// Saving happens only when the builder produced text; JsonFormBuild returns an empty
        /// string only for a null list, which GetJsonFormData never passes.
        /// </summary>
        private void SendFormData()
        {
            string jsonFormData = GetJsonFormData();
            if (!string.IsNullOrEmpty(jsonFormData))
            {
                SaveFormData(jsonFormData);
            }
        }

        /// <summary>
        /// Fields are added in a fixed order: radio groups in row order, then mileage, plate and
        /// comment, then save date and driver data. The text values are read again from the
        /// controls at this moment, not taken from the earlier validation pass.
        /// </summary>
        private string GetJsonFormData()
        {
            var radioGroups = GetRadioGroups();
            var validationSettings = GetValidationSettings();

            var formFields = new List<DataFormField>();
            formFields.AddRange(radioGroups.Select(rb => new DataFormField()
            {
                FieldName = Convert.ToString(rb.Tag, CultureInfo.InvariantCulture),
                FieldValue = RadioButtonIsChecked(rb)
            }));

            formFields.AddRange(validationSettings.Select(x => new DataFormField
            {
                FieldName = Convert.ToString(x.FieldControl.Tag, CultureInfo.InvariantCulture),
                FieldValue = x.FieldValue
            }));

            // The save date is UTC shifted back by a fixed five hours rather than the device's
            // time zone, so it can differ from the record's SaveDate, which comes from
            // DateTimeUtil.
            formFields.AddRange(new List<DataFormField>()
            {
               new DataFormField(){ FieldName = "SaveDate", FieldValue = DateTime.UtcNow.AddHours(-5) },
               new DataFormField(){ FieldName = "ContactFullName", FieldValue = DriverName },
               new DataFormField(){ FieldName = "ContactDocument", FieldValue =  DriverDocument }
            });

            var jsonFormData = JsonFormBuild(formFields);
            return jsonFormData;
        }

        /// <summary>
        /// Every setting is checked without stopping at the first failure, so all invalid boxes get
        /// their error marks in one pass.
        /// </summary>
        private bool IsValidFormFields()
        {
            bool result = true;

            var validationSettings = GetValidationSettings();
            foreach (var validationSetting in validationSettings)
            {
                if (ValidateField(validationSetting))
                {
                    result = false;
                }
            }

            return result;

        }

        /// <summary>
        /// Returns true when the field is invalid. A null setting, or one without
        /// InvalidValueCondition such as the comment box, always counts as valid.
        /// </summary>
        private bool ValidateField(FieldValidationSetting validationInfo)
        {
            bool isInvalidField = false;
            if (validationInfo != null)
            {
                var fieldValue = validationInfo.FieldValue;
                if (validationInfo.InvalidValueCondition != null)
                {
                    isInvalidField = validationInfo.InvalidValueCondition(fieldValue);
                }
                if (isInvalidField)
                {
                    var view = validationInfo.FieldControl;
                    // EditText derives from TextView, so the text boxes get the error text and
                    // error background here. The TextChanged handler clears them again at the next
                    // edit.
                    if (view is TextView)
                    {
                        string errorMessage = validationInfo.ValidationError;
                        (view as TextView).Error = errorMessage;
                        (view as TextView).SetBackgroundResource(Resource.Drawable.edit_text_error_bg);

                        (view as TextView).TextChanged += TextView_TextChanged;
                    }
                }
            }
            return isInvalidField;
        }

        /// <summary>
        /// The result means "first option chosen". It is true only when the selected button is the
        /// group's first child; no selection, or any other selected button, gives false.
        /// </summary>
        private bool RadioButtonIsChecked(RadioGroup radioGroup)
        {
            bool result = false;
            if (radioGroup != null && radioGroup.ChildCount > 0)
            {
                int checkedId = radioGroup.CheckedRadioButtonId;
                // CheckedRadioButtonId is -1 when nothing is selected, so the lookup is skipped
                // for an unanswered group.
                if (checkedId > 0)
                {
                    var checkedRadioButton = radioGroup.FindViewById<RadioButton>(checkedId);
                    if (checkedRadioButton != null)
                    {
                        // Example: in a group with two buttons, selecting index 0 gives true and
                        // selecting index 1 gives false.
                        result = radioGroup.IndexOfChild(checkedRadioButton) == 0;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each input row adds at most one RadioGroup, and rows without one are skipped, so the
        /// list can be shorter than the number of rows.
        /// </summary>
        private List<RadioGroup> GetRadioGroups()
        {
            List<RadioGroup> radioGroups = new List<RadioGroup>();
            var tableRowsInput = GetTableInputRows(tlContent);

            foreach (var tableRow in tableRowsInput)
            {
                var radioGroupCell = GetRadioGropCell(tableRow);
                if (radioGroupCell != null)
                {
                    radioGroups.Add(radioGroupCell);
                }
            }

            return radioGroups;
        }

        /// <summary>
        /// Restores the normal background and removes the error icon as soon as the user edits the
        /// box that failed validation.
        /// </summary>
        void TextView_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as TextView).Error = null;
            (sender as TextView).SetBackgroundResource(Resource.Drawable.edit_text_background);
        }

        /// <summary>
        /// Convert.ToString turns a null Tag into an empty string, so untagged rows are filtered
        /// out instead of throwing.
        /// </summary>
        IEnumerable<TableRow> GetTableInputRows(TableLayout tableLayout)
        {
            IEnumerable<TableRow> tableRowsInput = null;
            if (tableLayout != null)
            {
                tableRowsInput = GetTableRows(
                    tableLayout,
                    r => Convert.ToString(r.Tag, CultureInfo.InvariantCulture).Equals("Input"));
            }
            return tableRowsInput;
        }

        /// <summary>
        /// Only direct children of the layout are examined; TableRows nested inside other views are
        /// not found.
        /// </summary>
        IEnumerable<TableRow> GetTableRows(TableLayout tableLayout, Func<TableRow, bool> filterCondition)
        {
            // Starts empty, so a layout with no children yields an empty sequence.
            IList<TableRow> tableRows = new List<TableRow>();
            if (tableLayout != null)
            {
                int childViewCount = tableLayout.ChildCount;
                if (childViewCount > 0)
                {
                    tableRows = new List<TableRow>();
                    for (int i = 0; i < childViewCount; i++)
                    {
                        var view = tableLayout.GetChildAt(i);
                        if (view is TableRow)
                        {
                            var tableRow = view as TableRow;
                            if (filterCondition(tableRow))
                            {
                                tableRows.Add(tableRow);
                            }
                        }
                    }
                }
            }
            return tableRows.AsEnumerable();
        }

        RadioGroup GetRadioGropCell(TableRow tableRow)
        {
            return GetFirstCell(tableRow, rg => rg is RadioGroup) as RadioGroup;
        }

        /// <summary>
        /// The loop does not stop at a match, so when a row holds several matching views, the last
        /// one is returned. It returns null for a null row or a row with no match.
        /// </summary>
        View GetFirstCell(TableRow tableRow, Func<View, bool> filterCondition)
        {
            View view = null;
            if (tableRow != null)
            {
                int childCount = tableRow.ChildCount;
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        var childView = tableRow.GetChildAt(i);
                        if (filterCondition(childView))
                        {
                            view = childView;
                        }
                    }
                }
            }
            return view;
        }

        /// <summary>
        /// Example with three fields: entries 1 and 2 get a trailing comma and entry 3 does not.
        /// Each entry is followed by a line break, giving "{" + three lines + "}". A list with no
        /// fields gives "{}".
        /// </summary>
        public string JsonFormBuild(List<DataFormField> formFields)
        {
            string jsonResult = string.Empty;
            if (formFields != null)
            {
                StringBuilder jsonFormBuilder = new StringBuilder();
                jsonFormBuilder.Append("{");

                int totalFields = formFields.Count;
                int i = 1;
                foreach (var formField in formFields)
                {
                    // i counts from 1, so the entry with i equal to the field count is treated as
                    // the last one and gets no comma.
                    string jsonField = BuilJsonKeyValue(formField, i >= totalFields);
                    if (!string.IsNullOrEmpty(jsonField))
                    {
                        jsonFormBuilder.AppendLine(jsonField);
                    }
                    i++;
                }
                jsonFormBuilder.Append("}");

                jsonResult = jsonFormBuilder.ToString();
            }
            return jsonResult;
        }

        /// <summary>
        /// String and date values are escaped before they are quoted, so a quote, backslash or
        /// line break in the plate, comment or driver name is written as a JSON escape. FieldValue
        /// must not be null, because GetType would throw.
        /// </summary>
        private string BuilJsonKeyValue(DataFormField formField, bool isLastElement = false)
        {
            string jsonResult = string.Empty;
            if (formField != null)
            {
                StringBuilder jsonKeyValueBuilder = new StringBuilder(jsonResult);
                jsonKeyValueBuilder.Append("\"" + formField.FieldName + "\":");
                // Only the runtime type of the value decides the format: strings and DateTime are
                // quoted, and everything else is written unquoted. In this form the unquoted
                // values are the radio-group booleans.
                switch (Type.GetTypeCode(formField.FieldValue.GetType()))
                {
                    case TypeCode.String:
                    case TypeCode.DateTime:
                        // Strings and dates are written as JSON strings by JsonConvert, with the
                        // current culture, so a DateTime's text follows the device locale and is
                        // not a fixed format.
                        jsonKeyValueBuilder.Append(JsonConvert.ToString(Convert.ToString(formField.FieldValue)));
                        break;
                    default:
                        // Example: a boolean true prints as "True" and is lowercased to the JSON
                        // literal true.
                        jsonKeyValueBuilder.Append(formField.FieldValue.ToString().ToLower(CultureInfo.InvariantCulture));
                        break;
                }

                if (!isLastElement)
                {
                    jsonKeyValueBuilder.Append(",");
                }
                jsonResult = jsonKeyValueBuilder.ToString();
            }

            return jsonResult;
        }

        /// <summary>
        /// The record is stored locally with StatusCode 0, keyed by the form id as PartitionKey and
        /// the local save time as RowKey. No network call is made here.
        /// </summary>
        void SaveFormData(string jsonForm)
        {
            try
            {
                DateTime saveDate = DateTimeUtil.GetLocalDateTime();
                FormDataInfo formDataInfo = new FormDataInfo()
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = saveDate.ToString(DATE_FORMAT),
                    JsonFormData = jsonForm,
                    StatusCode = 0,
                    SaveDate = saveDate,
                };

                FormDataRepository.Create(formDataInfo);

                // Only the success alert has AlertAction attached, so the activity closes after a
                // save. When an exception is caught, the alert leaves the form open so the driver
                // can try again.
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.save_completed_msj), this.GetString(Resource.String.preoperative_vehicle));
            }
            catch (WebException)
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.conectivity_error_message), "");
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }

        }

        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            this.Finish();
        }

        /// <summary>
        /// A new list is built on every call, so each validation or JSON build sees the current
        /// text of the boxes.
        /// </summary>
        private IEnumerable<FieldValidationSetting> GetValidationSettings()
        {
            List<FieldValidationSetting> validations = new List<FieldValidationSetting>();

            validations.Add(new FieldValidationSetting()
            {
                FieldControl = txtMileage,
                FieldValue = txtMileage.Text,
                InvalidValueCondition = (t) => { return string.IsNullOrEmpty(t); },
                ValidationError = "Valor de odometro inválido",
            });

            // The plate is uppercased for validation and for the JSON, but the text box keeps
            // whatever case was typed.
            validations.Add(new FieldValidationSetting()
            {
                FieldControl = txtVehicle,
                FieldValue = txtVehicle.Text.ToUpper(),
                InvalidValueCondition = (t) => { return string.IsNullOrEmpty(t); },
                ValidationError = "Valor de placa es requerido",
            });

            // No InvalidValueCondition is set, so the comment is optional but is still written to
            // the JSON.
            validations.Add(new FieldValidationSetting()
            {
                FieldControl = txtComment,
                FieldValue = txtComment.Text,
            });

            return validations;
        }

        /// <summary>
        /// A null result, a zero odometer or an empty plate each leaves the matching property
        /// unchanged, so the form keeps its defaults for that value.
        /// </summary>
        private void GetVehicleInfo()
        {
            VehicleSettings vehicleSettings = PrisarixServiceClient.GetVehicleSettings(VehicleId, UserToken, APPLICATION_ID);
            if (vehicleSettings != null)
            {
                if (vehicleSettings.CurrentOdometer != 0)
                {
                    // The stored odometer is divided by 1000 before it is shown in the mileage box
                    // and later sent.
                    Mileage = vehicleSettings.CurrentOdometer / 1000;

                }

                if (!string.IsNullOrEmpty(vehicleSettings.Plate))
                {
                    VehiclePlate = vehicleSettings.Plate;
                }
            }
        }

        #region IDialogInterfaceOnClickListener implement
        /// <summary>
        /// Only the positive button sends the form; the negative button just closes the dialog and
        /// leaves the entered data in place.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which == (int)DialogButtonType.Positive)
            {
                SendFormData();
            }
        }

        /// <summary>
        /// The default back behaviour, which closes the activity, runs only when the helper reports
        /// a second press. The press time is updated in both cases, so the next press is compared
        /// against this one.
        /// </summary>
        public override void OnBackPressed()
        {
            if (AndroidHelper.ClickedtheBackButtonTwiceToExit(this, this.lastPressTime))
            {
                base.OnBackPressed();
            }
            this.lastPressTime = DateTime.Now;
        }
        #endregion
    }
}
