/*
 * Records a milk pickup for the trip whose id is stored in shared preferences. The driver picks an
 * estate, registers one or more of its tanks through a dialog, gets a signature through another
 * dialog, and then sends the form. Farm, vehicle and route lists come from local repositories that
 * open the database file from DatabasePath, and the trip's scales decide which estates are offered
 * unless the additional-estate box is ticked. Dialog results come back through the two
 * OnDialogAgree overloads, which fill TankList and IsSigned, and sending needs both. On
 * confirmation the form is serialized to JSON and stored once per estate and trip, and the log
 * button lists earlier saved forms.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.AppFacade.Trips;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Utils;
using System;
using Android.Graphics;
using System.IO;
using Android.Content;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using System.Linq;
using Android.Database;
using System.Globalization;
using Android.Text;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Handling screen size and orientation changes in the activity keeps it from being recreated
    /// on rotation, so the selections, TankList and IsSigned held in fields survive a turn of the
    /// device.
    /// </summary>
    [Activity(Label = "@string/app_name",
    Theme = "@style/AppTheme.NoActionBar",
    MainLauncher = false,
    WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class PickingMilkActivity : MenuBarActivity, IDialog<Tank>, IDialog<string>, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Form field ids used as keys into the list-item repository: farms, vehicles and routes
        /// are each looked up under their own field id.
        /// </summary>
        private readonly int FARM_FORM_FIELD_ID = 515;
        private readonly int VEHICLE_FORM_FIELD_ID = 543;
        private readonly int ROUTE_FORM_FIELD_ID = 507;

        const int DEFAULT_VALUE = 0;
        /// <summary>
        /// Timestamp pattern for the saved record's RowKey; a save at 14:05:09 ends the key in
        /// 140509, so two saves in the same second produce the same key.
        /// </summary>
        String DATE_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Tank spinner rows, indexed by spinner position; rebuilt on each estate selection with
        /// DefaultItem at index 0.
        /// </summary>
        public List<DropDownListItem> TanksDatasource = new List<DropDownListItem>();
        /// <summary>
        /// All farms, loaded by BindEstatesList and sorted by name; the source for both spinner
        /// modes, and it never receives DefaultItem itself.
        /// </summary>
        private List<DropDownListItem> ListFarms = new List<DropDownListItem>();
        /// <summary>
        /// Estate spinner rows, replaced by FilterOwnRouteEstatesDataSource;
        /// ddlEstates_ItemSelected indexes it by spinner position, so it has to stay in step with
        /// the adapter.
        /// </summary>
        private List<DropDownListItem> FarmsDatasource = new List<DropDownListItem>();
        /// <summary>
        /// Placeholder row at index 0 of both spinners; its Key 0 is what IsValidInfo treats as no
        /// selection.
        /// </summary>
        private DropDownListItem DefaultItem = new DropDownListItem() { Key = 0, Value = "Seleccione..." };
        /// <summary>
        /// Tanks confirmed through the tank dialog; btnAddTank_Click blocks a repeated TankId, and
        /// BuildFormData serializes the list into the form.
        /// </summary>
        private List<Tank> TankList = new List<Tank>();
        /// <summary>
        /// Result text from the signature dialog; empty means unsigned and blocks sending, and
        /// BuildFormData passes it to Convert.ToBoolean.
        /// </summary>
        string IsSigned = string.Empty;

        #region controles
        TextView lblRouteTemplateName;
        private CheckBox chAdditionalEstate;
        private Spinner ddlEstates;
        private Spinner ddlTank;
        private EditText txtSeals;
        private Button btnAddTank;
        private EditText txtComments;
        private Button btnSend;
        private Button btnSignature;
        private Button btnSent;

        #endregion

        /// <summary>
        /// Scales of the current trip; their CheckPointIds select the route's own farms, and the
        /// last one names the collection center.
        /// </summary>
        private IEnumerable<TripScale> TripScales;
        /// <summary>
        /// Cache behind OwnFarmsDatasource; null until the first read.
        /// </summary>
        public List<DropDownListItem> ownFarmsDatasource;
        [ThreadStatic]
        private TripScalesRepository _TripScalesRepository;
        [ThreadStatic]
        private FormDataRepository _FormDataRepository;
        [ThreadStatic]
        private TripFacade _TripFacade;
        private PrisarixServiceClient _PrisarixServiceClient;
        [ThreadStatic]
        private TripInfoRepository _TripInfoRepository;
        private DataFormFieldListItemRepository _DataFormFieldListItemRepository;

        private int FormId
        {
            get
            {
                return (int)CustomDataForm.PickingMilk;
            }
        }

        public bool OwnRoute
        {
            get
            {
                return chAdditionalEstate.Checked;
            }
        }
        /// <summary>
        /// Farms that appear as checkpoints of the trip, computed once by joining ListFarms to
        /// TripScales on Key and CheckPointId, then cached. A farm matched by two scales appears
        /// twice. TripScales must be loaded before the first read, because the join needs a
        /// non-null sequence.
        /// </summary>
        public List<DropDownListItem> OwnFarmsDatasource
        {
            get
            {
                if (ownFarmsDatasource == null)
                {
                    ownFarmsDatasource = (from f in ListFarms
                                          join t in TripScales on f.Key equals t.CheckPointId
                                          select new { OwnFarmsDatasource = f }).Select(x => new DropDownListItem { Key = x.OwnFarmsDatasource.Key, Value = x.OwnFarmsDatasource.Value }).ToList();
                }
                return ownFarmsDatasource;
            }
        }
        #region Properties
        /// <summary>
        /// Repositories and clients below are created on first access and reused after that; each
        /// repository is opened on the file from DatabasePath.
        /// </summary>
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
        public string UserToken
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserToken);
            }
        }
        public string UserName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserName);
            }
        }
        /// <summary>
        /// Recomputed on each read by joining the database file name to the app's personal folder,
        /// so each repository and context here points at the same file.
        /// </summary>
        private string DatabasePath
        {
            get
            {
                string basePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string path = System.IO.Path.Combine(basePath, "PrisarixTripTrackerDb.db3");

                return path;
            }
        }

        public int DriverId { get; set; }

        public string DriverName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DriverName);
            }
        }
        public int DriverDocument { get; set; }
        public string FarmName { get; set; }
        public int FarmId { get; set; }
        public int VehicleId
        {
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.VehicleId);
            }
        }
        public string VehicleName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.VehicleName);
            }
        }
        public int TripId { get; set; }

        public TripInfo TripInfo { get; set; }
        public DateTime SaveDate { get; set; }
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
        /// Built once into the base class's _permissions field; OnCreate passes this list to
        /// AndroidHelper.ValidatedPermission.
        /// </summary>
        public override string[] Permissions
        {
            get
            {
                if (_permissions == null)
                {
                    _permissions = new string[] {
                        Android.Manifest.Permission.Internet
                        , Android.Manifest.Permission.AccessNetworkState
                        , Android.Manifest.Permission.WriteExternalStorage
                        , Android.Manifest.Permission.ReadPhoneState
                };
                }
                return _permissions;
            }
        }
        #endregion
        /// <summary>
        /// Sets the layout first because InitializeComponents looks up views in it. Without a
        /// stored trip id, the controls are never wired and only an alert is shown.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            AndroidHelper.ValidatedPermission(Permissions, this);

            SetContentView(Resource.Layout.picking_milk);
            if (HasTripId())
            {
                InitializeComponents();
            }
            else
            {
                LayoutHelper.ShowAlert(this, "Debe seleccionar un viaje...");
            }
        }

        /// <summary>
        /// Order matters: views are looked up, farms loaded and the trip's scales read before the
        /// estate spinner is filled, because the own-route filter joins farms to those scales. The
        /// checkbox is cleared before its handler is attached, so that assignment triggers no
        /// filter pass; the explicit call at the end fills the spinner.
        /// </summary>
        private void InitializeComponents()
        {
            HeaderTitle = Resources.GetString(Resource.String.tipline7);
            InitializeHeaderComponents();
            #region ui controls
            lblRouteTemplateName = FindViewById<TextView>(Resource.Id.lblRouteTemplateName);

            ddlEstates = FindViewById<Spinner>(Resource.Id.ddlEstates);
            ddlTank = FindViewById<Spinner>(Resource.Id.ddlTank);
            txtSeals = FindViewById<EditText>(Resource.Id.txtSeals);
            btnAddTank = FindViewById<Button>(Resource.Id.btnAddTank);
            txtComments = FindViewById<EditText>(Resource.Id.txtComments);
            btnSend = FindViewById<Button>(Resource.Id.btnSend);
            btnSent = FindViewById<Button>(Resource.Id.btnSent);
            btnSignature = FindViewById<Button>(Resource.Id.btnSignature);
            chAdditionalEstate = FindViewById<CheckBox>(Resource.Id.chAdditionalEstate);
            #endregion

            BindEstatesList();

            // Scales are read here and read again inside GetTripsByTripId under its own context.
            // The route label is set only when the trip exists and has at least one scale.
            using (PrisarixMobileContext ctx = new PrisarixMobileContext(DatabasePath))
            {
                TripScales = TripScalesRepository.Search(ts => ts.TripId.Equals(TripId), ctx).ToList();
                TripInfo = GetTripsByTripId();
                if (TripInfo != null && TripScales.Any())
                {
                    lblRouteTemplateName.Text = TripInfo.TripRouteTemplateName;
                }
            }
            // Adding a tank and signing stay off until a real tank row is picked in
            // ddlTank_ItemSelected.
            btnSignature.Enabled = false;
            btnAddTank.Enabled = false;
            chAdditionalEstate.Checked = false;

            #region Events Mapping
            chAdditionalEstate.CheckedChange += ChAdditionalEstate_CheckedChange;
            btnAddTank.Click += btnAddTank_Click;
            ddlEstates.ItemSelected += ddlEstates_ItemSelected;
            ddlTank.ItemSelected += ddlTank_ItemSelected;
            btnSend.Click += btnSend_Click;
            btnSignature.Click += btnSignature_Click;
            txtSeals.TextChanged += Txt_TextChanged;
            btnSent.Click += btnLog_Click;
            #endregion
            FilterOwnRouteEstatesDataSource();
        }

        /// <summary>
        /// Signing needs at least one registered tank. The dialog gets the tank list, the estate's
        /// display name and the address from GetPasswordFromEstateSelected, and reports back
        /// through OnDialogAgree(string).
        /// </summary>
        private void btnSignature_Click(object sender, EventArgs e)
        {
            if (TankList.Count == 0)
            {
                LayoutHelper.ShowAlert(this, "Debe registrar previamente la información de los tanques.");
                return;
            }
            string email = GetPasswordFromEstateSelected();
            new _SignatureRegister(this, TankList, EstateSelected.Value, email);
        }

        private void ChAdditionalEstate_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            FilterOwnRouteEstatesDataSource();
        }
        /// <summary>
        /// Position 0 is DefaultItem, so only positions above it enable adding a tank and signing;
        /// picking the placeholder again disables both.
        /// </summary>
        private void ddlTank_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            int selectedIndex = e.Position;
            TankSelected = TanksDatasource[selectedIndex];
            if (selectedIndex > 0)
            {
                btnAddTank.Enabled = true;
                btnSignature.Enabled = true;
            }
            else
            {
                btnAddTank.Enabled = false;
                btnSignature.Enabled = false;
            }
        }
        #region Button Events
        /// <summary>
        /// Rejects a tank already in TankList by comparing TankId with the selected row's Key.
        /// Otherwise the tank dialog opens, and a confirmed tank arrives through
        /// OnDialogAgree(Tank).
        /// </summary>
        void btnAddTank_Click(object sender, EventArgs e)
        {
            var tankAdded = TankList.Any(x => x.TankId.Equals(TankSelected.Key));
            if (tankAdded)
            {
                LayoutHelper.ShowAlert(this, "Este Tanque ya ha sido añadido.");
                return;
            }
            new _TankRegister(this, TankSelected.Key, TankSelected.Value);
        }
        /// <summary>
        /// Rebuilds the tank spinner for the chosen estate. Tank items are matched by AuxValue1
        /// equal to the estate's display name, not its key. Each text has '*' replaced by '-', and
        /// DefaultItem goes first so spinner positions match TanksDatasource indexes. Picking the
        /// placeholder leaves the current tank rows as they were.
        /// </summary>
        void ddlEstates_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            int selectedIndex = e.Position;
            EstateSelected = FarmsDatasource[selectedIndex];
            if (selectedIndex > 0)
            {
   
                using (var ctx = new PrisarixMobileContext(DatabasePath))
                {
                    var findItem = EstateSelected.Value.ToString();
                    var items = DataFormFieldListItemRepository.Search(x => x.AuxValue1.Equals(findItem), ctx);

                    ddlTank.Adapter = null;
                    if (items.Any())
                    {
                        TanksDatasource = items.Select(x => new DropDownListItem
                        {
                            Key = x.ListItemId,
                            Value = x.ListItemText.Replace("*","-")
                        }).ToList();
                    }
                    else
                    {
                        TanksDatasource = new List<DropDownListItem>();
                    }
                    TanksDatasource.Insert(0, DefaultItem);
                    ArrayAdapter TanksAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, TanksDatasource.Select(x => x.Value).ToList());
                    ddlTank.Adapter = TanksAdapter;
                }
            }
        }
        /// <summary>
        /// Sending takes two steps: validation here, then a confirm dialog whose listener is this
        /// activity. Its positive button therefore reaches OnClick, and from there SaveFormData.
        /// </summary>
        void btnSend_Click(object sender, EventArgs e)
        {
            string message;

            if (IsValidInfo(out message))
            {
                LayoutHelper.ShowConfirm(this, GetString(Resource.String.message_confirm_send), this, null, GetString(Resource.String.label_dialog_title), "Aceptar", "Cancelar");
            }
            else
            {
                LayoutHelper.ShowAlert(this, message);
            }
        }
        #endregion

        #region Bind Data
        /// <summary>
        /// Loads every farm list item into ListFarms, sorted by display text; an empty result
        /// leaves both spinner modes showing only the placeholder.
        /// </summary>
        private void BindEstatesList()
        {
            var estates = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(FARM_FORM_FIELD_ID);
            if (estates.Any())
            {
                ListFarms.AddRange(estates.OrderBy(x => x.Value));
            }
        }
        #endregion

        /// <summary>
        /// Returns the selected farm's AuxValue1, or empty when the farm is missing or has no value
        /// there; any exception yields the literal "0" instead.
        /// </summary>
        private string GetPasswordFromEstateSelected()
        {
            string email = string.Empty;
            try
            {
                var farm = DataFormFieldListItemRepository.GetFormFieldListItemById(FARM_FORM_FIELD_ID, EstateSelected.Key);
                if (farm != null && !string.IsNullOrEmpty(farm.AuxValue1))
                {
                    email = farm.AuxValue1;
                }
            }
            catch
            {
                email = "0";
            }

            return email;
        }
        /// <summary>
        /// Opens its own context to read the trip and also refreshes TripScales; returns null when
        /// no trip matches.
        /// </summary>
        private TripInfo GetTripsByTripId()
        {
            TripInfo trip = null;
            using (PrisarixMobileContext ctx = new PrisarixMobileContext(DatabasePath))
            {
                trip = TripInfoRepository.Search(x => x.TripId == TripId, ctx).FirstOrDefault();
                TripScales = TripScalesRepository.Search(ts => ts.TripId.Equals(TripId), ctx).ToList();
            }
            return trip;
        }
        #region Validate Data
        /// <summary>
        /// Parses the stored selected trip id with the invariant culture into TripId; an absent or
        /// empty value means no trip is selected.
        /// </summary>
        private bool HasTripId()
        {
            bool hasTripId = false;
            string selectedTripId = SharedPreferencesHelper.Get(SessionKeys.SelectedTripId);
            if (!string.IsNullOrEmpty(selectedTripId))
            {
                TripId = Convert.ToInt32(selectedTripId, CultureInfo.InvariantCulture);
                hasTripId = true;
            }

            return hasTripId;
        }
        /// <summary>
        /// Checks every rule rather than stopping at the first, marking failing spinners and the
        /// seals field. Only the last two rules set message, and the later one overwrites: with no
        /// tanks and no signature, the signature text is shown. When only spinner or seal checks
        /// fail, message stays empty and the marked controls carry the feedback. Seals allow 150
        /// characters, so 151 fails.
        /// </summary>
        private bool IsValidInfo(out string message)
        {
            bool isValid = true;
            message = string.Empty;

            if (TankSelected == null || TankSelected.Key == 0)
            {
                isValid = false;
                ddlTank.SetBackgroundResource(Resource.Drawable.combo_container_error);
            }
            if (EstateSelected == null || EstateSelected.Key == 0)
            {
                isValid = false;
                ddlEstates.SetBackgroundResource(Resource.Drawable.combo_container_error);
            }

            if (txtSeals.Text.Length > 150)
            {
                isValid = false;
                txtSeals.Error = "Máximo permitido, 150 caracteres";
            }

            if (!TankList.Any())
            {
                isValid = false;
                message = "No se ha agregado información de ningún Tanque.";
            }

            if (string.IsNullOrEmpty(IsSigned))
            {
                isValid = false;
                message = "Este registro no puede ser enviado sin firmar";
            }
            return isValid;
        }
        #endregion

        #region Save

        /// <summary>
        /// Stamps the record with the app's configured local time and keys it by form id and
        /// timestamp. It also tags the record with the estate name and trip id, which
        /// SaveFormDataInBufferAsync uses to detect duplicates. Any exception, including one from
        /// BuildFormData, is shown as an alert.
        /// </summary>
        private void SaveFormData()
        {
            try
            {
                string applicationTimeZoneValue = LocalDBHelper.GetLocalAppSettingValue("ApplicationDateTimeOffset");
                SaveDate = Utils.DateTimeUtil.GetLocalDateTime(applicationTimeZoneValue);
                var formData = new FormDataInfo
                {
                    FormId = FormId,
                    Partitionkey = FormId.ToString(),
                    RowKey = SaveDate.ToString(DATE_FORMAT),
                    SaveDate = SaveDate,
                    JsonFormData = BuildFormData(),
                    AuxValue1 = EstateSelected.Value,
                    AuxValue2 = TripId.ToString()
                };
                bool saved = SaveFormDataInBufferAsync(formData);

                // False means a record for the same estate and trip already exists; that alert's
                // action leaves for the trip scales screen.
                if (saved)
                {
                    LayoutHelper.ShowAlert(this, GetString(Resource.String.form_save));
                }
                else
                {
                    LayoutHelper.ShowAlert(this, AlertFinishAction, GetString(Resource.String.form_duplicated_text));
                }
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowAlert(this, ex.Message);
            }
        }
        #endregion
        DropDownListItem EstateSelected;
        DropDownListItem TankSelected;
        #region Aux
        /// <summary>
        /// An unchecked box shows only the trip's own farms, a checked one all loaded farms.
        /// Sorting with ToList makes a fresh list, so inserting DefaultItem never alters ListFarms
        /// or the cached own-farm list. A new adapter replaces the old one, and any exception shows
        /// a toast and keeps the previous spinner contents.
        /// </summary>
        private void FilterOwnRouteEstatesDataSource()
        {
            try
            {

                if (!OwnRoute)
                {
                    FarmsDatasource = OwnFarmsDatasource;
                }
                else
                {
                    FarmsDatasource = ListFarms;
                }
                FarmsDatasource = FarmsDatasource.OrderBy(x => x.Value).ToList();
                FarmsDatasource.Insert(0, DefaultItem);
                ArrayAdapter EstateAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, FarmsDatasource.Select(x => x.Value).ToList());
                ddlEstates.Adapter = EstateAdapter;
            }
            catch
            {
                LayoutHelper.ShowToast(this, "no se a cargado la lista de fincas", ToastLength.Short);
            }
        }
        /// <summary>
        /// Stores the record directly, with no duplicate check.
        /// </summary>
        public void SaveFormDataInBuffer(FormDataInfo formData)
        {
            FormDataRepository.Create(formData);
        }
        /// <summary>
        /// Duplicate rule for SaveIfNotExist: a stored record matches when its AuxValue1 and
        /// AuxValue2 equal the new ones, a null stored value counting as empty. Example: once
        /// estate A is saved on trip 12, a second send for A on 12 matches, while A on trip 13 does
        /// not.
        /// </summary>
        public bool SaveFormDataInBufferAsync(FormDataInfo formData)
        {
            Func<FormDataInfo, bool> predicate = f => (f.AuxValue1 ?? string.Empty).Equals(formData.AuxValue1) && (f.AuxValue2 ?? string.Empty).Equals(formData.AuxValue2);
            return FormDataRepository.SaveIfNotExist(formData, predicate);
        }
        /// <summary>
        /// Shows every saved record of this form id in a popup grid, newest first, across all trips
        /// and estates; with none, it shows a no-records alert.
        /// </summary>
        private void BindLogHistory()
        {
            using (var ctx = new PrisarixMobileContext(DatabasePath))
            {
                IList<FormDataInfo> lstFormDataInfos = FormDataRepository.Search(x => x.FormId.Equals(FormId), ctx).OrderByDescending(x => x.SaveDate).ToList();
                if (lstFormDataInfos != null && lstFormDataInfos.Any())
                {
                    View popup = LayoutInflater.Inflate(Resource.Layout.popup_log_sent, null);
                    GridView grdLogs = (GridView)popup.FindViewById(Resource.Id.grdLogs);
                    grdLogs.Adapter = new MilkCollecLogsAdapterBrinovo(this, lstFormDataInfos);
                    LayoutHelper.ShowDialog(this, popup, "Historial de registros");
                }
                else
                {
                    LayoutHelper.ShowAlert(this, GetString(Resource.String.text_no_records), GetString(Resource.String.label_dialog_title));
                }
            }
        }
        #endregion

        /// <summary>
        /// Gathers the form body. Tanks are serialized as a nested string, vehicle and route texts
        /// are looked up by their field ids from TripInfo, the farm code comes from AuxValue2, and
        /// the collection center from the last trip scale. Missing lookups leave empty strings or a
        /// zero farm code. SaveDate must already be set, which SaveFormData does before calling
        /// this.
        /// </summary>
        private string BuildFormData()
        {
            string tanksDetails = string.Empty;
            if (TankList != null && TankList.Any())
            {
                tanksDetails = TankList.Serialize();
            }
            string vehicleInternalName = string.Empty;
            var vehicleItemValue = DataFormFieldListItemRepository.GetFormFieldListItemById(VEHICLE_FORM_FIELD_ID, TripInfo.VehicleId);
            if (vehicleItemValue != null)
            {
                vehicleInternalName = vehicleItemValue.AuxValue1;
            }
            string routeExternalCode = string.Empty;
            var routeItemValue = DataFormFieldListItemRepository.GetFormFieldListItemById(ROUTE_FORM_FIELD_ID, TripInfo.TripRouteTemplateId);
            if (routeItemValue != null)
            {
                routeExternalCode = routeItemValue.ListItemText;
            }

            int farmCode = 0;
            var farmValue = DataFormFieldListItemRepository.GetFormFieldListItemById(FARM_FORM_FIELD_ID, EstateSelected.Key);
            if (farmValue != null && farmValue.AuxValue2 != null)
            {
                // AuxValue2 must hold an integer; other text throws, and SaveFormData reports the
                // exception as an alert.
                farmCode = Convert.ToInt32(farmValue.AuxValue2);
            }

            string collectionCenter = string.Empty;
            if (TripScales != null && TripScales.Any())
            {
                collectionCenter = TripScales.LastOrDefault().CheckPointName;
            }

            // RouteExternalCode carries the template id, while RouteSAPCode carries the route item
            // text found above. Signature goes through Convert.ToBoolean, which accepts only true
            // or false text in any case; other dialog text throws and is reported by SaveFormData.
            var formData = new PickingMilkObvatix
            {
                AdditionalFarm = OwnRoute,
                CollectDate = SaveDate,
                CollectionCenter = collectionCenter,
                Comments = txtComments.Text ?? string.Empty,
                FarmCode = farmCode,
                FarmName = EstateSelected.Value,
                OperatorCode = TripInfo.DriverId,
                OperatorName = TripInfo.DriverFullName,
                Seals = txtSeals.Text,
                TanksDetails = tanksDetails,
                Tractor = TripInfo.VehicleName,
                Pipe = TripInfo.ExternalCode ?? string.Empty,
                RouteExternalCode = TripInfo.TripRouteTemplateId,
                VehicleInternalName = vehicleInternalName,
                Signature = Convert.ToBoolean(IsSigned),
                IdTractor = TripInfo.VehicleId,
                IdTransport = string.Empty,
                Delivery = string.Empty,
                SendFarm = false,
                SendMaquila = false,
                RouteSAPCode = routeExternalCode,
                OperatorSAPCode = TripInfo.DriverIdentification,
                TripId = TripId
            };
            return formData.Serialize();
        }
        void btnLog_Click(object sender, EventArgs e)
        {
            BindLogHistory();
        }
        /// <summary>
        /// Restores the normal background of the edited field; only txtSeals is subscribed.
        /// </summary>
        void Txt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            ((EditText)sender).SetBackgroundResource(Resource.Drawable.text_container);
        }

        /// <summary>
        /// Adds a confirmed tank and locks the estate spinner and the additional-estate box, so
        /// every tank in TankList belongs to one estate; a null response changes nothing.
        /// </summary>
        public void OnDialogAgree(Tank response)
        {
            if (response != null)
            {
                TankList.Add(response);
                ddlEstates.Enabled = false;
                chAdditionalEstate.Enabled = false;
            }
        }

        /// <summary>
        /// Action for the duplicate alert: opens the trip scales screen and closes this one.
        /// </summary>
        private void AlertFinishAction(object sender, DialogClickEventArgs e)
        {
            Intent activityTripScale = new Intent(this, typeof(TripsScalesActivity));
            this.StartActivityForResult(activityTripScale, 0);
            this.Finish();
        }

        /// <summary>
        /// Listener for the send confirmation; only the positive button saves.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            if (which.Equals((int)DialogButtonType.Positive))
            {
                SaveFormData();
            }
        }

        /// <summary>
        /// Stores the signature dialog's result; an empty string keeps the form from being sent.
        /// </summary>
        public void OnDialogAgree(string response)
        {
            IsSigned = response;
        }
    }
}
