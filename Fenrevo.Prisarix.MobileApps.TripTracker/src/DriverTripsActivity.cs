/*
 * Shows the driver's trips from the local database in a list and lets the driver refresh them from
 * the server or open one trip. OnCreate builds the view, binds the list, starts the tracking
 * manager and registers a local broadcast receiver whose messages rebind the list. A refresh runs
 * after the confirm dialog is answered: trips and checkpoints load on a background task, then the
 * list, driver name and last update date are set on the UI thread. Picking a trip writes its
 * fields to shared preferences before the detail activity starts, and may copy the logistic event
 * types for its operation type into the trip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.TripTracker.LocalBroadcastReceiver;
using Fenrevo.Prisarix.MobileApps.Utils;
using Google.Android.Material.Snackbar;
using AndroidX.LocalBroadcastManager.Content;
using System.Net;
using System.Web.Services.Protocols;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Lista de los viajes del chofer
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
           Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, MainLauncher = false)]
    public class DriverTripsActivity : MenuBarActivity, IDialogInterfaceOnClickListener
    {
        #region Propiedades/Atributos
        /// <summary>
        /// Public date pattern shown as day/month/four-digit year, for example 05/03/2024.
        /// </summary>
        public static readonly string DATE_FORMAT = "dd/MM/yyyy";
        private readonly string PACKAGE_NAME = Android.App.Application.Context.PackageName;
        /// <summary>
        /// Created with the activity, so its posts run on the looper of the thread that built the
        /// activity; RefresDataApp uses it to get back to the UI.
        /// </summary>
        private Handler mHandler = new Handler();
        /// <summary>
        /// Set in OnCreate and checked for null in OnDestroy before it is unsubscribed and
        /// unregistered.
        /// </summary>
        private LocalBroadcastReceiver.TrackingManagerBroadcastReceiver TrackingManagerBroadcastReceiver;
        /// <summary>
        /// Read from shared preferences on every access, so each repository below is built with
        /// whatever path is stored when it is first used.
        /// </summary>
        private string DatabasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath);
            }
        }
        private ConstraintLayout clDriverTrips;

        #region Declaracion de tareas de repositorios
        [ThreadStatic]
        TripInfoRepository _TripInfoRepository;
        /// <summary>
        /// Lazily built on first access and then reused for the life of the field, even if the
        /// stored database path changes later.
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
        TripLogisticEventTypeRepository _TripLogisticEventTypeRepository;
        public TripLogisticEventTypeRepository TripLogisticEventTypeRepository
        {
            get
            {
                if (_TripLogisticEventTypeRepository == null)
                {
                    _TripLogisticEventTypeRepository = new TripLogisticEventTypeRepository(DatabasePath);
                }
                return _TripLogisticEventTypeRepository;
            }
        }

        [ThreadStatic]
        LogisticEventTypeRepository _LogisticEventTypeRepository;
        public LogisticEventTypeRepository LogisticEventTypeRepository
        {
            get
            {
                if (_LogisticEventTypeRepository == null)
                {
                    _LogisticEventTypeRepository = new LogisticEventTypeRepository(DatabasePath);
                }
                return _LogisticEventTypeRepository;
            }

        }
        #endregion

        [ThreadStatic]
        ApiRestHelper _RestHelper;
        /// <summary>
        /// Built with this activity as its context on first access; LoadCheckPointsTask calls it
        /// from the refresh background task.
        /// </summary>
        public ApiRestHelper RestHelper
        {
            get
            {
                if (_RestHelper == null)
                {
                    _RestHelper = new ApiRestHelper(this);
                }
                return _RestHelper;
            }

        }

        ListView lstTrips;
        TextView lblDriverName;
        /// <summary>
        /// Filled by BindTableTrips; ListTrips_ItemClick indexes it by the clicked row, so it must
        /// match the adapter currently set on lstTrips.
        /// </summary>
        IList<TripInfo> TripsByUser;
        ImageButton btnRefresh;
        AlertDialog AlertDialog { get; set; }
        /// <summary>
        /// Backed by shared preferences; an empty value means no store version has been saved,
        /// which turns off the update prompt in OnCreate.
        /// </summary>
        public string PlayStoreVersion
        {
            get 
            {
                return SharedPreferencesHelper.Get(SessionKeys.PlayStoreVersion); 
            }
            set 
            {
                SharedPreferencesHelper.Add(SessionKeys.PlayStoreVersion, value.ToString());
            }
        }
        #endregion

        #region Constructor/Eventos

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Permissions are checked before the layout is set, so the check does not depend on
            // any view.
            AndroidHelper.ValidatedPermission(Permissions, this);

            //Cargamos la vista de la actividad
            SetContentView(Resource.Layout.driver_trips);

            //Inicializar el diseño de la vista
            InitializeComponents();

            lstTrips = FindViewById<ListView>(Resource.Id.lstTrips);
            btnRefresh = FindViewById<ImageButton>(Resource.Id.btnRefresh);
            clDriverTrips = FindViewById<ConstraintLayout>(Resource.Id.clDriverTrips);

            #region clicks and evetos
            lstTrips.ItemClick += ListTrips_ItemClick;
            btnRefresh.Click += BtnRefresh_Click;

            // The progress dialog is built once here and reused: RefresDataApp shows it before the
            // background work and dismisses it when the UI update finishes.
            var view = LayoutInflater.FromContext(this).Inflate(Resource.Layout.progress_indicator, null);
            view.FindViewById<TextView>(Resource.Id.progress_textview).Text = GetString(Resource.String.load_data);
            AlertDialog = LayoutHelper.ShowProgressDialog(this, view);

            // A caller can pass an error text under this extra; it is shown as an alert as soon as
            // the activity opens.
            string result = Intent.GetStringExtra("Activity_Error");
            if (!string.IsNullOrEmpty(result))
            {
                LayoutHelper.ShowAlert(this, result, GetString(Resource.String.lblAttention));
            }
            #endregion

            // Its returned message is ignored here; only OnRestart shows an empty-list or load
            // error as an alert.
            BindTableTrips();

            SetDriverName();

            StartTrackingManager();

            TrackingManagerBroadcastReceiver = new LocalBroadcastReceiver.TrackingManagerBroadcastReceiver();
            TrackingManagerBroadcastReceiver.OnMessenger += TrackingManagerBroadcastReceiver_OnMessenger;
            // Only local broadcasts with the action "TrackingManagerService" reach the receiver,
            // and each one rebinds the list.
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(TrackingManagerBroadcastReceiver, new IntentFilter("TrackingManagerService"));

            // The version check runs only on API level 24 and above; on older devices no update
            // prompt is shown.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                var versionCode = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

                // The versions are compared as versions, so "1.10" sorts above "1.9"; the compare
                // result is used only when a store version has been saved.
                var compareResult = AndroidHelper.CompareVersions(versionCode, PlayStoreVersion);

                if (!string.IsNullOrEmpty(PlayStoreVersion) && compareResult < 0)
                {
                    var snackBar = Snackbar.Make(clDriverTrips, Resource.String.update_app_content, Snackbar.LengthIndefinite)
                         .SetAction("Actualizar", (v) => SendToUpdate());
                    // The custom duration replaces the indefinite length, so the prompt stays for
                    // 10000 milliseconds unless the driver taps the action.
                    snackBar.Duration = 10000;
                    snackBar.Show();
                }
            }
        }

        #region AppUpdate
        private void SendToUpdate() => GooglePlayServiceClient.TryUpdateAppPlayStore(this, PACKAGE_NAME);
        #endregion

        /// <summary>
        /// The flag carried by the message is not read; any message simply reloads the trips from
        /// the local database.
        /// </summary>
        private void TrackingManagerBroadcastReceiver_OnMessenger(bool obj)
        {
            BindTableTrips();
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            // This activity is passed as the click listener, so the answer reaches OnClick, which
            // starts RefresDataApp.
            LayoutHelper.ShowConfirm(this, GetString(Resource.String.nav_actualizar), this, null,
                GetString(Resource.String.lblAttention),
               "Si",
               "No");
        }

        private void RefresDataApp()
        {
            // Captured by both lambdas: the background task writes it and the continuation reads
            // it after the task ends.
            string errorResult = string.Empty;
            AlertDialog.Show();
            // The button stays disabled until the posted UI update runs, so a second refresh
            // cannot start while one is in progress.
            btnRefresh.Enabled = false;

            Task.Factory.StartNew(() =>
            {
                errorResult = RefreshDriverTrips();              
                // LoadCheckPointsTask is waited on, so the continuation runs only after the
                // checkpoint load finishes; its exceptions fault this task.
                LoadCheckPointsTask().Wait();
            }).ContinueWith(i =>
            {
                // A message already returned by RefreshDriverTrips wins; the task's base exception
                // message is used only when that message is empty.
                if (i.Exception != null && string.IsNullOrEmpty(errorResult))
                    errorResult = i.Exception.GetBaseException().Message;
                // The UI work is posted to mHandler so views, the alert and the progress dialog
                // are touched on the looper thread.
                mHandler.Post(new Action(() =>
                {
                    BindTableTrips();
                    if (string.IsNullOrEmpty(errorResult))
                    {
                        SetDriverName();
                        // Guardamos la ultima fecha de actualizacion sola si
                        // la importacion de los datos se efectuó correctamente
                        LocalDBHelper.SaveLatestUpdateDate();
                    }
                    else
                    {
                        LayoutHelper.ShowAlert(this, errorResult, "");
                    }
                    btnRefresh.Enabled = true;
                    // The tracking manager is started again after every refresh, whether it
                    // succeeded or failed.
                    StartTrackingManager();
                    AlertDialog.Dismiss();
                }));
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Returns an empty string on success or a message to show. When no driver id is stored
        /// yet, driver info is fetched first; if that returns a non-empty message, the trip
        /// download is skipped and the message is returned. For example, a first fetch returning ""
        /// leads to GetTripsByUserNameAsync, and its result becomes the return value.
        /// </summary>
        private string RefreshDriverTrips()
        {
            string result = string.Empty;
            try
            {
                //Si el webservice no ha sido accedido al menos una vez en la sesión
                if (string.IsNullOrEmpty(SharedPreferencesHelper.Get(SessionKeys.DriverId)))
                {
                    Task<string> Task = LocalDBHelper.UpdateDriverInfoAsync();
                    Task.Wait();
                    result = Task.Result;
                }

                result = string.IsNullOrEmpty(result) ?
                    LocalDBHelper.GetTripsByUserNameAsync().Result :
                    result;
            }
            catch (AggregateException aggr)
            {
                // Wait and Result wrap failures in AggregateException; each inner exception
                // overwrites the result, so the last one decides the message. A WebException maps
                // to the invalid-login text and a SoapException to the API error text; any other
                // exception keeps its own message.
                foreach (var e in aggr.Flatten().InnerExceptions)
                {
                    result = e.Message;

                    if (e is WebException)
                    {
                        result = GetString(Resource.String.invalid_login);
                    }

                    if (e is SoapException)
                    {
                        result = GetString(Resource.String.ApiError);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Session values are written before the detail activity is started, so that activity can
        /// read the chosen trip from shared preferences.
        /// </summary>
        private void ListTrips_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            int position = e.Position;
            var trip = TripsByUser[position];

            int TripId = TripsByUser[position].TripId;
            string TemplateName = TripsByUser[position].TripRouteTemplateName;
            int TemplateId = TripsByUser[position].TripRouteTemplateId;
            string VehicleName = TripsByUser[position].VehicleName;
            string ExternalCode = TripsByUser[position].ExternalCode;
            int VehicleId = TripsByUser[position].VehicleId;
            string StatusName = TripsByUser[position].OperatingStatusName;
            int StatusId = TripsByUser[position].OperatingStatusId;
            int fleetId = TripsByUser[position].FleetId;
            int OperationTypeId = TripsByUser[position].OperationTypeId;

            #region Guardamos los datos de sesión en variables locales
            SharedPreferencesHelper.Add(SessionKeys.OperatingStatusName, StatusName);
            SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, TripId.ToString(CultureInfo.InvariantCulture));
            SharedPreferencesHelper.AddInt(SessionKeys.TemplateId, TemplateId);
            SharedPreferencesHelper.Add(SessionKeys.VehicleName, VehicleName);
            SharedPreferencesHelper.Add(SessionKeys.TripExternalCode, ExternalCode);
            SharedPreferencesHelper.AddInt(SessionKeys.OperatingStatusId, StatusId);
            SharedPreferencesHelper.AddInt(SessionKeys.VehicleId, VehicleId);
            SharedPreferencesHelper.AddInt(SessionKeys.FleetId, fleetId);
            #endregion

            e.View.Selected = true;

            //Cargamos los datos de la actividad detalle de los viajes
            LayoutHelper.StartActivity(this, typeof(TripsScalesActivity), false);

            LoadTripsLogisticEvent(trip);
        }

        /// <summary>
        /// Only when the setting "LogisticsEventsEnabled" converts to 1 does it create one trip
        /// event row for each logistic event type whose operation type equals the trip's, copying
        /// the event type id and maximum duration. Any exception, including a setting that does not
        /// convert to a number, is shown as a short toast.
        /// </summary>
        private void LoadTripsLogisticEvent(TripInfo selectedTrip)
        {
            try
            {
                var checkLogisticEventsEnabled = Convert.ToInt32(LocalDBHelper.GetLocalAppSettingValue("LogisticsEventsEnabled"));

                if (checkLogisticEventsEnabled.Equals(1))
                {
                    using (var dbContext = new PrisarixMobileContext(DatabasePath))
                    {
                        List<TripLogisticEventType> logisticEventTypes = LogisticEventTypeRepository.Search(x => x.OperationTypeId == selectedTrip.OperationTypeId, dbContext).ToList()
                          .Select(tl =>
                          {
                              return new TripLogisticEventType()
                              {
                                  TripId = selectedTrip.TripId,
                                  LogisticEvenTypeId = tl.EventTypeId,
                                  MaxAllowedDuration = tl.MaxAllowedDuration
                              };
                          }).ToList();

                        // When no event type matches, nothing is written.
                        if (logisticEventTypes.Any())
                        {
                            foreach (var logisticEvent in logisticEventTypes)
                            {
                                TripLogisticEventTypeRepository.Create(logisticEvent);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Short);
            }
        }

        #region Cargar lista de datos
        /// <summary>
        /// HeaderTitle is set before InitializeHeaderComponents so the header can use it.
        /// </summary>
        private void InitializeComponents()
        {
            HeaderTitle = GetString(Resource.String.driver_trip_title);

            InitializeHeaderComponents();

            lblDriverName = FindViewById<TextView>(Resource.Id.lblDriverName);
        }


        /// <summary>
        /// The name comes from shared preferences, which RefreshDriverTrips fills, so it is set
        /// again after a successful refresh.
        /// </summary>
        private void SetDriverName()
        {
            string driverName = SharedPreferencesHelper.Get(SessionKeys.DriverName);
            lblDriverName.Text = driverName;
        }

        /// <summary>
        /// Reloads every trip from the local database and replaces the adapter. Returns an empty
        /// string when trips exist, the empty-list text when there are none, or the exception
        /// message on failure; after a failure TripsByUser and the adapter keep their previous
        /// values.
        /// </summary>
        string BindTableTrips()
        {
            var result = string.Empty;

            try
            {
                //load all trips
                TripsByUser = TripInfoRepository.GetAll().ToList();

                var adapter = new TripsAdapter(this, TripsByUser);

                lstTrips.Adapter = adapter;

                //Validamos sino hay viajes asignados a la unidad de la cuenta de usuario
                if (!TripsByUser.Any())
                {
                    result = GetString(Resource.String.msg_trip_empty);
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Coming back to this activity from another, such as the trip detail, reloads the list and
        /// shows any empty-list or load message.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            var result = BindTableTrips();
            if (!string.IsNullOrEmpty(result))
            {
                LayoutHelper.ShowAlert(this, result, GetString(Resource.String.lblAttention));
            }
        }

        protected override void OnDestroy()
        {
            // The handler is removed before the receiver is unregistered, so no later broadcast
            // can rebind a destroyed activity's list.
            if (TrackingManagerBroadcastReceiver != null)
            {
                TrackingManagerBroadcastReceiver.OnMessenger -= TrackingManagerBroadcastReceiver_OnMessenger;
                LocalBroadcastManager.GetInstance(this).UnregisterReceiver(TrackingManagerBroadcastReceiver);
            }
            base.OnDestroy();
        }
        #endregion

        #region Metodos de la interfaz IDialogInterfaceOnClickListener
        /// <summary>
        /// The button index is ignored, so any click delivered to this listener starts a refresh.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            RefresDataApp();
        }
        #endregion

        #region Tareas async
        /// <summary>
        /// Checkpoints are loaded from the server only when the local setting
        /// "RoutegramModuleEnable" is exactly "1"; any other or empty value skips the call.
        /// </summary>
        private async Task LoadCheckPointsTask()
        {
            string routegramModuleEnable =
                LocalDBHelper.GetLocalAppSettingValue("RoutegramModuleEnable");

            if (!string.IsNullOrEmpty(routegramModuleEnable) && routegramModuleEnable.Equals("1"))
            {
                await RestHelper.LoadCheckPoints();
            }
        }
        #endregion

        #endregion
    }
}
