/*
 * Collects delivery photos for the trip stored in session preferences, then zips them, stores a
 * form record and uploads the zip. Captured photo paths build up in Images and tapped grid items
 * in SelectedImages; every later step uses the selection when it has any entries and otherwise all
 * taken photos. Sending runs through the confirm dialog: OnClick runs the work off the UI thread,
 * and the FileUploaded state decides whether to send, retry or discard. TryFinish reads that state
 * and shows the closing alert or a retry prompt. The progress dialog built at start-up is shown
 * while the gallery or the send work runs.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.IO;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using DeliveryTest = Fenrevo.Prisarix.MobileApps.Dto.TripModel.DeliveryTest;
using FileHelper = Fenrevo.Prisarix.MobileApps.DeviceRepository.IO.FileHelper;
using File = Java.IO.File;


namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Handling orientation and screen size changes here keeps the activity from being recreated on
    /// rotation, so the photo lists, CurrentImagePath and FileUploaded survive while the camera is
    /// open.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize, MainLauncher = false, WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustPan)]
    public class DeliveryTestActivity : MenuBarActivity, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Used only as the zero count when checking that at least one photo is chosen.
        /// </summary>
        private const int DEFAULT_VALUE = 0;
        private const int PHOTO_MAX_AMOUNT = 3;
        /// <summary>
        /// Prefixes photo names, zip names and the trip id, and is stored as both FormId and
        /// Partitionkey of the saved record.
        /// </summary>
        private readonly int FORM_ID = 13;
        private readonly string DATE_FORMAT = "yyyyMMddHHmmss";

        private EditText txtDriver;
        private EditText txtVehicle;
        private EditText txtDeparture;
        private EditText txtArrival;
        private EditText txtArrivalDate;
        private TextView txtSelectedPhotoCount;
        private TextView txtTakenPhotoCount;
        private ImageButton btnPhoto;
        private ImageButton btnGallery;
        private Button btnSend;
        private GridView gvPhotos;
        /// <summary>
        /// Full paths of captured photos, in capture order, appended only when the camera returns
        /// OK.
        /// </summary>
        private List<string> Images = new List<string>();
        /// <summary>
        /// Tag strings of the grid items the driver tapped; an entry is added on the first tap and
        /// removed on the next.
        /// </summary>
        private List<string> SelectedImages = new List<string>();

        private TripInfoRepository _TripInfoRepository;
        [ThreadStatic]
        private FormDataRepository _FormDataRepository;

        /// <summary>
        /// Created on first access with the database path read from preferences at that moment,
        /// then reused.
        /// </summary>
        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == default)
                {
                    _TripInfoRepository = new TripInfoRepository(DataBasePath);
                }

                return _TripInfoRepository;
            }
        }

        public FormDataRepository FormDataRepository
        {
            get
            {
                if (_FormDataRepository == default)
                {
                    _FormDataRepository = new FormDataRepository(DataBasePath);
                }

                return _FormDataRepository;
            }
        }

        private string DataBasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
        private string DriverName => SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
        private string UserName => SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
        private string Vehicle => SharedPreferencesHelper.Get(SessionKeys.VehicleName, "SessionData");
        /// <summary>
        /// Read and converted on every access; Convert.ToInt32 turns a null string into 0 and
        /// throws on text that is not a number.
        /// </summary>
        private int SelectedTrip => Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
        private AlertDialog AlertDialog { get; set; }
        public DeleveryTestAdapter PhotoAdapter { get; private set; }

        private string IdForTrip;
        private string PhotoFolderPath;
        private string CurrentImagePath;
        private TripInfo TripInfo { get; set; }

        private string ZipFolderPath;
        private string RowKey;
        private string ZipFileName;
        private string ZipFilePath;
        /// <summary>
        /// Drives the send flow: OnClick sends only in WithoutSending, retries in RetryShipping and
        /// a No answer turns RetryShipping into DiscardShippin; TryFinish shows the matching
        /// message.
        /// </summary>
        private StatusSend FileUploaded;

        /// <summary>
        /// Created with the activity on the UI thread, so Post runs its work back on that thread.
        /// </summary>
        Handler mHandler = new Handler();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            AndroidHelper.ValidatedPermission(Permissions, this);
            RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.activity_delivery_test);

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // Checked before any view, folder or dialog is set up, so a missing trip closes the
            // activity with only a toast.
            if (!HasTripId())
            {
                LayoutHelper.ShowToast(this, "Debe seleccionar un viaje...", ToastLength.Short);
                Finish();
                return;
            }

            InitializeComponents();
        }

        private void InitializeComponents()
        {
            HeaderTitle = Resources.GetString(Resource.String.delivery_test_title);
            InitializeHeaderComponents();

            CreateDirectoryForPictures();
            // The trip id is FORM_ID, a dash and the current time in yyyyMMddHHmmss, so "13-" plus
            // 14 digits; photo names extend it.
            IdForTrip = $"{FORM_ID}-{DateTime.Now.ToString(DATE_FORMAT)}";

            txtDriver = FindViewById<EditText>(Resource.Id.txtDriver);
            txtVehicle = FindViewById<EditText>(Resource.Id.txtVehicle);
            txtDeparture = FindViewById<EditText>(Resource.Id.txtDeparture);
            txtArrival = FindViewById<EditText>(Resource.Id.txtArrival);
            txtArrivalDate = FindViewById<EditText>(Resource.Id.txtArrivalDate);
            btnPhoto = FindViewById<ImageButton>(Resource.Id.btnPhoto);
            btnGallery = FindViewById<ImageButton>(Resource.Id.btnGallery);
            btnSend = FindViewById<Button>(Resource.Id.btnSend);
            gvPhotos = FindViewById<GridView>(Resource.Id.gvPhotos);
            txtSelectedPhotoCount = FindViewById<TextView>(Resource.Id.txtSelectedPhotoCount);
            txtTakenPhotoCount = FindViewById<TextView>(Resource.Id.txtTakenPhotoCount);

            gvPhotos.ItemClick += GvPhotos_ItemClick;
            btnPhoto.Click += BtnPhoto_Click;
            btnGallery.Click += BtnGallery_Click;
            btnSend.Click += BtnSend_Click;

            BindInfo();

            // One progress dialog is built here and shared by the gallery toggle and the send
            // flow, which show and dismiss it.
            View view = LayoutInflater.FromContext(this).Inflate(Resource.Layout.progress_horizontal, null);
            view.FindViewById<TextView>(Resource.Id.txtTitle).Text = GetString(Resource.String.gallery_search_progress_message);
            AlertDialog = LayoutHelper.ShowProgressDialog(this, view);
        }

        /// <summary>
        /// Toggles the photo grid; the adapter is created only the first time the grid is shown and
        /// holds the Images list itself.
        /// </summary>
        private void BtnGallery_Click(object sender, EventArgs e)
        {
            AlertDialog.Show();

            Task.Factory.StartNew(() =>
            {
                mHandler.Post(() =>
                {
                    if (gvPhotos.Visibility.Equals(ViewStates.Gone))
                    {
                        gvPhotos.Visibility = ViewStates.Visible;

                        if (PhotoAdapter == null)
                        {
                            PhotoAdapter = new DeleveryTestAdapter(this, Images);
                            gvPhotos.Adapter = PhotoAdapter;

                            // Leaves only the posted lambda; the continuation still dismisses the
                            // progress dialog.
                            return;
                        }
                    }
                    else
                    {
                        gvPhotos.Visibility = ViewStates.Gone;
                    }
                });
            }).ContinueWith((i) =>
            {
                mHandler.Post(() =>
                {
                    AlertDialog.Dismiss();
                });
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void GvPhotos_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The item view's Tag string identifies the photo, so selection is tracked by that
                // string rather than by grid position.
                var image = (ImageView)e.View;

                if (!SelectedImages.Any((x) => x.Equals(image.Tag.ToString())))
                {
                    SelectedImages.Add(image.Tag.ToString());
                    image.SetBackgroundColor(Color.DeepSkyBlue);
                }
                else
                {
                    SelectedImages.Remove(image.Tag.ToString());
                    image.SetBackgroundColor(Color.ParseColor("#FFFAFAFA"));
                }

                txtSelectedPhotoCount.Text = SelectedImages.Count().ToString();
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Short);
            }
        }

        /// <summary>
        /// Only valid input reaches the confirm dialog, whose Yes and No buttons come back to
        /// OnClick through this activity.
        /// </summary>
        private void BtnSend_Click(object sender, EventArgs e)
        {
            var isValidInfo = IsValidInfo(out string message);

            if (isValidInfo)
            {
                LayoutHelper.ShowConfirm(this, GetString(Resource.String.delivery_test_send_alert_message), this, null, GetString(Resource.String.delivery_test_title), "Si", "No");
            }
            else
            {
                LayoutHelper.ShowAlert(this, message, "");
            }
        }

        /// <summary>
        /// RowKey and the zip name share one timestamp, so record and zip pair up as
        /// "13-&lt;RowKey&gt;.zip". The record is stored with StatusCode WithoutSending before the
        /// upload, and the upload result changes only FileUploaded.
        /// </summary>
        private async Task SendData()
        {
            var localDateTime = DateTimeUtil.GetLocalDateTime();
            RowKey = localDateTime.ToString(DATE_FORMAT);
            ZipFileName = $"{FORM_ID}-{RowKey}.zip";
            ZipFilePath = FileHelper.ZipCreate(ZipFolderPath, ZipFileName, SelectedImages.Any() ? SelectedImages : Images);

            var formData = new FormDataInfo()
            {
                FormId = FORM_ID,
                Partitionkey = FORM_ID.ToString(),
                RowKey = RowKey,
                JsonFormData = BuildFormData(localDateTime),
                SaveDate = localDateTime,
                StatusCode = (int)StatusSend.WithoutSending
            };

            SaveFormDataInBuffer(formData);

            await UploadZipFile();
        }

        /// <summary>
        /// Called on the UI thread after the background send work; states other than Sent,
        /// DiscardShippin and RetryShipping show nothing and leave the activity open.
        /// </summary>
        private void TryFinish()
        {
            if (FileUploaded.Equals(StatusSend.Sent))
            {
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.delivery_test_send_message), GetString(Resource.String.delivery_test_send_message));
            }

            if (FileUploaded.Equals(StatusSend.DiscardShippin))
            {
                LayoutHelper.ShowAlert(this, AlertAction, GetString(Resource.String.delivery_test_discard_shipping_message), GetString(Resource.String.delivery_test_discard_shipping_message));
            }

            if (FileUploaded.Equals(StatusSend.RetryShipping))
            {
                // Passes this activity as a second listener where the send confirm passes null, so
                // a No answer can also reach OnClick and there become DiscardShippin.
                LayoutHelper.ShowConfirm(this, GetString(Resource.String.activity_operation_modifified_retry_send), this, this, "", "Si", "No");
            }
        }

        private bool IsValidInfo(out string message)
        {
            message = string.Empty;
            var isValid = true;

            var images = Images;

            if (SelectedImages.Any())
            {
                // When any photo is selected, only the selection is checked here, zipped and
                // counted in PhotosNumber; with no selection every taken photo is used.
                images = SelectedImages;
            }

            // The two checks cannot both fail: for example, four taken and two selected checks two
            // and passes, while four taken and none selected fails the limit.
            if (images.Count == DEFAULT_VALUE)
            {
                isValid = false;
                message = GetString(Resource.String.delivery_test_photo_required);
            }

            // The limit of three is checked only here, after the choice above, so a driver may take
            // or select more and is blocked only at send time.
            if (images.Count() > PHOTO_MAX_AMOUNT)
            {
                isValid = false;
                message = GetString(Resource.String.delivery_test_max_photo);
            }

            return isValid;
        }

        /// <summary>
        /// Starts the camera with an output file, so the photo is written to CurrentImagePath and
        /// the result intent carries no image data.
        /// </summary>
        private void BtnPhoto_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The file name suffix is the current count of taken photos, so each capture gets
                // a new name.
                var imageName = $"{IdForTrip}-{Images.Count()}.jpg";
                CurrentImagePath = System.IO.Path.Combine(PhotoFolderPath, imageName);
                Android.Net.Uri photoURI;

                if ((int)Build.VERSION.SdkInt >= ((int)Android.OS.BuildVersionCodes.N))
                {
                    photoURI = FileProvider.GetUriForFile(this, "com.triptracker.fileprovider", new File(CurrentImagePath));
                }
                else
                {
                    photoURI = Android.Net.Uri.FromFile(new File(CurrentImagePath));
                }

                var intent = new Intent(MediaStore.ActionImageCapture)
                    .PutExtra(MediaStore.ExtraOutput, photoURI);

                // OnActivityResult does not check request code 1 and treats any OK result as a new
                // photo at CurrentImagePath.
                this.StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
                Log.Info("DeliveryTestActivity", ex.Message);
            }
        }

        private void BindInfo()
        {
            // The context is disposed right after the lookup; TripInfo stays null when no stored
            // trip has the selected id, and the fields stay empty.
            using (var context = new PrisarixMobileContext(DataBasePath))
            {
                TripInfo = TripInfoRepository.Search(x => x.TripId.Equals(SelectedTrip), context).FirstOrDefault();
            }

            if (TripInfo != default)
            {
                txtDriver.Text = DriverName;
                txtVehicle.Text = Vehicle;
                txtArrival.Text = TripInfo.ArrivalPointName;
                txtDeparture.Text = TripInfo.DeparturePointName;
                txtArrivalDate.Text = TripInfo.ProgrammedArrivalTime.ToString();
            }
        }

        /// <summary>
        /// Driver, vehicle, fleet and trip data come from TripInfo, so BindInfo must have found a
        /// trip first; PhotosNumber follows the same selection-or-all rule as the zip.
        /// </summary>
        private string BuildFormData(DateTime saveDate)
        {
            var formData = new DeliveryTest
            {
                Username = UserName,
                DriverDocument = TripInfo.DriverIdentification,
                DriverFullName = TripInfo.DriverFullName,
                VehicleId = TripInfo.VehicleId,
                VehicleName = TripInfo.VehicleName,
                FleetName = TripInfo.FleetName,
                FleetId = TripInfo.FleetId,

                TripTypeId = TripInfo.TripTypeId,
                TripTypeName = TripInfo.TripTypeName,
                TripArrivalId = TripInfo.ArrivalPointId,
                TripArrivalName = TripInfo.ArrivalPointName,
                TripDepartureId = TripInfo.DeparturePointId,
                TripDepartureName = TripInfo.DeparturePointName,
                TripPTA = TripInfo.ProgrammedArrivalTime,
                TripPTD = TripInfo.ProgrammedDepartureTime,

                SaveDate = saveDate,
                PhotosNumber = (SelectedImages.Any() ? SelectedImages : Images).Count()
            };

            return JsonHelper.Serialize(formData);
        }

        private void SaveFormDataInBuffer(FormDataInfo formData)
        {
            FormDataRepository.Create(formData);
        }

        private async Task UploadZipFile()
        {
            try
            {
                // Any failure in building the service or uploading sets RetryShipping instead of
                // throwing, so OnClick can offer another try.
                var storageBlob = new BlobStorageService("<STORAGE_ACCOUNT_NAME>", "<STORAGE_ACCOUNT_KEY>", "delivery-test-files");

                await storageBlob.UploadFileAsync(ZipFilePath, ZipFileName);

                FileUploaded = StatusSend.Sent;
            }
            catch (Exception)
            {
                FileUploaded = StatusSend.RetryShipping;
            }
        }

        /// <summary>
        /// Used as the OK action of the final alerts: opens the trips screen and closes this one.
        /// </summary>
        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            var intent = new Intent(this, typeof(TripsScalesActivity));
            this.StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        /// Returns false both when the stored id is 0 or missing and when it cannot be parsed as a
        /// number.
        /// </summary>
        private bool HasTripId()
        {
            bool hasTripId = false;

            try
            {
                if (SelectedTrip != 0)
                {
                    hasTripId = true;
                }
            }
            catch (Exception)
            {
                hasTripId = false;
            }

            return hasTripId;
        }

        private void CreateDirectoryForPictures()
        {
            // Photos go to the public DCIM camera folder, which is not created here; only the zip
            // folder is created when missing.
            PhotoFolderPath = System.IO.Path.Combine(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDcim).Path, "camera");
            ZipFolderPath = System.IO.Path.Combine(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDcim).Path, GetString(Resource.String.gallery_delivery_test_folder));

            if (!System.IO.Directory.Exists(ZipFolderPath))
            {
                System.IO.Directory.CreateDirectory(ZipFolderPath);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Only an OK result records the path, so a cancelled capture leaves the list and
                // the counter unchanged.
                if (resultCode.Equals(Result.Ok))
                {
                    Images.Add(CurrentImagePath);
                    this.txtTakenPhotoCount.Text = Images.Count().ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Info("DeliveryTestActivity", ex.Message);
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Short);
            }
        }

        /// <summary>
        /// Handles both the send confirm and the retry prompt; the work runs on a pool thread and
        /// the result is shown back on the UI thread.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            try
            {
                AlertDialog.Show();

                Task.Run(async () =>
                {
                    if (which.Equals((int)DialogButtonType.Positive))
                    {
                        if (FileUploaded.Equals(StatusSend.WithoutSending))
                        {
                            await SendData();
                        }

                        // Also runs in the same pass after a failed first upload in SendData, so
                        // one Yes gives the upload a second attempt.
                        if (FileUploaded.Equals(StatusSend.RetryShipping))
                        {
                            await UploadZipFile();
                        }
                    }

                    if (which.Equals((int)DialogButtonType.Negative))
                    {
                        if (FileUploaded.Equals(StatusSend.RetryShipping))
                        {
                            FileUploaded = StatusSend.DiscardShippin;
                        }
                    }
                })
                .ContinueWith((i) => mHandler.Post(() =>
                          {
                              if (i.IsFaulted)
                              {
                                  foreach (var ex in i.Exception.Flatten().InnerExceptions)
                                  {
                                      Log.Info("DeliveryTestActivity", ex.Message);
                                  }

                                  LayoutHelper.ShowAlert(this, i.Exception.GetBaseException().Message, "");
                              }
                              else
                              {
                                  TryFinish();
                              }

                              AlertDialog.Dismiss();
                          }));
            }
            catch (AggregateException aex)
            {
                foreach (var ex in aex.Flatten().InnerExceptions)
                {
                    Log.Info("DeliveryTestActivity", ex.Message);
                }
            }
        }
    }
}
