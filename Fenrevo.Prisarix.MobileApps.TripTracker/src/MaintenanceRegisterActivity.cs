using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Google.Android.Material.TextField;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.IO;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;
using Fenrevo.Prisarix.MobileApps.Utils;
using static Android.Widget.AdapterView;
using static Android.Widget.CompoundButton;
using System.Threading.Tasks;
using Exception = System.Exception;
using System.Net;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Rotation and resize do not recreate the activity, so the in-memory photo list, picks and
    /// dates survive them.
    /// </summary>
    [Activity(Label = "MaintenanceRegisterActivity", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, MainLauncher = false)]
    public class MaintenanceRegisterActivity : MenuBarActivity, IDialogInterfaceOnClickListener, ILocationListener
    {
        private TextView txtTechnical;
        private EditText txtMachine;
        private EditText txtComment;
        private Spinner ddlScales;

        private TextView errorSpinnerTextView;
        private TextView errorDateTimeTextView;
        private TextView errorPhotosTextView;
        private TextView errorMachineTextView;
        private TextView errorStartDateTextView;
        private TextView errorStartTimeTextView;
        private TextView errorEndDateTextView;
        private TextView errorEndTimeTextView;

        private Button btnStartDate;
        private Button btnStartTime;
        private Button btnEndDate;
        private Button btnEndTime;
        private Button btnSendForm;

        private TableLayout tlContent;
        private RadioButton rgExternalCleanYes, rgExternalCleanNo;
        private RadioButton rbInternalCleanYes, rbInternalCleanNo;
        private RadioButton rbRobotCleanYes, rbRobotCleanNo;
        private RadioButton rbDischargeWaterYes, rbDischargeWaterNo;
        private RadioButton rbLoadCleanWaterYes, rbLoadCleanWaterNo;
        private RadioButton rbAddSugarYes, rbAddSugarNo;

        private ImageButton btnPhoto;
        private ImageButton btnGallery;

        private GridView gvPhotos;
        private TextView txtSelectedPhotoCount;
        private TextView txtTakenPhotoCount;

        private string dateFormatText = "dd MMM yyyy";
        private string timeFormatText = "HH:mm";
        private const string DATE_FORMAT = "yyyyMMddHHmmss";
        private const int DATE_DIALOG = 1;
        private DateTime lastPressTime = DateTime.Now;

        public int ScaleId { get; set; }
        public string ScaleName { get; set; }
        private const int DEFAULT_VALUE = 0;

        /// <summary>
        /// FormId is used in the trip photo prefix, the partition key and the zip name.
        /// </summary>
        private int FormId => 23;
        
        private DateTime? startDateTime;
        private DateTime? endDateTime;

        private DateTime? startDate;
        private DateTime? endDate;
        private TimeSpan? startTime;
        private TimeSpan? endTime;

        private string idForTrip;

        string photoFolderPath;
        string currentImagePath;
        private List<string> images = new List<string>();
        private Handler mHandler = new Handler();
        private List<string> selectedImages = new List<string>();

        public MaintenanceRegisterAdapter photoAdapter { get; private set; }

        private string rowKey;
        private string zipFileName;
        private string zipFilePath;
        private string zipFolderPath;
        private StatusSend fileUploaded;
        private DateTime DateTimeDataForm { get; set; }

        private List<DropDownListItem> scales = new List<DropDownListItem>();
        private List<DropDownListItem> scalesDatasource = new List<DropDownListItem>();

        IEnumerable<TripScale> tripScales;
        [ThreadStatic]
        TripScalesRepository _tripScalesRepository;
        DataFormFieldListItemRepository _dataFormFieldListItemRepository;
        [ThreadStatic]
        FormDataRepository _formDataRepository;

        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Altitude { get; set; }

        DropDownListItem DefaultItem = new DropDownListItem { Key = 0, Value = "Seleccione..." };
        LocationManager locationManager = Application.Context.GetSystemService("location") as LocationManager;

        public int TripId { get; set; }

        private AlertDialog AlertDialog { get; set; }

        /// <summary>
        /// The selection limits for IsPhotoCountValid, both inclusive.
        /// </summary>
        public static readonly int MINIMUM_QUANTITY_PHOTO_VALUE = 7;
        public static readonly int MAXIMUM_QUANTITY_PHOTO_VALUE = 10;

        public string UserName => SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
        public string DriverId => SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData");
        public string DriverName => SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        /// <summary>
        /// Each repository is created on first use against the session database path.
        /// </summary>
        public TripScalesRepository TripScalesRepository =>
            _tripScalesRepository ??
                (_tripScalesRepository = new TripScalesRepository(DatabasePath));

        public DataFormFieldListItemRepository DataFormFieldListItemRepository =>
            _dataFormFieldListItemRepository ??
                (_dataFormFieldListItemRepository = new DataFormFieldListItemRepository(DatabasePath));

        public FormDataRepository FormDataRepository =>
            _formDataRepository ??
                (_formDataRepository = new FormDataRepository(DatabasePath));

        public string Comments => txtComment.Text;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.maintenance_register);

            Window.SetSoftInputMode(SoftInput.StateHidden);
            // Without a selected trip the activity closes at once, and no views, location request
            // or directories are set up.
            if (HasTripId())
            {
                StartRequestLocation();
                InitializeComponents();
            }
            else
            {
                LayoutHelper.ShowToast(this, "Debe seleccionar un viaje...", ToastLength.Short);
                Finish();
            }
        }

        private void InitializeComponents()
        {
            HeaderTitle = GetString(Resource.String.register_HeaderRegister);
            InitializeHeaderComponents();

            // This is the photo file name prefix: FormId 23, a dash, then the 14-digit
            // yyyyMMddHHmmss stamp taken when the screen opened.
            idForTrip = string.Format("{0}-{1}", FormId, DateTime.Now.ToString(DATE_FORMAT));

            txtTechnical = FindViewById<TextView>(Resource.Id.txtTechnical);
            txtTechnical.Text = DriverName;
            txtMachine = FindViewById<TextInputEditText>(Resource.Id.txtMachine);
            txtComment = FindViewById<EditText>(Resource.Id.txtComment);
            txtSelectedPhotoCount = FindViewById<TextView>(Resource.Id.txtSelectedPhotoCount);
            txtTakenPhotoCount = FindViewById<TextView>(Resource.Id.txtTakenPhotoCount);

            errorSpinnerTextView = FindViewById<TextView>(Resource.Id.errorSpinnerTextView);
            errorDateTimeTextView = FindViewById<TextView>(Resource.Id.errorDateTimeTextView);
            errorPhotosTextView = FindViewById<TextView>(Resource.Id.errorPhotosTextView);
            errorMachineTextView = FindViewById<TextView>(Resource.Id.errorMachineTextView);
            errorStartDateTextView = FindViewById<TextView>(Resource.Id.errorStartDateTextView);
            errorStartTimeTextView = FindViewById<TextView>(Resource.Id.errorStartTimeTextView);
            errorEndDateTextView = FindViewById<TextView>(Resource.Id.errorEndDateTextView);
            errorEndTimeTextView = FindViewById<TextView>(Resource.Id.errorEndTimeTextView);

            ddlScales = FindViewById<Spinner>(Resource.Id.ddlScales);
            tlContent = FindViewById<TableLayout>(Resource.Id.tlContent);

            rgExternalCleanYes = FindViewById<RadioButton>(Resource.Id.optYesExternalClean);
            rgExternalCleanNo = FindViewById<RadioButton>(Resource.Id.optNoExternalClean);
            rbInternalCleanYes = FindViewById<RadioButton>(Resource.Id.optYesInternalClean);
            rbInternalCleanNo = FindViewById<RadioButton>(Resource.Id.optNoInternalClean);
            rbRobotCleanYes = FindViewById<RadioButton>(Resource.Id.optYesRobotClean);
            rbRobotCleanNo = FindViewById<RadioButton>(Resource.Id.optNoRobotClean);
            rbDischargeWaterYes = FindViewById<RadioButton>(Resource.Id.optYesDischargeWater);
            rbDischargeWaterNo = FindViewById<RadioButton>(Resource.Id.optNoDischargeWater);
            rbLoadCleanWaterYes = FindViewById<RadioButton>(Resource.Id.optYesLoadCleanWater);
            rbLoadCleanWaterNo = FindViewById<RadioButton>(Resource.Id.optNoLoadCleanWater);
            rbAddSugarYes = FindViewById<RadioButton>(Resource.Id.optYesAddSugar);
            rbAddSugarNo = FindViewById<RadioButton>(Resource.Id.optNoAddSugar);

            btnStartDate = FindViewById<Button>(Resource.Id.btnStartDate);
            btnStartTime = FindViewById<Button>(Resource.Id.btnStartTime);
            btnEndDate = FindViewById<Button>(Resource.Id.btnEndDate);
            btnEndTime = FindViewById<Button>(Resource.Id.btnEndTime);

            btnPhoto = FindViewById<ImageButton>(Resource.Id.cr_btn_take_photos);
            btnGallery = FindViewById<ImageButton>(Resource.Id.cr_btn_gallery);
            gvPhotos = FindViewById<GridView>(Resource.Id.gvPhotos);

            btnSendForm = FindViewById<Button>(Resource.Id.btnSendForm);

            btnStartDate.Click += BtnStartDate_Click;
            btnStartTime.Click += BtnStartTime_Click;
            btnEndDate.Click += BtnEndDate_Click;
            btnEndTime.Click += BtnEndTime_Click;

            btnPhoto.Click += BtnPhoto_Click;
            btnGallery.Click += BtnGallery_Click;

            gvPhotos.ItemClick += GvPhotos_ItemClick;
            btnSendForm.Click += BtnSendForm_Click;
            ddlScales.ItemSelected += ddlScales_ItemSelected;

            CreateDirectoryForPictures();
            BindScalesList();
            SetScalesInDropDownList();

            // Created once here and shown or dismissed around the background work in the gallery
            // toggle and the send flow.
            View alertView = LayoutInflater.FromContext(this).Inflate(Resource.Layout.progress_alert, null);
            AlertDialog = LayoutHelper.ShowProgressDialog(this, alertView);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Focus moves to the spinner on every resume so the keyboard does not open on the
            // machine field.
            ClearFocusFromAllViews();
            ddlScales.RequestFocus();
        }

        private void ClearFocusFromAllViews()
        {
            CurrentFocus?.ClearFocus();
            txtMachine.ClearFocus();
        }

        private void BtnStartDate_Click(object sender, EventArgs e)
        {
            _DatePickerFragment
                .NewInstance(date =>
                {
                    btnStartDate.Text = date.ToString(dateFormatText);
                    startDate = date.Date;

                    // Both parts are needed because the value is parsed back from the two button
                    // texts, "dd MMM yyyy" plus " HH:mm", using the current culture.
                    if (startDate.HasValue && startTime.HasValue)
                    {
                        var value = btnStartDate.Text + " " + btnStartTime.Text;
                        startDateTime = DateTime.Parse(value);
                    }
                })
                .Show(SupportFragmentManager, _DatePickerFragment.TAG);
        }

        private void BtnStartTime_Click(object sender, EventArgs e)
        {
            _TimePickerFragment
                .NewInstance(time =>
                {
                    btnStartTime.Text = time.ToString(timeFormatText);
                    startTime = time.TimeOfDay;

                    if (startDate.HasValue && startTime.HasValue)
                    {
                        var value = btnStartDate.Text + " " + btnStartTime.Text;
                        startDateTime = DateTime.Parse(value);
                    }
                })
                .Show(SupportFragmentManager, _TimePickerFragment.TAG);
        }

        private void BtnEndDate_Click(object sender, EventArgs e)
        {
            _DatePickerFragment
                .NewInstance(date =>
                {
                    btnEndDate.Text = date.ToString(dateFormatText);
                    endDate = date.Date;
                    if (endDate.HasValue && endTime.HasValue)
                    {
                        var value = btnEndDate.Text + " " + btnEndTime.Text;
                        endDateTime = DateTime.Parse(value);
                    }
                })
                .Show(SupportFragmentManager, _DatePickerFragment.TAG);
        }

        private void BtnEndTime_Click(object sender, EventArgs e)
        {
            _TimePickerFragment
                .NewInstance(time =>
                {
                    btnEndTime.Text = time.ToString(timeFormatText);
                    endTime = time.TimeOfDay;

                    if (endDate.HasValue && endTime.HasValue)
                    {
                        var value = btnEndDate.Text + " " + btnEndTime.Text;
                        endDateTime = DateTime.Parse(value);
                    }
                })
                .Show(SupportFragmentManager, _TimePickerFragment.TAG);
        }

        private void GvPhotos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var image = (ImageView)e.View;
                // The tag string is the key for the selection list. Tapping the same thumbnail a
                // second time deselects it.
                if (!selectedImages.Any(x => x.Equals(image.Tag.ToString())))
                {
                    selectedImages.Add(image.Tag.ToString());
                    image.SetBackgroundColor(Color.DeepSkyBlue);
                }
                else
                {
                    selectedImages.Remove(image.Tag.ToString());
                    image.SetBackgroundColor(Color.ParseColor("#FFFAFAFA"));
                }
                txtSelectedPhotoCount.Text = selectedImages.Count().ToString();
            }
            catch(Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Short);
            }
        }
        private void BtnPhoto_Click(object sender, EventArgs e)
        {
            try
            {
                 // The suffix is the number of photos already accepted. A cancelled capture adds
                 // nothing, so the next attempt reuses the same file name.
                 var picname = string.Format("{0}-{1}.jpg", idForTrip, images.Count());
                 currentImagePath = System.IO.Path.Combine(photoFolderPath, picname);
                 Android.Net.Uri photouri;
                 if ((int)Build.VERSION.SdkInt >= 24)
                     photouri = FileProvider.GetUriForFile(this, "com.triptracker.fileprovider", new Java.IO.File(currentImagePath));
                 else
                     photouri = Android.Net.Uri.FromFile(new Java.IO.File(currentImagePath));

                 Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                 intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, photouri);
                 // Request code 1 is not checked in OnActivityResult, so any successful result is
                 // treated as a finished photo.
                 StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info("DeliveryTestActivity", ex.Message);
            }
        }
        private void BtnGallery_Click(object sender, EventArgs e)
        {
            AlertDialog.Show();

            // The grid is changed inside mHandler.Post because views may only be touched on the UI
            // thread.
            Task.Factory.StartNew(()
                        =>
                    {
                        mHandler.Post(() =>
                    {
                        if (gvPhotos.Visibility.Equals(ViewStates.Gone))
                        {
                            gvPhotos.Visibility = ViewStates.Visible;
                            if (photoAdapter == null)
                            {
                                // The adapter is created once and holds the same images list that
                                // OnActivityResult appends to.
                                photoAdapter = new MaintenanceRegisterAdapter(this, images);
                                gvPhotos.Adapter = photoAdapter;
                            }
                        }
                        else
                            gvPhotos.Visibility = ViewStates.Gone;
                    });
                    }).ContinueWith(i =>
                    {
                        mHandler.Post(() =>
                        {
                            AlertDialog.Dismiss();
                        });
                    }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        private void ddlScales_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            var position = e.Position;
            // Position 0 is DefaultItem with Key 0, which IsValidFormFields rejects as "no stop
            // selected".
            this.ScaleId = scalesDatasource[position].Key;
            this.ScaleName = scalesDatasource[position].Value;
        }

        private bool HasTripId()
        {
            bool result = false;
            string tripId = null;

            tripId = SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData");

            if (!string.IsNullOrEmpty(tripId))
            {
                // A value of 0 counts as no trip selected. A non-numeric stored value throws here
                // instead of returning false.
                TripId = Convert.ToInt32(tripId, CultureInfo.InvariantCulture);
                if (TripId == DEFAULT_VALUE)
                    result = false;
                else
                    result = true;
            }

            return result;
        }

        private void BindScalesList()
        {
            using (var context = new PrisarixMobileContext(DatabasePath))
            {
                tripScales = TripScalesRepository
                            .Search(ts => ts.TripId.Equals(TripId), context)
                            .ToList();
                if (tripScales.Any())
                {
                    scalesDatasource = tripScales.Select(x => new DropDownListItem { Key = x.CheckPointId, Value = x.CheckPointName }).ToList();
                    // The placeholder is inserted at index 0, so spinner positions map one-to-one
                    // onto scalesDatasource.
                    scalesDatasource.Insert(0, DefaultItem);
                }
            }
        }

        public void SetScalesInDropDownList()
        {
            List<string> items = scalesDatasource.Select(x => x.Value).ToList();
            ArrayAdapter adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, items.ToList());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            ddlScales.Adapter = adapter;
        }

        public override void OnBackPressed()
        {
            // Leaves only when the helper decides the back button was pressed twice in close
            // succession, measured from lastPressTime.
            if (AndroidHelper.ClickedtheBackButtonTwiceToExit(this, this.lastPressTime))
                base.OnBackPressed();
            // The timestamp is refreshed on every press so the next press measures from this one.
            this.lastPressTime = System.DateTime.Now; ;
        }

        private void CreateDirectoryForPictures()
        {
            // Photos are written to the DCIM camera folder. Only the zip folder is created here.
            photoFolderPath = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim).Path, "camera");
            zipFolderPath = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim).Path, GetString(Resource.String.folder_MaintenanceRegister));
            if (!System.IO.Directory.Exists(zipFolderPath))
                System.IO.Directory.CreateDirectory(zipFolderPath);
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                if (resultCode.Equals(Result.Ok))
                {
                    // currentImagePath is the path chosen when the camera was launched. It is
                    // recorded only when the camera reports success.
                    this.images.Add(currentImagePath);
                    txtTakenPhotoCount.Text = this.images.Count().ToString();
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Info("DeliveryTestActivity", ex.Message);
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Short);
            }
        }
        private bool IsValidFormFields(out string errorMessage)
        {
            bool isValid = true;
            errorMessage = string.Empty;

            if (this.ScaleId.Equals(DEFAULT_VALUE))
            {
                errorSpinnerTextView.Text = "Debe seleccionar una escala.";
                errorSpinnerTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorSpinnerTextView.Text = "";
                errorSpinnerTextView.Visibility = ViewStates.Gone;
            }

            if (!IsMachineValid(out errorMessage))
            {
                errorMachineTextView.Text = errorMessage;
                errorMachineTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorMachineTextView.Text = "";
                errorMachineTextView.Visibility = ViewStates.Gone;
            }

            if (!IsStartDateValid(out errorMessage))
            {
                errorStartDateTextView.Text = errorMessage;
                errorStartDateTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorStartDateTextView.Text = "";
                errorStartDateTextView.Visibility = ViewStates.Gone;
            }

            if (!IsStartTimeValid(out errorMessage))
            {
                errorStartTimeTextView.Text = errorMessage;
                errorStartTimeTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorStartTimeTextView.Text = "";
                errorStartTimeTextView.Visibility = ViewStates.Gone;
            }

            if (!IsEndDateValid(out errorMessage))
            {
                errorEndDateTextView.Text = errorMessage;
                errorEndDateTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorEndDateTextView.Text = "";
                errorEndDateTextView.Visibility = ViewStates.Gone;
            }

            if (!IsEndTimeValid(out errorMessage))
            {
                errorEndTimeTextView.Text = errorMessage;
                errorEndTimeTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorEndTimeTextView.Text = "";
                errorEndTimeTextView.Visibility = ViewStates.Gone;
            }

            if (!IsDatesValid(out errorMessage))
            {
                errorDateTimeTextView.Text = errorMessage;
                errorDateTimeTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorDateTimeTextView.Text = "";
                errorDateTimeTextView.Visibility = ViewStates.Gone;
            }

            if (!IsPhotoCountValid(out errorMessage))
            {
                errorPhotosTextView.Text = errorMessage;
                errorPhotosTextView.Visibility = ViewStates.Visible;
                isValid = false;
            }
            else
            {
                errorPhotosTextView.Text = "";
                errorPhotosTextView.Visibility = ViewStates.Gone;
            }

            return isValid;
        }

        private bool IsStartDateValid(out string errorMessage)
        {
            var isValid = false;
            errorMessage = string.Empty;

            if (string.IsNullOrEmpty(btnStartDate.Text) || btnStartDate.Text == "Fecha")
            {
                errorMessage = "Debe ingresar una fecha de inicio.";
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        private bool IsStartTimeValid(out string errorMessage)
        {
            var isValid = false;
            errorMessage = string.Empty;

            if (string.IsNullOrEmpty(btnStartTime.Text) || btnStartTime.Text == "Hora")
            {
                errorMessage = "Debe ingresar una hora de inicio.";
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        private bool IsEndDateValid(out string errorMessage)
        {
            var isValid = false;
            errorMessage = string.Empty;

            if (string.IsNullOrEmpty(btnEndDate.Text) || btnEndDate.Text == "Fecha")
            {
                errorMessage = "Debe ingresar una fecha de finalización.";
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        private bool IsEndTimeValid(out string errorMessage)
        {
            var isValid = false;
            errorMessage = string.Empty;

            if (string.IsNullOrEmpty(btnEndTime.Text) || btnEndTime.Text == "Hora")
            {
                errorMessage = "Debe ingresar una hora de finalización.";
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        private bool IsDatesValid(out string errorMessage)
        {
            var isValid = false;
            errorMessage = string.Empty;

            // If either combined value is missing, the result is invalid with an empty message.
            // The date and time checks above report the specific missing field.
            if (startDateTime.HasValue && endDateTime.HasValue)
            {
                if (startDateTime < endDateTime)
                {
                    isValid = true;
                }
                else
                {
                    errorMessage = "La fecha final debe ser mayor a la inicial.";
                }
            }

            return isValid;
        }

        private bool IsMachineValid(out string errorMessage)
        {
            bool isValid = false;
            errorMessage = string.Empty;

            if (string.IsNullOrEmpty(txtMachine.Text))
            {
                errorMessage = "Debe ingresar el Id de la máquina.";
            }
            else
                isValid = true;

            return isValid;
        }

        private bool IsPhotoCountValid(out string errorMessage)
        {
            bool isValid = false;
            errorMessage = string.Empty;
            // Counts photos selected in the grid, not photos taken. The value comes from the
            // counter text that GvPhotos_ItemClick keeps up to date.
            var _selectedPhotoCount = Convert.ToDouble(txtSelectedPhotoCount.Text, CultureInfo.InvariantCulture);

            // The valid range is inclusive: 7 to 10 selected photos pass, 6 or 11 fail with the
            // matching message.
            if (_selectedPhotoCount >= MINIMUM_QUANTITY_PHOTO_VALUE && _selectedPhotoCount <= MAXIMUM_QUANTITY_PHOTO_VALUE)
            {
                isValid = true;
            }
            else if(_selectedPhotoCount < MINIMUM_QUANTITY_PHOTO_VALUE)
            {
                errorMessage = $"Debe seleccionar mínimo {MINIMUM_QUANTITY_PHOTO_VALUE} fotos";
            }
            else
            {
                errorMessage = $"Debe seleccionar máximo {MAXIMUM_QUANTITY_PHOTO_VALUE} fotos";
            }
            return isValid;
        }

        private void TextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            (sender as TextView).Error = null;
        }

        private void BtnSendForm_Click(object sender, EventArgs e)
        {
            var errorMessage = string.Empty;

            if (IsValidFormFields(out errorMessage))
            {
                // Every check clears errorMessage when it passes, so after a valid form this holds
                // the last check's empty message.
                if (string.IsNullOrEmpty(errorMessage))
                    LayoutHelper.ShowConfirm(this, GetString(Resource.String.question_SendForm), this, null, GetString(Resource.String.register_HeaderRegister), "Si", "No");
                else
                    LayoutHelper.ShowConfirm(this, errorMessage, this, null, GetString(Resource.String.register_HeaderRegister), "Si", "No");
            }
            else
                LayoutHelper.ShowAlert(this, GetString(Resource.String.validation_CompleteFields), "");
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            try
            {
                AlertDialog.Show();

                // The save and upload run off the UI thread. The dialog and the finish step are
                // posted back through mHandler.
                Task.Run(async () =>
                {
                    if (which.Equals((int)DialogButtonType.Positive))
                    {
                        // If the save's own upload fails, the state is already RetryShipping when
                        // this check runs, so one "Si" press can make two upload attempts in a
                        // row.
                        if (fileUploaded.Equals(StatusSend.WithoutSending))
                            await SendFormData();
                        if (fileUploaded.Equals(StatusSend.RetryShipping))
                            await UploadZipFile();
                    }
                    // "No" only changes state during a retry prompt, and leads TryFinish to show
                    // the cannot-be-sent alert. A "No" on the first confirmation leaves the state
                    // unchanged.
                    if (which.Equals((int)DialogButtonType.Negative) && fileUploaded.Equals(StatusSend.RetryShipping))
                        fileUploaded = StatusSend.DiscardShippin;
                }).ContinueWith(i =>
                {
                    mHandler.Post(() =>
                    {
                        if (i.IsFaulted)
                            LayoutHelper.ShowAlert(this, i.Exception.GetBaseException().Message, string.Empty);
                        TryFinish();
                        AlertDialog.Dismiss();
                    });
                });

            }
            catch (AggregateException ae)
            {
                foreach (var e in ae.Flatten().InnerExceptions)
                {
                    Android.Util.Log.Info("DeliveryTestActivity", e.Message);
                }
            }
        }

        private async Task SendFormData()
        {
            string jsonForm = GetJsonFormData();
            if (!string.IsNullOrEmpty(jsonForm))
            {
                await SaveFormData(jsonForm);
            }
        }

        private async Task SaveFormData(string jsonForm)
        {
            // DateTimeDataForm is set in GetJsonFormData, so that method must run first. rowKey
            // and the zip name then share the timestamp that is embedded in the JSON's
            // PhotosFileUrl.
            rowKey = this.DateTimeDataForm.ToString(DATE_FORMAT);
            zipFileName = $"{FormId}-{rowKey}.zip";
            // The zip contains the photos selected in the grid, the 7 to 10 that IsPhotoCountValid
            // checked, not every photo taken in this session.
            zipFilePath = FileHelper.ZipCreate(zipFolderPath, zipFileName, this.selectedImages);
            try
            {
                // StatusCode 0 is the value stored for a form just saved on the device.
                var formData = new FormDataInfo()
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = rowKey,
                    JsonFormData = jsonForm,
                    StatusCode = 0,
                    SaveDate = DateTimeDataForm
                };
                // The local row is written before the upload, so it exists even when the upload
                // fails.
                FormDataRepository.Create(formData);
                await UploadZipFile();
            }
            catch (WebException)
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.error_CannotConnect), string.Empty);
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, string.Empty);
            }
        }
        private string GetJsonFormData()
        {
            List<RadioGroup> lstRdGroups = TableLayoutHelper.GetRadioGroups(tlContent);
            // Captured once per send. It is the single source for SaveDate, the row key and the
            // zip name.
            DateTimeDataForm = DateTimeUtil.GetLocalDateTime();
            string datePrefix = this.DateTimeDataForm.ToString(DATE_FORMAT);
            string enfileBaseUrl = "https://files-storage.example/maintenance-register-files/";
            // Built the same way as zipFileName in SaveFormData, so the URL stored in the form
            // names the blob that UploadZipFile sends. For example, FormId 23 gives "23-" followed
            // by the 14-digit yyyyMMddHHmmss stamp and ".zip".
            string zipFileName = $"{FormId}-{datePrefix}.zip";
            string enfileUrl = enfileBaseUrl + zipFileName;
            return JsonHelper.Serialize(new MaintenanceRegister 
                {
                    DeviceId = $"{txtMachine.Text}",
                    Latitude = this.Latitude,
                    Longitude = this.Longitude,
                    Altitude = this.Altitude,
                    StartTime = startDateTime.Value,
                    EndTime = endDateTime.Value,
                    PhotosFileUrl = enfileUrl,
                    UserId = Convert.ToInt32(this.DriverId, CultureInfo.InvariantCulture), 
                    UserName = this.DriverName,
                    ScaleId = this.ScaleId,
                    ScaleName = this.ScaleName,
                    MachineCleaning = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "ExternalClean", lstRdGroups)),
                    InternalWallCleaning = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "InternalClean", lstRdGroups)),
                    RobotCleaning = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "RobotClean", lstRdGroups)),
                    WaterContainerCleaning = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "DischargeWater", lstRdGroups)),
                    WaterRefill = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "LoadCleanWater", lstRdGroups)),
                    SuggarRefill = TableLayoutHelper.RadioButtonIsChecked(TableLayoutHelper.GetValueByTagForRadioButton(this, "AddSugar", lstRdGroups)),
                    Comments = txtComment.Text,
                    SaveDate = DateTimeDataForm
                });
        }
        private void SaveFormDataInBuffer(FormDataInfo formData)
        {
            FormDataRepository.Create(formData);
        }
        private async Task UploadZipFile()
        {
            try
            {
                await new BlobStorageService("STORAGE_ACCOUNT_NAME", "STORAGE_ACCESS_KEY", "maintenance-register-files").UploadFileAsync(zipFilePath, zipFileName);
                // Only a completed upload marks the form as sent.
                fileUploaded = StatusSend.Sent;
            }
            catch (Exception)
            {
                // Any failure, network or otherwise, leaves the form saved locally and offers a
                // retry of the zip upload alone.
                fileUploaded = StatusSend.RetryShipping;
            }
        }

        /// <summary>
        /// Maps the upload state to the next dialog. Sent and DiscardShippin close the activity
        /// through AlertAction, while RetryShipping asks again and returns to OnClick.
        /// </summary>
        private void TryFinish()
        {
            if (fileUploaded.Equals(StatusSend.Sent))
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.InformationSent), GetString(Resource.String.register_HeaderRegister));
            if (fileUploaded.Equals(StatusSend.DiscardShippin))
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.error_InformationCannotBeSent), GetString(Resource.String.error_InformationCannotBeSent));
            if (fileUploaded.Equals(StatusSend.RetryShipping))
                LayoutHelper.ShowConfirm(this, GetString(Resource.String.question_SendFile), this, this, string.Empty, "Si", "No");
        }
        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            Finish();
        }

        public void OnLocationChanged(Location location)
        {
            // Stored as float, so each coordinate keeps about seven significant digits.
            this.Latitude = (float)location.Latitude;
            this.Longitude = (float)location.Longitude;
            this.Altitude = (float)location.Altitude;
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

        private void StartRequestLocation()
        {
            // A single fix is requested. Latitude, Longitude and Altitude stay 0 until it arrives.
            GeoInfoHelper.RequestSingleLocation(locationManager, true, this);
        }

        public void Cancel()
        {
        }

        public void Dismiss()
        {
        }
    }
}
