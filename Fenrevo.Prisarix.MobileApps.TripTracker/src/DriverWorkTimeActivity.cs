/*
 * Screen where a driver records the start or end of a work period, with a comment and the device's
 * location. Start and Stop set Action and the time stamp. Send checks the choice against the saved
 * "ActiveWork" preference and asks for confirmation, and the dialog's positive button calls
 * SendFormData. That builds a DriverWorkTime payload, sends it through PrisarixServiceClient,
 * stores a pending FormDataInfo row locally, and saves the new active state and comment. Location
 * arrives through ILocationListener. Until a fix comes in, the payload carries zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    using AppFacades = Fenrevo.Prisarix.MobileApps.AppFacade;
    using FormDataModels = Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
    using static Dto.FormDataModel.DriverWorkTime;

    [Activity(Label = "DriverWorkTimeActivity")]
    public class DriverWorkTimeActivity : MenuBarActivity, IDialogInterfaceOnClickListener, ILocationListener
    {
        /// <summary>
        /// Fixed form identifier, also used as the partition key string of every stored record.
        /// </summary>
        private int FormId { get { return 22; } }
        /// <summary>
        /// Fourteen digits, year first, so row keys sort by time. Two saves within the same second
        /// get equal keys.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss";
        private AlertDialog AlertDialog { get; set; }
        /// <summary>
        /// True means starting a work period and false means ending one. It is sent as ActionType
        /// and saved to ActiveWork as "True" or "False", which is why reads compare with ToLower.
        /// </summary>
        public bool Action { get; set; }
        /// <summary>
        /// Set by OnLocationChanged and stay 0 until a location arrives.
        /// </summary>
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Altitude { get; set; }

        private Button btnSend;
        private Button btnStart;
        private Button btnStop;
        private EditText txtComment;
        private DateTime dateTimeDataForm;
        private DateTime dateTimeWriteForm;
        /// <summary>
        /// Stays false until Start or Stop is pressed or a saved true/false ActiveWork state is
        /// restored. Send is refused while it is false.
        /// </summary>
        private bool anyButtonPushed = false;

        /// <summary>
        /// Field initializer, so it runs when the activity object is constructed, before OnCreate.
        /// </summary>
        LocationManager LocationManager = (LocationManager)(Application.Context.GetSystemService(Context.LocationService));

        /// <summary>
        /// Read from preferences on each access. DriverId must parse as an integer, because both
        /// payload builders pass it to Convert.ToInt32, which throws FormatException on other text.
        /// </summary>
        public string DriverId { get { return SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData"); } }
        public string DriverName { get { return SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData"); } }
        public string DriverDocument { get { return SharedPreferencesHelper.Get(SessionKeys.DriverDocument, "SessionData"); } }

        string DatabasePath { get { return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData"); } }

        [System.ThreadStatic]
        FormDataRepository _FormDataRepository;

        /// <summary>
        /// Created on first use with the database path stored in preferences.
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

        [System.ThreadStatic]
        AppFacade.Trips.TripFacade _TripFacade;

        public AppFacade.Trips.TripFacade TripFacade
        {
            get
            {
                if (_TripFacade == null)
                {
                    _TripFacade = new AppFacade.Trips.TripFacade();
                }

                return _TripFacade;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.FormWorkTime);

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // Requested once here. Later sends use whatever fix has arrived by then.
            StartRequestLocation();

            InitializeComponents();

            var progressDialogView = LayoutInflater.FromContext(this).Inflate(Resource.Layout.ProgressDialog, null, false);
            progressDialogView.FindViewById<TextView>(Resource.Id.dialogCaption).Text = GetString(Resource.String.form_loading_message);
            // Kept for SendFormData, which calls Show and Dismiss on it around the save.
            AlertDialog = LayoutHelper.ShowProgressDialog(this, progressDialogView);

        }

        private void InitializeComponents()
        {
            HeaderTitle = GetString(Resource.String.worktime_title);

            InitializeHeaderComponents();

            btnSend = FindViewById<Button>(Resource.Id.btnSend);
            btnStart = FindViewById<Button>(Resource.Id.btnStart);
            btnStop = FindViewById<Button>(Resource.Id.btnStop);
            txtComment = FindViewById<EditText>(Resource.Id.txtComment);

            btnStart.Click += BtnStart_Click;
            btnStop.Click += BtnStop_Click;
            btnSend.Click += BtnSend_Click;

            // "true" highlights Start and "false" highlights Stop. Any other value leaves the
            // buttons untinted and anyButtonPushed false. The saved comment is read but not put
            // back into the text box.
            var activeWork = SharedPreferencesHelper.Get(SessionKeys.ActiveWork, "SessionData");
            var activeWorkComment = SharedPreferencesHelper.Get(SessionKeys.ActiveWorkComment, "SessionData");

            if (activeWork.ToLower() == "true")
            { 
                Action = true;
                // The restored time stamp is the current time, not the time the saved period
                // began.
                dateTimeWriteForm = DateTimeUtil.GetLocalDateTime();
                btnStart.Background.SetTint((Android.Graphics.Color.DarkOliveGreen));
                btnStop.Background.SetTint((Android.Graphics.Color.Gray));
                anyButtonPushed = true;
            }
            else if (activeWork.ToLower() == "false")
            {
                Action = false;
                dateTimeWriteForm = DateTimeUtil.GetLocalDateTime();
                btnStop.Background.SetTint((Android.Graphics.Color.DarkOliveGreen));
                btnStart.Background.SetTint((Android.Graphics.Color.Gray));
                anyButtonPushed = true;
            }

        }

        /// <summary>
        /// Pressing Start or Stop resets the time stamp to now and clears the comment.
        /// </summary>
        private void BtnStart_Click(object sender, EventArgs e)
        {
            dateTimeWriteForm = DateTimeUtil.GetLocalDateTime();
            btnStart.Background.SetTint((Android.Graphics.Color.DarkOliveGreen));
            btnStop.Background.SetTint((Android.Graphics.Color.Gray));
            Action = true;
            anyButtonPushed = true;
            txtComment.Text = "";

        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            dateTimeWriteForm = DateTimeUtil.GetLocalDateTime();
            btnStop.Background.SetTint((Android.Graphics.Color.DarkOliveGreen));
            btnStart.Background.SetTint((Android.Graphics.Color.Gray));
            Action = false;
            anyButtonPushed = true;
            txtComment.Text = "";
        }

        /// <summary>
        /// Passing this as the confirm listener routes the button press to OnClick. A non-empty
        /// message on success replaces the default confirmation text. On failure the message, which
        /// may be empty, is shown as an alert.
        /// </summary>
        private void BtnSend_Click(object sender, EventArgs e)
        {
            string errorMessage = string.Empty;
            if (IsValidFormFields(out errorMessage))
            {
                if(errorMessage=="")
                LayoutHelper.ShowConfirm(this, GetString(Resource.String.form_send_confirm_message), this, null, GetString(Resource.String.worktime_title), "Si", "No");
                else
                    LayoutHelper.ShowConfirm(this, errorMessage, this, null, GetString(Resource.String.worktime_title), "Si", "No");
            }
            else
            {
                LayoutHelper.ShowAlert(this, errorMessage, "");
            }
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // -1 is Android's positive-button value, so only that button sends and any other
            // choice does nothing.
            if (which.Equals(-1))
            {
                SendFormData();
            }
        }

        private void SendFormData()
        {
            AlertDialog.Show();

            // An empty result skips saving, but the progress dialog is still dismissed.
            string jsonFormData = GetJsonFormData();

            if (!string.IsNullOrEmpty(jsonFormData))
            {
                SaveFormData(jsonFormData);
            }

            AlertDialog.Dismiss();
        }

        private string GetJsonFormData()
        {
            var jsonFormResponse = string.Empty;

            var validationSettings = GetValidationSettings();

            var lastValidationResult = validationSettings.GroupBy(x => x.FieldControl).Select(z => z.FirstOrDefault());
            
            // Set before SaveFormData runs, which reuses it as SaveDate and for the row key.
            dateTimeDataForm = DateTimeUtil.GetLocalDateTime();

            DriverWorkTime driverWorkTime = new DriverWorkTime()
            {
                DriverId = Convert.ToInt32(DriverId),
                DriverFullName = DriverName,
                Identification = DriverDocument,
                WorkDateTime = dateTimeWriteForm,
                ActionType = Action,
                Latitude = Latitude,
                Longitude = Longitude,
                Altitude = Altitude,
                Comment = this.txtComment.Text,
                SaveDate = dateTimeDataForm
            };


            jsonFormResponse = JsonHelper.Serialize(driverWorkTime);

            return jsonFormResponse;

        }

        private async void SaveFormData(string jsonForm)
        {
            try
            {
                var formData = new FormDataInfo
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = dateTimeDataForm.ToString(DATE_FORMAT),
                    JsonFormData = jsonForm,
                    StatusCode = FormData.StatusCode.Pending,
                    SaveDate = dateTimeDataForm
                };

                // Exceptions inside SendFormDataToServer are caught there and never reach the
                // catch blocks below. The local record is created once it returns.
                await SendFormDataToServer();
                FormDataRepository.Create(formData);

                // Saving the new state makes the next Send check against it. After a Start is
                // sent, another Start is refused until a Stop is sent.
                SharedPreferencesHelper.Add(SessionKeys.ActiveWork, Action.ToString(), "SessionData");
                SharedPreferencesHelper.Add(SessionKeys.ActiveWorkComment, this.txtComment.Text, "SessionData");

                // AlertAction is passed as the alert's handler and finishes the activity.
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.form_send_success), GetString(Resource.String.worktime_title));
            }
            catch (WebException)
            {
                // Network failures get a fixed connection message. Any other exception shows its
                // own message text.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.form_send_lost_connection_internet), "");
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }
        }

        /// <summary>
        /// Builds its own payload from the same fields as GetJsonFormData. It returns
        /// Task.CompletedTask whether the call succeeds or throws, and any exception is caught and
        /// discarded.
        /// </summary>
        public Task SendFormDataToServer()
        {
            try
            {
                DriverWorkTime driverWorkTime = new DriverWorkTime()
                {
                    DriverId = Convert.ToInt32(DriverId),
                    DriverFullName = DriverName,
                    Identification = DriverDocument,
                    WorkDateTime = dateTimeWriteForm,
                    ActionType = Action,
                    Latitude = Latitude,
                    Longitude = Longitude,
                    Altitude = Altitude,
                    Comment = this.txtComment.Text,
                    SaveDate = dateTimeDataForm
                };

                AppFacades.PrisarixServiceClient prisarixService = new PrisarixServiceClient();
                prisarixService.SaveFormStatusDriver(driverWorkTime);
            }
            catch (Exception)
            {
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns false when a field check fails, when neither Start nor Stop was chosen, or when
        /// the chosen action matches the saved state, for example Start while ActiveWork is "true".
        /// Only the last two cases set a message.
        /// </summary>
        private bool IsValidFormFields(out String message)
        {
            bool result = true;

            message = String.Empty;
            var validationResultList = GetValidationSettings();

            foreach (var validationResult in validationResultList)
            {
                if (ValidateField(validationResult))
                {
                    result = false;
                }
            }
            if (!anyButtonPushed)
            {
                message = GetString(Resource.String.error_pushbutton);
                result = false;
            }
            else
            {
                if (Action)
                {
                    if (SharedPreferencesHelper.Get(SessionKeys.ActiveWork, "SessionData").ToLower() == "true")
                    {
                        message = "Posee una jornada de trabajo Activa, por favor cierre primero esta jornada para continuar.";
                        result = false;
                    }
                }
                else
                {
                    if (!Action)
                    {
                        if (SharedPreferencesHelper.Get(SessionKeys.ActiveWork, "SessionData").ToLower() == "false")
                        {
                            message = "No posee una jornada de trabajo Activa para finalizar, por favor inicie primero una jornada para continuar.";
                            result = false;
                        }
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Returns true when the field is invalid. A setting with no InvalidValueCondition always
        /// counts as valid, and an exception from the condition counts as invalid. The error text
        /// is set only if the view shows none, and the TextChanged handler clears it on the next
        /// edit.
        /// </summary>
        private bool ValidateField(FieldValidationSetting validationInfo)
        {
            bool hasErrors = false;

            try
            {
                if (validationInfo != null)
                {
                    var fieldControlValue = validationInfo.FieldValue;

                    if (validationInfo.InvalidValueCondition != null)
                    {
                        hasErrors = validationInfo.InvalidValueCondition.Invoke(fieldControlValue);
                    }
                }
            }
            catch
            {
                hasErrors = true;
            }
            finally
            {
                if (hasErrors)
                {
                    var fieldView = validationInfo.FieldControl;
                    if (fieldView is TextView textView && string.IsNullOrEmpty(textView.Error))
                    {
                        textView.Error = validationInfo.ValidationError;
                        textView.TextChanged += TextView_TextChanged;
                    }
                }
            }

            return hasErrors;
        }

        /// <summary>
        /// Lists only the comment box, with no InvalidValueCondition, so field validation always
        /// passes.
        /// </summary>
        private List<FieldValidationSetting> GetValidationSettings()
        {
            var settings = new List<FieldValidationSetting>();

            settings.Add(new FieldValidationSetting()
            {
                FieldControl = this.txtComment,
                FieldValue = this.txtComment.Text
            });

            return settings;
        }


        private void TextView_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as TextView).Error = null;
        }

        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Doubles are narrowed to float, keeping about seven significant digits.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            Latitude = (float)location.Latitude;
            Longitude = (float)location.Longitude;
            Altitude = (float)location.Altitude;
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Passes this activity as the listener, so the fix is delivered to OnLocationChanged.
        /// </summary>
        private void StartRequestLocation()
        {
            GeoInfoHelper.RequestSingleLocation(LocationManager, true, this);
        }

        public void Cancel()
        {
        }

        public void Dismiss()
        {
        }
    }
}
