/*
 * Records a milk collection at a farm for the trip whose id is stored in shared preferences, and
 * closes at once if no trip is stored. On create it binds the controls, loads the trip and its
 * scales from the local database, fills the estate spinner, asks for one GPS fix and shows the
 * milk already collected for the trip. An estate is chosen from the spinner or by scanning a QR
 * code, and both paths set TripScalePointId and TripScaleName. The send button validates the
 * fields and opens a confirm dialog. Its positive button (OnClick) saves the form as JSON with
 * Pending status, updates the collected-quantity variable, then returns to TripsScalesActivity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using ZXing.Mobile;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// The listed configuration changes go to the activity instead of restarting it, so field
    /// values survive them. AdjustPan keeps the focused field visible when the keyboard opens, and
    /// StateHidden keeps the keyboard closed on entry.
    /// </summary>
    [global::Android.App.ActivityAttribute(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class MilkCollectActivity : MenuBarActivity, ILocationListener, IDialogInterfaceOnClickListener
    {

        readonly int APPLICATION_ID = 11;

        #region Controles del formulario

        TextView lblDriverName,
            lblQuantityMilkAmount;

        EditText txtQuantityMilk,
            txtTemperature,
            txtRuleMeasure,
            txtObservations;

        private Spinner ddlRoutes,
            ddlEstates;

        private RadioButton rblAlcoholTestOn,
            rblAlcoholTestOff,
            rblEbullitionTestOn,
            rblEbullitionTestOff,
            rblUnitRuleMeasure,
            rblUnitRuleMeasurePul;

        private CheckBox 
            chkMilkPaymentSample,
            chkOwnRoute;

        private ImageButton btnQRCode;

        private Button btnSendData,
            btnShowLog,
            FlashButton;

        private View QrScannerOverlay;
        private MobileBarcodeScanner QrScanner;

        private TextView txtError;
        #endregion Controles del formulario

        /// <summary>
        /// Always 1. It filters the log history, becomes the partition key of saved records and is
        /// half of the key for the collected-quantity lookup.
        /// </summary>
        int FormId
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Key of the placeholder spinner item and the fallback for empty numeric fields. A
        /// TripScalePointId or TemplateId of 0 is treated as "nothing selected".
        /// </summary>
        const int DEFAULT_VALUE = 0;
        readonly string FIELD_ESTATES_DATASOURCE = "FarmMilkQuantityAvg";
        /// <summary>
        /// Id of the form field whose list items are the estates. It is also paired with
        /// TripScalePointId to find the farm's average quantity in IsQuantityMilkValid.
        /// </summary>
        readonly int FIELD_ESTATES_DATASOURCE_ID = 167;

        /// <summary>
        /// Digits run from year down to seconds, so row keys sort in save order.
        /// </summary>
        readonly string DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Set by IsQuantityMilkValid from the farm's list item and serialized as
        /// FarmMilkQuantityAvg. When no item is found, it keeps its previous value, which is 0 at
        /// start.
        /// </summary>
        double QuantityMilkAvg;
        /// <summary>
        /// Label texts that ChkEbullitionTest_Click writes on the positive ebullition radio button.
        /// </summary>
        readonly string TEXT_VALUE_POSITIVE = "Positiva";
        readonly string TEXT_VALUE_NEGATIVE = "Negativa";
        /// <summary>
        /// Filled once by BindEstatesList in repository order. Every use that maps spinner
        /// positions works on a copy sorted by Value.
        /// </summary>
        public List<DropDownListItem> EstatesDatasource = new List<DropDownListItem>();
        /// <summary>
        /// Time of the previous back press, which OnBackPressed passes to the double-press helper.
        /// </summary>
        DateTime lastPressTime = DateTime.Now;
        /// <summary>
        /// GetTripsInfo adds the trip's single route here and then points RoutesDatasource at this
        /// same list. If no trip is found, both stay empty.
        /// </summary>
        List<DropDownListItem> Routes = new List<DropDownListItem>();
        List<DropDownListItem> RoutesDatasource = new List<DropDownListItem>();
        /// <summary>
        /// Inserted at position 0 of every estate adapter, which is why spinner positions are
        /// shifted by one against the sorted lists.
        /// </summary>
        private readonly DropDownListItem DefaultItem = new DropDownListItem { Key = DEFAULT_VALUE, Value = "Seleccione..." };
        /// <summary>
        /// Taken from the application context when the activity object is built. It is used both to
        /// request the single fix and to remove updates on exit.
        /// </summary>
        LocationManager locationManager = Android.App.Application.Context.GetSystemService(Context.LocationService) as LocationManager;
        DataFormFieldListItemRepository _DataFormFieldListItemRepository;
        /// <summary>
        /// Created on first access with the database path read at that moment, then reused.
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

        #region New repositories

        [ThreadStatic]
        FormDataRepository _FormDataRepository;

        [ThreadStatic]
        DataFormExtendedRepository _DataFormExtendedRepository;

        /// <summary>
        /// Read from the "SessionData" preferences on every access, so each repository gets the
        /// path current at its creation.
        /// </summary>
        string DatabasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
            }
        }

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

        public DataFormExtendedRepository DataFormExtendedRepository
        {
            get
            {
                if (_DataFormExtendedRepository == null)
                {
                    _DataFormExtendedRepository = new DataFormExtendedRepository(DatabasePath);
                }
                return _DataFormExtendedRepository;
            }
        }
        #endregion

        #region Propiedades

        public int TripId { get; set; }
        public int FleetId { get; set; }
        public string FleetName { get; set; }
        /// <summary>
        /// True only while the positive alcohol radio button is checked.
        /// </summary>
        public bool AlcoholTest
        {
            get
            {
                return rblAlcoholTestOn.Checked;
            }
        }
        public bool EbullitionTest
        {
            get
            {
                return rblEbullitionTestOn.Checked;
            }
        }
        public bool MilkPaymentSample
        {
            get
            {
                return chkMilkPaymentSample.Checked;
            }
        }
        /// <summary>
        /// The setter writes invariant text and the getter parses it back, giving 0 for an empty
        /// box. For example, "1500" reads as 1500. Text that is not a whole number throws here,
        /// which is why BtnSendData_Click runs IsQuantityMilkValid before any save reads this.
        /// </summary>
        public int MilkQuantity
        {
            set
            {
                txtQuantityMilk.Text = value.ToString(CultureInfo.InvariantCulture);
            }
            get
            {
                return !string.IsNullOrEmpty(txtQuantityMilk.Text) ? Convert.ToInt32(txtQuantityMilk.Text, CultureInfo.InvariantCulture) : DEFAULT_VALUE;
            }
        }

        /// <summary>
        /// Parsed with invariant culture, so "4.5" gives 4.5 and an empty box gives 0. A comma is
        /// read as a group separator, so "4,5" gives 45.
        /// </summary>
        public double Temperature
        {
            get
            {
                return !string.IsNullOrEmpty(txtTemperature.Text) ? Convert.ToDouble(txtTemperature.Text, CultureInfo.InvariantCulture) : DEFAULT_VALUE;
            }
        }

        /// <summary>
        /// Rounds the typed value to two decimals, so "12.3456" becomes 12.35. An empty box gives
        /// 0.
        /// </summary>
        public double RuleMeasure
        {
            get
            {
                return !string.IsNullOrEmpty(txtRuleMeasure.Text) ? Convert.ToDouble(Math.Round(Convert.ToDouble(txtRuleMeasure.Text, CultureInfo.InvariantCulture), 2), CultureInfo.InvariantCulture) : DEFAULT_VALUE;
            }
        }

        public string Comments
        {
            get
            {
                return txtObservations.Text;
            }
        }

        /// <summary>
        /// Returns the text of the first unit button when it is checked, and otherwise the second
        /// button's text, even if neither is checked.
        /// </summary>
        public string RuleMeasureUnit
        {
            get
            {
                string RuleMeasureUnit = rblUnitRuleMeasure.Text;
                if (!rblUnitRuleMeasure.Checked)
                {
                    RuleMeasureUnit = rblUnitRuleMeasurePul.Text;
                }

                return RuleMeasureUnit;
            }
        }

        /// <summary>
        /// The trip fields below are filled by GetTripsInfo and copied into the JSON by
        /// BuildFormData.
        /// </summary>
        public int TripDepartureId { get; set; }
        public string TripDepartureName { get; set; }
        public int TripArrivalId { get; set; }
        public string TripArrivalName { get; set; }
        public int TripScalePointId { get; set; }
        public string TripScaleName { get; set; }
        public int TemplateId { get; set; }
        public string TemplateName { get; set; }
        public int DriverId { get; set; }
        public string DriverName { get; set; }
        public string DriverDocument { get; set; }
        public int VehicleId { get; set; }
        public string VehicleName { get; set; }
        public DateTime TripPTD { get; set; }
        public DateTime TripPTA { get; set; }

        public DateTime? TripScalePTD { get; set; }
        public DateTime? TripScalePTA { get; set; }
        /// <summary>
        /// Set at the start of SaveFormData, before BuildFormData and the row key read it.
        /// </summary>
        public DateTime SaveDate { get; set; }
        /// <summary>
        /// Filled by OnLocationChanged. Both stay 0 if no fix has arrived before the save.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool OwnRoute
        {
            get
            {
                return chkOwnRoute.Checked;
            }
        }

        /// <summary>
        /// Cache behind OwnFarmsDatasource. It is built once and never reset, so the first read
        /// must happen after TripScales and EstatesDatasource are loaded.
        /// </summary>
        public List<DropDownListItem> ownFarmsDataSource;
        /// <summary>
        /// Estates that are scale points of this trip, joined on CheckPointId. The join yields one
        /// item per matching scale, so an estate listed on two scales appears twice.
        /// </summary>
        public List<DropDownListItem> OwnFarmsDatasource
        {
            get
            {
                if (ownFarmsDataSource == null)
                {
                    ownFarmsDataSource = (from d in EstatesDatasource
                                          join s in TripScales on d.Key equals s.CheckPointId
                                          select new DropDownListItem
                                          {
                                              Key = d.Key,
                                              Value = d.Value
                                          }).ToList();
                }
                return ownFarmsDataSource;
            }
        }

        #endregion Propiedades

        #region New repositories

        PrisarixServiceClient _PrisarixServiceClient;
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

        /// <summary>
        /// Scales of the current trip, loaded in GetTripsInfo. It is null until then, and both
        /// OwnFarmsDatasource and BuildFormData read it.
        /// </summary>
        IEnumerable<TripScale> TripScales;

        [ThreadStatic]
        TripInfoRepository _TripInfoRepository;
        /// <summary>
        /// Lazily created on first access, like the other repositories here.
        /// </summary>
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
        TripScalesRepository _TripScalesRepository;
        public TripScalesRepository TripScalesRepository
        {
            get
            {
                if (_TripScalesRepository == null)
                {
                    _TripScalesRepository = new TripScalesRepository(DatabasePath);
                }

                return _TripScalesRepository;
            }
        }

        public string UserToken
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            }
        }

        /// <summary>
        /// Stored in the "SessionData" preferences rather than in the activity, so the value is
        /// kept across activity instances.
        /// </summary>
        public string QuantityMilk
        {
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.QuantityMilk, value, "SessionData");
            }
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.QuantityMilk, "SessionData");
            }
        }

        public string UserName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
            }
        }
        #endregion
        /// <summary>
        /// Order matters here. lblDriverName must be found before GetTripsInfo writes to it.
        /// GetTripsInfo must run before the estate filter, because the own-farm list joins on
        /// TripScales, and before the routes adapter, which reads RoutesDatasource.
        /// </summary>
        private void InitilizeComponents()
        {
            HeaderTitle = Resources.GetString(Resource.String.menu_schedule);
            this.InitializeHeaderComponents();

            lblDriverName = FindViewById<TextView>(Resource.Id.lblTemplate);
            lblQuantityMilkAmount = FindViewById<TextView>(Resource.Id.lblQuantityMilkAmount);

            txtQuantityMilk = FindViewById<EditText>(Resource.Id.txtQuantityMilk);
            txtTemperature = FindViewById<EditText>(Resource.Id.txtTemperature);
            txtRuleMeasure = FindViewById<EditText>(Resource.Id.txtRuleMeasure);
            txtObservations = FindViewById<EditText>(Resource.Id.txtObservations);

            chkOwnRoute = FindViewById<CheckBox>(Resource.Id.chkOwnRoute);
            chkMilkPaymentSample = FindViewById<CheckBox>(Resource.Id.chkMilkPaymentSample);
            rblAlcoholTestOn = FindViewById<RadioButton>(Resource.Id.rblAlcoholTestOn);
            rblAlcoholTestOff = FindViewById<RadioButton>(Resource.Id.rblAlcoholTestOff);
            rblEbullitionTestOn = FindViewById<RadioButton>(Resource.Id.rblEbullitionTestOn);
            rblEbullitionTestOff = FindViewById<RadioButton>(Resource.Id.rblEbullitionTestOff);
            rblUnitRuleMeasure = FindViewById<RadioButton>(Resource.Id.rblUnitRuleMeasure);
            rblUnitRuleMeasurePul = FindViewById<RadioButton>(Resource.Id.rblUnitRuleMeasurePul);

            ddlEstates = FindViewById<Spinner>(Resource.Id.ddlEstate);
            ddlRoutes = FindViewById<Spinner>(Resource.Id.ddlRoutes);

            btnQRCode = FindViewById<ImageButton>(Resource.Id.btnQRCode);
            btnSendData = FindViewById<Button>(Resource.Id.btnSendData);
            btnShowLog = FindViewById<Button>(Resource.Id.btnShowLog);
            // Registers the application with the scanner library before the scanner object is
            // created.
            MobileBarcodeScanner.Initialize(Application);
            QrScanner = new MobileBarcodeScanner();

            btnSendData.Click += BtnSendData_Click;
            btnShowLog.Click += BtnShowLog_Click;
            btnQRCode.Click += BtnQRCode_Click;

            ddlEstates.ItemSelected += ddlEstates_ItemSelected;
            chkOwnRoute.Click += chkOwnRoute_Click;
            rblAlcoholTestOn.Click += rblAlcoholTestOn_Click;
            rblAlcoholTestOff.Click += RblAlcoholTestOff_Click;
            rblEbullitionTestOn.Click += ChkEbullitionTest_Click;

            // Each edit restores the normal background, clearing the invalid style that
            // IsValidInfo sets on these three boxes.
            txtQuantityMilk.TextChanged += Txt_TextChanged;
            txtRuleMeasure.TextChanged += Txt_TextChanged;
            txtTemperature.TextChanged += Txt_TextChanged;

            GetTripsInfo();

            BindEstatesList();
            // Uses the checkbox state from the layout to pick the first estate list.
            FilterOwnRouteEstatesDataSource(OwnRoute);

            // Holds only the trip's route name, and is empty when the trip or its scales were not
            // found.
            var adapter2 = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem,
                RoutesDatasource.Select(x => x.Value).ToList());

            ddlRoutes.Adapter = adapter2;
            StartRequestLocation();
            // Disabled so the route stays the trip's template, which chkOwnRoute_Click selects by
            // code.
            ddlRoutes.Enabled = false;

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        /// <summary>
        /// Shared by the three text boxes; the sender is the box being edited.
        /// </summary>
        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            ((EditText)sender).SetBackgroundResource(Resource.Drawable.edittext_custom);
        }

        /// <summary>
        /// Crear vistar
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // RequestWindowFeature must come before SetContentView, and the content view must be
            // set before InitilizeComponents can find any control.
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.MilkCollect);
            if (HasTripId())
            {
                this.InitilizeComponents();
                // Runs after the controls are bound because it writes lblQuantityMilkAmount.
                this.GetMilkQuantity();
            }
            else
            {
                // Without a stored trip id, nothing is bound and the activity closes.
                LayoutHelper.ShowToast(this, "Debe seleccionar un viaje...", ToastLength.Short);
                this.Finish();
            }
        }

        /// <summary>
        /// Boton para scannear
        /// </summary>
        private void BtnQRCode_Click(object sender, EventArgs e)
        {
            // Starts a new scan session each time the button is pressed.
            StartScann();
        }

        /// <summary>
        /// Scannear
        /// </summary>
        public async void StartScann()
        {
            // Each scan inflates a fresh overlay and attaches a new flash handler, so FlashButton
            // and txtError always refer to the current overlay.
            QrScanner.UseCustomOverlay = true;
            QrScannerOverlay = LayoutInflater.FromContext(this).Inflate(Resource.Layout.QR_scanner, null);

            FlashButton = (Button)QrScannerOverlay.FindViewById(Resource.Id.btnFlash);
            txtError = (TextView)QrScannerOverlay.FindViewById(Resource.Id.txtError);

            FlashButton.Click += FlashButton_Click;
            QrScanner.CustomOverlay = QrScannerOverlay;

            // Awaits the scanner. The result, which can be null when the scan ends without a code,
            // goes to HandleScanResult on return.
            var scanResult = await QrScanner.Scan(new MobileBarcodeScanningOptions
            {
                AutoRotate = true
            });
                
            HandleScanResult(scanResult);
        }

        /// <summary>
        /// Manejo del resultado del escaneo
        /// </summary>
        /// <param name="result"></param>
        private void HandleScanResult(ZXing.Result result)
        {
            try
            {
                if (result != null && !string.IsNullOrEmpty(result.Text))
                {
                    var DropDownListItem = JsonHelper.Deserialize<DropDownListItem>(result.Text);
                    if (ContainQr(DropDownListItem))
                    {
                        ItemSelected = DropDownListItem.Key;

                        // Closes the scanner view once a valid code has been read.
                        QrScanner.Cancel();

                        var pos = 0;
                        var l = false;

                        // Own-trip farms are checked first. If the key is one of them, the
                        // own-route box is ticked and the index is found in the sorted own-farm
                        // list; otherwise it is found in the sorted full list.
                        if (OwnFarmsDatasource.ToList().Any(e => e.Key.Equals(ItemSelected)))
                        {
                            l = true;
                            pos = OwnFarmsDatasource.OrderBy(x => x.Value).ToList().FindIndex(e => e.Key.Equals(ItemSelected));
                            chkOwnRoute.Checked = l;
                        }
                        else
                        {
                            l = false;
                            pos = EstatesDatasource.OrderBy(x => x.Value).ToList().FindIndex(e => e.Key.Equals(ItemSelected));
                            chkOwnRoute.Checked = l;
                        }

                        // Rebuilds the adapter for the chosen list so the index found above
                        // matches what the spinner shows.
                        FilterOwnRouteEstatesDataSource(l);

                        // Posted so it runs after the new adapter is in place. The pre-increment
                        // skips the placeholder: sorted index 2 becomes position 3. A key missing
                        // from the list gives index -1, which becomes 0, the placeholder.
                        ddlEstates.Post(() => ddlEstates.SetSelection(++pos, true));
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            catch
            {
                // StartScann replaces txtError synchronously before its first await, so the next
                // two lines write to the overlay of the new scan.
                this.StartScann();
                txtError.Visibility = ViewStates.Visible;
                txtError.Text = GetString(Resource.String.QR_ErrorMessage);
            }
        }

        /// <summary>
        /// Boton de flash
        /// </summary>
        private void FlashButton_Click(object sender, EventArgs e)
        {
            // Toggles first, then reads the resulting torch state to set the label.
            QrScanner.ToggleTorch();

            if (QrScanner.IsTorchOn)
            {
                FlashButton.Text = "Desactivar Flash";
            }
            else
            {
                FlashButton.Text = "Activar Flash";
            }
        }

        /// <summary>
        /// Metodo que sirve para comprobar si la finca es valida
        /// </summary>
        /// <param name="qrItem"></param>
        /// <returns></returns>
        public bool ContainQr(DropDownListItem qrItem)
        {
            bool valida = false;

            try
            {
                using (PrisarixMobileContext con = new PrisarixMobileContext(DatabasePath))
                {
                    valida = DataFormFieldListItemRepository
                        .Search(dl => dl.ListItemId.Equals(qrItem.Key), con).Any();
                }
            }
            catch
            {
                valida = false;
            }
            return valida;
        }

        private void BtnShowLog_Click(object sender, EventArgs e)
        {
            this.BindLogHistory();
        }

        /// <summary>
        /// Lists every saved record of this form id, newest first, in a grid dialog. When there are
        /// none, it shows an alert instead.
        /// </summary>
        private void BindLogHistory()
        {
            using (PrisarixMobileContext con = new PrisarixMobileContext(DatabasePath))
            {
                var formDataInfo = FormDataRepository
                    .Search(x => x.FormId.Equals(FormId), con).OrderByDescending(x => x.SaveDate).ToList();

                if (formDataInfo != null && formDataInfo.Any())
                {
                    var dlgView = this.LayoutInflater.Inflate(Resource.Layout.MilkCollectLogs, null);
                    GridView gridview = dlgView.FindViewById<GridView>(Resource.Id.milkCollectLogGridView);
                    gridview.Adapter = new MilkCollecLogsAdapter(this, formDataInfo);
                    LayoutHelper.ShowDialog(this, dlgView, "Historial de registros");
                }
                else
                {
                    LayoutHelper.ShowAlert(this, GetString(Resource.String.PrisarixMsg_NoHaveCollections), GetString(Resource.String.msgErorGeneralTitle));
                }
            }
        }

        private void RblAlcoholTestOff_Click(object sender, EventArgs e)
        {
            EnabledEbullitionTest();
        }

        private void rblAlcoholTestOn_Click(object sender, EventArgs e)
        {
            EnabledEbullitionTest();
        }

        /// <summary>
        /// A negative alcohol test forces the ebullition test to negative and locks both of its
        /// buttons. A positive one unlocks them.
        /// </summary>
        private void EnabledEbullitionTest()
        {
            bool enable = false;

            if (AlcoholTest == true)
            {
                enable = true;
            }
            else
            {
                enable = false;
                rblEbullitionTestOff.Checked = true;
            }
            
            rblEbullitionTestOn.Enabled = enable;
            rblEbullitionTestOff.Enabled = enable;
        }

        /// <summary>
        /// Attached only to the positive ebullition button, so its label changes only when that
        /// button is clicked.
        /// </summary>
        private void ChkEbullitionTest_Click(object sender, EventArgs e)
        {
            string text = string.Empty;

            if (rblEbullitionTestOn.Checked == true)
            {
                text = TEXT_VALUE_POSITIVE;
            }
            else
            {
                text = TEXT_VALUE_NEGATIVE;
            }

            rblEbullitionTestOn.Text = text;
        }

        /// <summary>
        /// Ticking the box selects the trip's route in the routes spinner. IndexOf can match
        /// because the item comes from RoutesDatasource itself. The estate list is then rebuilt for
        /// the new state.
        /// </summary>
        private void chkOwnRoute_Click(object sender, EventArgs e)
        {
            CheckBox chkOwnRoute = (CheckBox)sender;
            if (chkOwnRoute.Checked)
            {
                var item = GetSelectedTemplateItem(TemplateId);
                if (item != null)
                {
                    int position = RoutesDatasource.IndexOf(item);
                    ddlRoutes.SetSelection(position);
                }
            }
            FilterOwnRouteEstatesDataSource(chkOwnRoute.Checked);
        }


        /// <summary>
        /// OrderBy plus ToList makes a new list, so inserting DefaultItem never adds it to
        /// EstatesDatasource or to the cached own-farm list. Any failure, for example TripScales
        /// not loaded, leaves the old adapter and shows a toast.
        /// </summary>
        private void FilterOwnRouteEstatesDataSource(bool ownRoute)
        {
            List<DropDownListItem> estatesDatasource = null;
            try
            {
                if (ownRoute)
                {
                    estatesDatasource = OwnFarmsDatasource;
                }
                else
                {
                    estatesDatasource = EstatesDatasource;
                }

                estatesDatasource = estatesDatasource.OrderBy(x => x.Value).ToList();
                estatesDatasource.Insert(0, DefaultItem);

                var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem,
                    estatesDatasource.Select(x => x.Value).ToList());

                ddlEstates.Adapter = adapter;
            }
            catch
            {
                LayoutHelper.ShowToast(this, "no se a cargado la lista de fincas", ToastLength.Short);
            }
        }


        /// <summary>
        /// Eventos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ddlEstates_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ddlEstates.SetBackgroundResource(Resource.Drawable.edittext_custom);
            var selectedIndex = e.Position;
            if (selectedIndex > 0)
            {
                selectedIndex -= 1;
                var estatesDatasource = chkOwnRoute.Checked ? OwnFarmsDatasource.OrderBy(x => x.Value).ToList() : EstatesDatasource.OrderBy(x => x.Value).ToList();
                TripScalePointId = estatesDatasource.ElementAt(selectedIndex).Key;
                TripScaleName = estatesDatasource.ElementAt(selectedIndex).Value;
            }
        }

        /// <summary>
        /// Each validator overwrites errorMessage and the quantity check runs last, so a valid form
        /// carries only the quantity warning, if any. Both confirm dialogs use this activity as
        /// listener, so their positive button saves.
        /// </summary>
        private void BtnSendData_Click(object sender, EventArgs e)
        {
            string errorMessage;
            bool isValid = IsValidInfo(out errorMessage);
            if (isValid)
            {
                // Moves focus away from any field that a validator had focused.
                txtQuantityMilk.RequestFocus();

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    LayoutHelper.ShowConfirm(this, errorMessage, this, null, GetString(Resource.String.msgErorGeneralTitle), "Aceptar", "Corregir");
                }
                else
                {
                    LayoutHelper.ShowConfirm(this, GetString(Resource.String.PrisarixMsg_MilkCollect), this, null, GetString(Resource.String.msgErorGeneralTitle), "Si", "No");
                }
            }
            else
            {
                LayoutHelper.ShowAlert(this, GetString(Resource.String.PrisarixMsg_PleaseVerifyData), "");
            }
        }

        /// <summary>
        /// Accepts only whole numbers above the minimum and up to the maximum. A value in range
        /// stays valid even when a warning is written to errorMessage; the warning only changes the
        /// confirm text.
        /// </summary>
        private bool IsQuantityMilkValid(out string errorMessage)
        {
            bool valid = false;
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(txtQuantityMilk.Text))
            {
                errorMessage = "Debe ingresar la cantidad de leche.";
            }
            else if (!int.TryParse(txtQuantityMilk.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsedQuantityMilk))
            {
                errorMessage = "Debe ingresar una cantidad de leche valida.";
            }
            else
            {
                // Only whole numbers are accepted. Decimals or non-numeric text such as "12.5"
                // are rejected above with their own message.
                double quantityMilk = parsedQuantityMilk;
                if (quantityMilk > RangeValidationsMilkCollect.QUANTITY_MILK_MIN_VALUE &&
                     quantityMilk <= RangeValidationsMilkCollect.QUANTITY_MILK_MAX_VALUE)
                {
                    valid = true;

                    // Looks up the estate field's list item for the selected farm. Its AuxValue1
                    // holds the farm's average quantity.
                    var field = DataFormFieldListItemRepository.Find(this.FIELD_ESTATES_DATASOURCE_ID, this.TripScalePointId);
                    
                    if (field != null)
                    {
                        // Parsed without a culture argument, so the device's current culture
                        // applies here.
                        QuantityMilkAvg = Convert.ToDouble(field.AuxValue1);

                        string message = "\n" +
                                         "\n" +
                                          $" Cantidad promedio: {QuantityMilkAvg.ToString("N0", CultureInfo.InvariantCulture)} Litros";

                        string verificationQuantityMilk = $"Verificar Cantidad: {quantityMilk.ToString("N0", CultureInfo.InvariantCulture)} Litros";

                        // A zero average cannot be used as a divisor, so it produces a request to
                        // configure the farm's average instead of a comparison.
                        if (QuantityMilkAvg.Equals(0))
                        {
                            errorMessage = verificationQuantityMilk +
                                           $" \n ** Por favor informar a Torre de Control para configurar el promedio de cantidad de Leche para esta finca** " +
                                           message;
                        }
                        else
                        {
                            // Relative deviation from the farm average. With an average of 1000,
                            // 1200 gives 0.2, which is over 0.15 and warns, while 1100 gives 0.1
                            // and passes silently.
                            if (Math.Abs((quantityMilk - QuantityMilkAvg) / QuantityMilkAvg) > 0.15)
                            {
                                errorMessage = $"{verificationQuantityMilk} no corresponde a una cantidad normal para esta finca, por favor verificar. " + message;
                            }
                        }
                    }
                }
                else
                {
                    errorMessage = string.Format("La cantidad de leche mínima debe ser mayor {0} y la maxima es {1} litros.", RangeValidationsMilkCollect.QUANTITY_MILK_MIN_VALUE, RangeValidationsMilkCollect.QUANTITY_MILK_MAX_VALUE);
                }
            }
            return valid;
        }

        /// <summary>
        /// An empty box is invalid. A filled one must be above the minimum and at most the maximum;
        /// otherwise the error is shown on the box and it takes focus.
        /// </summary>
        private bool IsRuleMeasureValid(out string errorMessage)
        {
            bool valid = true;
            errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(txtRuleMeasure.Text))
            {
                double ruleMeasure = (Convert.ToDouble(txtRuleMeasure.Text, CultureInfo.InvariantCulture));
                if (ruleMeasure > RangeValidationsMilkCollect.RULEMEASURE_MIN_VALUE && ruleMeasure <= RangeValidationsMilkCollect.RULEMEASURE_MAX_VALUE)
                {
                    valid = true;
                }
                else
                {
                    errorMessage = string.Format("La medida de la regla mínima debe ser mayor {0} y la maxima es {1} centimetros.", RangeValidationsMilkCollect.RULEMEASURE_MIN_VALUE, RangeValidationsMilkCollect.RULEMEASURE_MAX_VALUE.ToString());
                    txtRuleMeasure.RequestFocus();
                    txtRuleMeasure.SetError(errorMessage, null);
                    valid = false;
                }
            }
            else
            {
                errorMessage = "Debe ingresa una medida de regla valida.";
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Both range limits are inclusive here, unlike the quantity and rule checks, whose minimum
        /// is exclusive.
        /// </summary>
        private bool IsTemperatureValid(out string errorMessage)
        {
            bool valid = false;
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(txtTemperature.Text))
            {
                errorMessage = "Debe ingresar la temperatura.";
            }
            else
            {
                double milkTemperature = (Convert.ToDouble(txtTemperature.Text, CultureInfo.InvariantCulture));
                if (milkTemperature >= RangeValidationsMilkCollect.TEMPERATURE_MIN_VALUE &&
                      milkTemperature <= RangeValidationsMilkCollect.TEMPERATURE_MAX_VALUE)
                {
                    valid = true;
                }
                else
                {
                    errorMessage = "La temperatura minima es " + RangeValidationsMilkCollect.TEMPERATURE_MIN_VALUE.ToString() + " y la maxima es " + RangeValidationsMilkCollect.TEMPERATURE_MAX_VALUE.ToString();
                    txtTemperature.RequestFocus();
                }
            }
            return valid;
        }

        /// <summary>
        /// Runs every check without stopping at the first failure, so all invalid inputs are marked
        /// at once. An estate and a route must both be set; a TemplateId of 0 means GetTripsInfo
        /// found no trip or no scales.
        /// </summary>
        private bool IsValidInfo(out string errorMessage)
        {
            bool valid = true;
            errorMessage = string.Empty;
            if (TripScalePointId.Equals(0))
            {
                ddlEstates.SetBackgroundResource(Resource.Drawable.edittext_custom_non_valid);
                ((TextView)ddlEstates.SelectedView).Error = "Debe Seleccionar una finca.";
                valid = false;
            }

            if (TemplateId.Equals(0))
            {
                // The pattern match skips the error text when the spinner has no selected view, or
                // one that is not a TextView.
                if (ddlRoutes.SelectedView is TextView routeView) routeView.Error = "Debe Seleccionar una ruta.";
                ddlRoutes.SetBackgroundResource(Resource.Drawable.edittext_custom_non_valid);
                valid = false;
            }

            if (!this.IsTemperatureValid(out errorMessage))
            {
                txtTemperature.Error = errorMessage;
                txtTemperature.SetBackgroundResource(Resource.Drawable.edittext_custom_non_valid);
                valid = false;
            }

            if (!this.IsRuleMeasureValid(out errorMessage))
            {
                txtRuleMeasure.Error = errorMessage;
                txtRuleMeasure.SetBackgroundResource(Resource.Drawable.edittext_custom_non_valid);
                valid = false;
            }

            if (!this.IsQuantityMilkValid(out errorMessage))
            {
                txtQuantityMilk.Error = errorMessage;
                txtQuantityMilk.SetBackgroundResource(Resource.Drawable.edittext_custom_non_valid);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Returns null when the id is not in the routes list.
        /// </summary>
        private DropDownListItem GetSelectedTemplateItem(int templateId)
        {
            return RoutesDatasource.FirstOrDefault(l => l.Key.Equals(templateId));
        }

        /// <summary>
        /// Stores the record as Pending first, then updates the collected quantity, then shows the
        /// update's result text. Confirming that alert runs AlertAction. An exception anywhere
        /// shows its message and stays on the form, and a record already created is not removed.
        /// </summary>
        private void SaveFormData()
        {
            string syncResult = string.Empty;
            try
            {
                SaveDate = DateTimeUtil.GetLocalDateTime();

                var formData = new FormDataInfo
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = SaveDate.ToString(DATE_FORMAT),
                    JsonFormData = this.BuildFormData(),
                    SaveDate = SaveDate,
                    StatusCode = FormData.StatusCode.Pending,
                    AuxValue1 = TripScaleName.ToString(),
                    AuxValue2 = MilkQuantity.ToString()
                };

               
                SaveFormDataInBuffer(formData);

                // A null result becomes empty text for the alert.
                syncResult = UpdateQuantityCollectedMilk(SaveDate) ?? string.Empty;

                LayoutHelper.ShowAlert(this, AlertAction, syncResult, GetString(Resource.String.PrisarixMsg_SaveDataSuccessful));
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message, "");
            }
        }

        /// <summary>
        /// Opens the trips scales screen, stops location updates for this listener and closes the
        /// form.
        /// </summary>
        private void AlertAction(object sender, DialogClickEventArgs e)
        {
            Intent appPrisarix = new Intent(this, typeof(TripsScalesActivity));
            StartActivityForResult(appPrisarix, 0);
            GeoInfoHelper.RemoveUpdates(locationManager, this);
            this.Finish();
        }

        /// <summary>
        /// Stores this collection's quantity as variable 1 of the form, tagged with the trip id in
        /// AuxValue1. GetMilkQuantity reads back the same form and variable pair.
        /// </summary>
        private string UpdateQuantityCollectedMilk(DateTime saveDate)
        {
            var dataFormExtendedInfo = new DataFormExtendedInfo
            {
                FormId = this.FormId,
                VariableId = 1,
                VariableValue = MilkQuantity.ToString(),
                Timestamp = saveDate,
                AuxValue1 = TripId.ToString()
            };

            return DataFormExtendedRepository.TryUpdate(dataFormExtendedInfo);
        }

        /// <summary>
        /// Appends to the list, so it relies on being called once, as InitilizeComponents does.
        /// </summary>
        private void BindEstatesList()
        {
            var estates = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(FIELD_ESTATES_DATASOURCE_ID);
            if (estates.Any())
            {
                EstatesDatasource.AddRange(estates);
            }
        }

        /// <summary>
        /// Metodo para obtener el id del viaje
        /// </summary>
        private bool HasTripId()
        {
            bool hasId = false;

            string tripIdShared = SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData");
            if (!string.IsNullOrEmpty(tripIdShared))
            {
                TripId = Convert.ToInt32(tripIdShared, CultureInfo.InvariantCulture);
                hasId = true;
            }

            return hasId;
        }

        /// <summary>
        /// Obtener la info del viaje
        /// </summary>
        /// <returns></returns>
        private TripInfo GetTripsInfo()
        {
            TripInfo trip = null;
            using (PrisarixMobileContext con = new PrisarixMobileContext(DatabasePath))
            {
                TripScales = TripScalesRepository.Search(ts => ts.TripId.Equals(TripId), con).ToList();
                trip = TripInfoRepository
                    .Search(x => x.TripId == TripId, con)
                    .FirstOrDefault();

                if (trip != null && TripScales.Any())
                {
                    #region BindData

                    TripDepartureId = trip.DeparturePointId;
                    TripDepartureName = trip.DeparturePointName;
                    TripArrivalId = trip.ArrivalPointId;
                    TripArrivalName = trip.ArrivalPointName;
                    VehicleId = trip.VehicleId;
                    VehicleName = trip.VehicleName;
                    TripPTD = trip.ProgrammedDepartureTime;
                    TripPTA = trip.ProgrammedArrivalTime;

                    TemplateId = trip.TripRouteTemplateId;
                    TemplateName = trip.TripRouteTemplateName;
                    FleetId = trip.FleetId;
                    FleetName = trip.FleetName;

                    DriverId = trip.DriverId;
                    // The driver name comes from the session preferences, while the document comes
                    // from the trip.
                    DriverName = SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
                    DriverDocument = trip.DriverIdentification;

                    lblDriverName.Text = $"{DriverDocument}-{DriverName}";

                    Routes.Add(new DropDownListItem { Key = TemplateId, Value = TemplateName });
                    RoutesDatasource = Routes;
                    #endregion
                }
            }

            return trip;
        }

        /// <summary>
        /// The helper decides from the previous press time whether this press leaves the screen.
        /// The time is updated after every press.
        /// </summary>
        public override void OnBackPressed()
        {
            if (AndroidHelper.ClickedtheBackButtonTwiceToExit(this, lastPressTime))
            {
                base.OnBackPressed();
            }
            lastPressTime = DateTime.Now;
        }

        /// <summary>
        /// Serializes the form and trip values into the JSON stored on the record. When the chosen
        /// estate is not a scale of this trip, the save time stands in for both programmed scale
        /// times.
        /// </summary>
        private string BuildFormData()
        {
            string milkCollectionJson = string.Empty;

            var trip = TripScales.FirstOrDefault(ts => ts.CheckPointId.Equals(TripScalePointId) && ts.TripId.Equals(TripId));

            if (trip == null)
            {
                trip = new TripScale();
                trip.ProgrammedDepartureTime = SaveDate;
                trip.ProgrammedArrivalTime = SaveDate;
            }

            var milkCollection = new MilkCollection
            {
                TripScalePointId = TripScalePointId,
                TripScaleName = this.TripScaleName,
                TemplateId = TemplateId,
                TemplateName = TemplateName ?? GetSelectedTemplateItem(this.TemplateId).Value,
                MilkTemperature = Temperature,
                AlcoholTest = AlcoholTest,
                MilkPaymentSample = MilkPaymentSample,
                RuleMeasure = RuleMeasure,
                EbullitionTest = this.EbullitionTest,
                MilkQuantity = this.MilkQuantity,
                Comments = this.Comments,
                SaveDate = this.SaveDate,
                DriverId = this.DriverId,
                DriverDocument = this.DriverDocument,
                DriverName = this.DriverName,
                VehicleId = VehicleId,
                VehicleName = VehicleName,
                FleetId = this.FleetId,
                FleetName = this.FleetName,
                TripId = this.TripId,
                TripDepartureId = this.TripDepartureId,
                TripDepartureName = this.TripDepartureName,
                TripArrivalId = this.TripArrivalId,
                TripArrivalName = this.TripArrivalName,
                TripPTD = TripPTD,
                TripPTA = TripPTA,
                TripScalePTD = trip.ProgrammedDepartureTime,
                TripScalePTA = trip.ProgrammedArrivalTime,
                Latitude = Latitude,
                Longitude = Longitude,
                RuleMeasureUnit = this.RuleMeasureUnit,
                FarmMilkQuantityAvg = QuantityMilkAvg
            };

            // This string becomes JsonFormData in SaveFormData.
            milkCollectionJson = JsonHelper.Serialize(milkCollection);

            return milkCollectionJson;
        }

        #region GPS
        /// <summary>
        /// Metodo para obtener el gps
        /// </summary>
        private void StartRequestLocation()
        {
            // Asks for one fix with this activity as listener; the coordinates arrive later in
            // OnLocationChanged.
            GeoInfoHelper.RequestSingleLocation(locationManager, true, this);
        }

        /// <summary>
        /// Each fix overwrites the stored coordinates, which are read only when BuildFormData runs.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            Latitude = location.Latitude;
            Longitude = location.Longitude;
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras)
        {
        }

        #endregion GPS

        /// <summary>
        /// Shared by both confirm dialogs; only the positive button saves, and any other button
        /// just closes the dialog.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which.Equals((int)DialogButtonType.Positive))
            {
                SaveFormData();
            }
        }

        /// <summary>
        /// Writes the record to the local form data table.
        /// </summary>
        public void SaveFormDataInBuffer(FormDataInfo formData)
        {
            FormDataRepository.Create(formData);
        }

        /// <summary>
        /// Obtener cantidad de leche recolectada
        /// </summary>
        private void GetMilkQuantity()
        {
            var quantityMilk = DataFormExtendedRepository.Find(FormId, 1);

            int MilkQuantity = DEFAULT_VALUE;

            if (quantityMilk != null)
            {
                MilkQuantity = quantityMilk.AuxValue1.Equals(TripId.ToString()) ? Convert.ToInt32(quantityMilk.VariableValue) : DEFAULT_VALUE;
            }

            lblQuantityMilkAmount.Text = string.Format("Leche recolectada: {0} Litros", MilkQuantity);
        }
    }
}
