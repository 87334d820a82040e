/*
 * Runs an Android screen for recording a milk pickup at a farm during the trip selected earlier in
 * the session. OnCreate continues only when the session preferences hold a selected trip id.
 * InitializeComponents then reads driver data from preferences, looks up the trip in the local
 * database, fills the farm spinner from a form data source, wires the input handlers and requests
 * one location fix. Send validates every field, serializes a pickup entry with the latest
 * coordinates, posts it to the server, keeps it locally only on a non-empty reply, appends to a
 * capped log in preferences, and returns to trip selection. The chosen farm is kept in preferences
 * so OnStart can restore it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.AppFacade.Trips;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using static Android.Widget.AdapterView;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Declaring screen size and orientation changes means a rotation does not recreate the
    /// activity, so typed values, switch states and the fetched coordinates survive it.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan | Android.Views.SoftInput.StateHidden)]
    public class WzPickingMilkActivity : MenuBarActivity, ILocationListener
    {
        #region Properties
        /// <summary>
        /// Passed to the repository to load the farm list, and the application id is sent with each
        /// form to the server.
        /// </summary>
        private readonly int FIELD_ESTATES_DATASOURCE_ID = 107;
        private readonly int APPLICATION_ID = 11;
        /// <summary>
        /// Gives a fixed-width 14-digit text key, so keys built from it sort in time order as plain
        /// strings.
        /// </summary>
        private readonly string DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Labels written into each milk log entry's LogState.
        /// </summary>
        private readonly string LOG_STATE_SENDED_TEXT = "Enviado";
        private readonly string LOG_STATE_PENDING_TEXT = "Pendiente";

        TextView lblDriverName;
        TextView lblVehicleName;
        TextView lblTripScaleName;
        Spinner ddlFarms;
        Switch swAgitator;
        Switch swQuality;
        EditText txtQuantity;
        EditText txtTemperature;

        EditText txtRuleMasure;
        Button btnSendData;
        ImageButton btnQRCode;

        /// <summary>
        /// These mirror the two switches, start as false and change only through their click
        /// handlers.
        /// </summary>
        bool SampleQuality;
        bool AgitatorOn;
        /// <summary>
        /// Used as the form id and, as the text "10", as the partition key of each saved form.
        /// </summary>
        private int FormId
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Each repository here is created on first access, and all of them open the same
        /// DatabasePath file.
        /// </summary>
        private DataFormFieldListItemRepository _DataFormFieldListItemRepository;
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

        /// <summary>
        /// Initialized with the activity and used both to request the single fix and to stop
        /// updates when the screen closes.
        /// </summary>
        LocationManager LocationManager = Application.Context.GetSystemService(Context.LocationService) as LocationManager;

        [ThreadStatic]
        private FormDataRepository _FormDataRepository;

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
        private TripInfoRepository _TripInfoRepository;
        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == null)
                {
                    _TripInfoRepository = new TripInfoRepository(DatabasePath);
                }
                return _TripInfoRepository;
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

        /// <summary>
        /// Checked in OnCreate before any location request, since StartRequestLocation needs one of
        /// these grants.
        /// </summary>
        public override string[] Permissions
        {
            get
            {
                if (this._permissions == null)
                    this._permissions = new string[] {
          Android.Manifest.Permission.AccessCoarseLocation,
          Android.Manifest.Permission.AccessFineLocation
        };
                return this._permissions;
            }
        }

        private PrisarixServiceClient _PrisarixServiceClient;
        private PrisarixServiceClient PrisarixServiceClient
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
        /// Session values are read from the "SessionData" preferences on every access rather than
        /// cached.
        /// </summary>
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

        /// <summary>
        /// Single database file in the personal folder; the repositories and the context in
        /// GetTripsByUserName all use it.
        /// </summary>
        private string DatabasePath
        {
            get
            {
                return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "PrisarixTripTrackerDb.db3");
            }
        }

        /// <summary>
        /// Filled by GetDriverInfo from preferences.
        /// </summary>
        public int DriverId { get; set; }
        public string DriverName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
            }
        }

        public int DriverDocument { get; set; }

        public string FarmName { get; set; }
        public int FarmId { get; set; }

        public int VehicleId
        {
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, "SessionData");
            }
        }

        public string VehicleName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.VehicleName, "SessionData");
            }
        }

        /// <summary>
        /// Set by HasTripId from the session's selected trip; GetTripsByUserName searches by it.
        /// </summary>
        public int TripId { get; set; }

        public TripInfo TripInfo { get; set; }

        public DateTime SaveDate { get; set; }

        /// <summary>
        /// Both stay 0 until OnLocationChanged runs, so a save made before the first fix sends 0,0.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        #endregion

        /// <summary>
        /// Spinner positions map one-to-one onto this list, because the adapter is built from its
        /// values in the same order.
        /// </summary>
        List<DropDownListItem> ListFarms = new List<DropDownListItem>();

        #region Methods
        /// <summary>
        /// Without a selected trip only the alert is shown; no views are bound or handlers wired,
        /// so ddlFarms stays null and OnStart skips the restore.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            AndroidHelper.ValidatedPermission(Permissions, this);

            SetContentView(Resource.Layout.WzPickingMilkPage);
            if (HasTripId())
            {
                InitializeComponents();
                return;
            }
            LayoutHelper.ShowAlert(this, "Debe seleccionar un viaje...", "");
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Reselects the farm remembered from an earlier selection, such as before the screen
            // was left, in this session. Nothing is remembered on the first opening or after a save.
            var selectedQr = JsonHelper.Deserialize<DropDownListItem>(SharedPreferencesHelper.Get(SessionKeys.ItemSelected, "SessionData") ?? string.Empty);
            if (selectedQr != null && ddlFarms != null)
            {
                // FindIndex yields -1 when the remembered key is not in the current list.
                var pos = ListFarms.FindIndex(e => e.Key == selectedQr.Key);
                // Posting defers the selection to the UI thread's queue, so it runs after the
                // adapter set in OnCreate is in place.
                ddlFarms.Post(() =>
                {
                    ddlFarms.SetSelection(pos);
                });
            }
        }

        void InitializeComponents()
        {
            HeaderTitle = Resources.GetString(Resource.String.PickingMilkTitle);
            InitializeHeaderComponents();

            lblDriverName = FindViewById<TextView>(Resource.Id.lblDriverName);
            lblVehicleName = FindViewById<TextView>(Resource.Id.lblVehicleName);
            lblTripScaleName = FindViewById<TextView>(Resource.Id.lblTripScaleName);
            ddlFarms = FindViewById<Spinner>(Resource.Id.ddlFarms);
            swAgitator = FindViewById<Switch>(Resource.Id.swAgitator);
            swQuality = FindViewById<Switch>(Resource.Id.swQuality);
            txtQuantity = FindViewById<EditText>(Resource.Id.txtQuantity);
            txtTemperature = FindViewById<EditText>(Resource.Id.txtTemperature);
            txtRuleMasure = FindViewById<EditText>(Resource.Id.txtRuleMasure);

            btnSendData = FindViewById<Button>(Resource.Id.btnSendData);
            btnQRCode = FindViewById<ImageButton>(Resource.Id.btnQRCode);

            // Since this handler is attached before the adapter, the spinner's initial selection
            // also reaches it, filling FarmId and FarmName.
            btnSendData.Click += BtnSendData_Click;
            ddlFarms.ItemSelected += DdlFarms_ItemSelected;
            // Driver info and the trip lookup must run before the labels are filled; TripInfo is
            // null if no stored trip matches TripId, and the vehicle label is then left empty.
            GetDriverInfo();
            TripInfo = GetTripsByUserName();
            BindEstatesList();

            lblVehicleName.Text = TripInfo?.VehicleName;
            // Only the display values go to the adapter; DdlFarms_ItemSelected maps a position
            // back to the key through ListFarms.
            var farms = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem,
                    ListFarms.Select(x => x.Value).ToList());

            ddlFarms.Adapter = farms;
            txtQuantity.TextChanged += TxtQuantity_TextChanged;
            txtTemperature.TextChanged += TxtTemperature_TextChanged;
            txtRuleMasure.TextChanged += TxtRuleMasure_TextChanged;
            swAgitator.Click += SwAgitator_Click;
            swQuality.Click += SwQuality_Click;
            btnQRCode.Click += BtnQRCode_Click;
            // Requested last, after all handlers are wired; the fix arrives through
            // OnLocationChanged.
            StartRequestLocation();
        }


        private void SwQuality_Click(object sender, EventArgs e)
        {
            // On Click the switch has already toggled, so Checked is the new state.
            SampleQuality = (sender as Switch).Checked;
        }

        private void SwAgitator_Click(object sender, EventArgs e)
        {
            AgitatorOn = (sender as Switch).Checked;
        }

        private void TxtRuleMasure_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Marks the dipstick field red when empty or zero; a non-numeric entry is marked red
            // as well.
            if (!string.IsNullOrEmpty(txtRuleMasure.Text) && decimal.TryParse(txtRuleMasure.Text, out var ruleValue) && ruleValue != decimal.Zero)
            {
                txtRuleMasure.SetBackgroundResource(Resource.Drawable.edittext_design);
            }
            else
            {
                txtRuleMasure.SetBackgroundResource(Resource.Drawable.edittext_design_error);
            }
        }

        /// <summary>
        /// Editing quantity or temperature only clears the red marking; their real checks run on
        /// send in ValidFields.
        /// </summary>
        private void TxtTemperature_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            txtTemperature.SetBackgroundResource(Resource.Drawable.edittext_design);
        }

        private void TxtQuantity_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            txtQuantity.SetBackgroundResource(Resource.Drawable.edittext_design);
        }

        void BtnQRCode_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// ValidFields marks every failing field, not only the first, before the save is refused.
        /// </summary>
        private void BtnSendData_Click(object sender, EventArgs e)
        {
            if (!ValidFields())
            {
                return;
            }

            SaveFormData();
        }

        private void DdlFarms_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            ddlFarms.SetBackgroundResource(Resource.Drawable.edittext_design);
            // The position indexes ListFarms directly, relying on the adapter order built in
            // InitializeComponents.
            FarmId = ListFarms.ElementAt(e.Position).Key;
            FarmName = ListFarms.ElementAt(e.Position).Value;
            // The whole item is stored as JSON under ItemSelected, which OnStart reads back and
            // SaveFormData clears.
            SharedPreferencesHelper.Add(SessionKeys.ItemSelected, JsonHelper.Serialize(ListFarms.ElementAt(e.Position)), "SessionData");
        }

        /// <summary>
        /// Appends to ListFarms, so it runs once per InitializeComponents; an empty source leaves
        /// the spinner with no items.
        /// </summary>
        private void BindEstatesList()
        {
            var estates = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(FIELD_ESTATES_DATASOURCE_ID);
            if (estates.Any())
            {
                ListFarms.AddRange(estates);
            }
        }

        private void GetDriverInfo()
        {
            try
            {
                // Convert.ToInt32 turns a missing (null) preference into 0, while non-numeric text
                // throws and ends in the general catch as a toast, with the label left unset.
                DriverId = Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.DriverId, "SessionData"));
                DriverDocument = Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.DriverDocument, "SessionData"));
                lblDriverName.Text = $"{DriverDocument}-{DriverName}";
            }
            catch (WebException)
            {
                LayoutHelper.ShowToast(this, GetString(Resource.String.NoInternetMessage), ToastLength.Short);
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Short);
            }
        }

        /// <summary>
        /// Filters by TripId, not by user; the context exists only for this search, and a trip that
        /// is not found yields null.
        /// </summary>
        private TripInfo GetTripsByUserName()
        {
            TripInfo trip = null;
            using (var _mobileDbContext = new PrisarixMobileContext(DatabasePath))
            {
                trip = TripInfoRepository.Search(x => x.TripId == this.TripId, _mobileDbContext).FirstOrDefault();
            }
            return trip;
        }

        private bool HasTripId()
        {
            bool has = false;
            var tripId = SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData");
            if (!string.IsNullOrEmpty(tripId))
            {
                // A non-empty id that is not numeric throws here, inside OnCreate.
                TripId = Convert.ToInt32(tripId, CultureInfo.InvariantCulture);
                has = true;
            }
            return has;
        }

        private void SaveFormData()
        {
            // The timestamp is UTC moved back a fixed five hours, not the device's time zone; the
            // same value feeds the RowKey and the JSON entry.
            SaveDate = DateTime.UtcNow.AddHours(-5);
            // Two saves within the same second get the same RowKey, because the key has one-second
            // resolution.
            var formData = new FormDataInfo
            {
                FormId = FormId,
                Partitionkey = FormId.ToString(),
                RowKey = SaveDate.ToString(DATE_FORMAT),
                JsonFormData = BuildFormData()
            };
            // The entry is kept in the local repository only when the server returns a non-empty
            // reply. If the send throws, neither the buffer write nor the log entry happens, and
            // the error text is shown instead.
            bool isPending = true;
            try
            {
                var sended = SaveFormDataInServer(formData);
                if (!string.IsNullOrEmpty(sended))
                {
                    SaveFormDataInBuffer(formData);
                    isPending = false;
                }

                SaveMilkCollectLog(formData.JsonFormData, isPending);
            }
            catch (Exception ex)
            {

                LayoutHelper.ShowAlert(this, ex.Message, "");
            }
            finally
            {
                // The finally block runs whether or not the send threw. It shows the saved
                // message, clears the remembered farm so the next opening starts fresh, opens trip
                // selection, stops location updates and closes this screen.
                LayoutHelper.ShowAlert(this, GetString(Resource.String.formSavedMsg), "");

                SharedPreferencesHelper.Add(SessionKeys.ItemSelected, null, "SessionData");
                var tripSelectionActivity = new Intent(this, typeof(TripsScalesActivity));
                StartActivityForResult(tripSelectionActivity, 0);
                GeoInfoHelper.RemoveUpdates(LocationManager, this);
                Finish();
            }
        }

        private void SaveMilkCollectLog(string milkLogData, bool sended)
        {
            // Reads the pickup JSON back as MilkCollection, taking the trip scale name, quantity
            // and save date from it; an empty string writes nothing.
            if (!string.IsNullOrEmpty(milkLogData))
            {
                MilkCollection milkCollection = new MilkCollection();
                milkCollection = JsonHelper.Deserialize<MilkCollection>(milkLogData);
                // The log in preferences keeps the 32 newest entries by SaveDate. For example,
                // with 32 stored and one added, the oldest of the 33 is dropped after the
                // descending sort.
                short logSize = 32;
                string logQuantityMilk = SharedPreferencesHelper.Get(SessionKeys.LogsQuantityMilk, "SessionData");
                List<MilkCollectLog> QuantityMilkLog = new List<MilkCollectLog>();
                if (!string.IsNullOrEmpty(logQuantityMilk))
                {
                    QuantityMilkLog = JsonHelper.Deserialize<List<MilkCollectLog>>(logQuantityMilk);
                }

                var milkCollectionLog = new MilkCollectLog
                {                    
                    TripScaleName = milkCollection.TripScaleName,
                    MilkQuantity = $"{milkCollection.MilkQuantity}L",
                    SaveDate = milkCollection.SaveDate,
                    LogState = sended ? LOG_STATE_SENDED_TEXT : LOG_STATE_PENDING_TEXT
                };
                QuantityMilkLog.Add(milkCollectionLog);
                logQuantityMilk = JsonHelper.Serialize(QuantityMilkLog.OrderByDescending(x => x.SaveDate).Take(logSize).ToList());
                SharedPreferencesHelper.Add(SessionKeys.LogsQuantityMilk, logQuantityMilk, "SessionData");
            }
        }

        private string SaveFormDataInServer(FormDataInfo formData)
        {
            // Returns the server's reply text; SaveFormData treats null or empty as not sent.
            return TripFacade.SaveFormData(formData.JsonFormData, formData.Partitionkey, formData.RowKey, FormId, APPLICATION_ID);
        }

        public void SaveFormDataInBuffer(FormDataInfo formData)
        {
            FormDataRepository.Create(formData);
        }

        /// <summary>
        /// Serializes the entry; quantity and dipstick are parsed with the device culture here,
        /// whereas temperature uses the invariant culture, as its check does.
        /// </summary>
        private string BuildFormData()
        {
            string data = string.Empty;
            var picking = new PickingMilk
            {
                TripScalePointId = this.FarmId,
                TripScaleName = this.FarmName,
                AgitatorOn = this.AgitatorOn,
                MilkTemperature = Convert.ToDecimal(txtTemperature.Text, CultureInfo.InvariantCulture),
                RuleMeasure = Convert.ToDecimal(txtRuleMasure.Text),
                MilkQuantity = Convert.ToDecimal(txtQuantity.Text),
                SaveDate = this.SaveDate,
                DriverId = this.DriverId,
                DriverDocument = this.DriverDocument,
                DriverName = this.DriverName,
                VehicleId = this.VehicleId,
                VehicleName = this.VehicleName,
                QualitySampleMilk = this.SampleQuality,
                Latitude = this.Latitude,
                Longitude = this.Longitude
            };
            data = JsonHelper.Serialize(picking);
            return data;
        }

        public void OnLocationChanged(Location location)
        {
            // Only the latest fix is kept; earlier coordinates are overwritten.
            Latitude = location.Latitude;
            Longitude = location.Longitude;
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
            GeoInfoHelper.RequestSingleLocation(LocationManager, true, this);
        }

        private bool ValidFields()
        {
            bool isValid = true;
            // An item whose text is "Seleccione..." counts as no farm chosen.
            if (FarmName.Equals("Seleccione..."))
            {
                ddlFarms.SetBackgroundResource(Resource.Drawable.edittext_design_error);
                isValid = false;
            }
            // The quantity must parse above zero, so "0" or a negative value is marked red;
            // parsing uses the device culture.
            if (string.IsNullOrEmpty(txtQuantity.Text) || Convert.ToDecimal(txtQuantity.Text) <= decimal.Zero)
            {
                txtQuantity.SetBackgroundResource(Resource.Drawable.edittext_design_error);
                isValid = false;
            }
            // An empty temperature is only marked red, while an out-of-range one also raises an
            // alert with the limits.
            if (!IsTemperatureValid(out string errorMessage))
            {
                txtTemperature.SetBackgroundResource(Resource.Drawable.edittext_design_error);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    LayoutHelper.ShowAlert(this, errorMessage, "Error");
                }
                isValid = false;
            }
            // The dipstick reading follows the same above-zero rule as the quantity.
            if (string.IsNullOrEmpty(txtRuleMasure.Text) || Convert.ToDecimal(txtRuleMasure.Text) <= decimal.Zero)
            {
                txtRuleMasure.SetBackgroundResource(Resource.Drawable.edittext_design_error);
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Parses with the invariant culture, so "4.5" is read with a dot as the decimal separator.
        /// Both bounds are exclusive: a reading exactly equal to TEMPERATURE_MIN_VALUE or
        /// TEMPERATURE_MAX_VALUE fails.
        /// </summary>
        private bool IsTemperatureValid(out string errorMessage)
        {
            var isValid = true;
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(txtTemperature.Text))
            {
                isValid = false;
            }
            else
            {
                var temperatureValue = Convert.ToDouble(txtTemperature.Text, CultureInfo.InvariantCulture);
                if (temperatureValue <= RangeValidationsMilkCollect.TEMPERATURE_MIN_VALUE ||
                    temperatureValue >= RangeValidationsMilkCollect.TEMPERATURE_MAX_VALUE)
                {
                    isValid = false;
                    errorMessage = "La temperatura minima es " + RangeValidationsMilkCollect.TEMPERATURE_MIN_VALUE + " y la maxima es " + RangeValidationsMilkCollect.TEMPERATURE_MAX_VALUE;

                }
            }

            return isValid;
        }
        #endregion
    }
}
