/*
 * Shows the scales of the trip selected in the session preferences. It reads the trip and its
 * scales from the local database, draws them in a list and renders a trip summary fragment below
 * them. Session values (token, database path, selected trip, operating status, store version) are
 * read from the "SessionData" preferences each time a property is used, while repositories and the
 * service client are created once, on first use. OnCreate finds the list, wires the controls and
 * popup menu, then binds data, so BindTableTripScales sets TripInfo before the summary, refresh
 * and click handlers read it. Pull-to-refresh fetches new summary figures from the service, stores
 * them in TripInfo and the database, then redraws the summary; a long press on a scale opens a
 * popup whose navigation option uses that scale's coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.View.Menu;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Snackbar;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;
using Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl;
using Fenrevo.Prisarix.MobileApps.Utils;
using ZXing.Net.Mobile.Android;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Orientation and screen size changes are handled by the activity instead of recreating it, so
    /// TripInfo, the scale list and the selected position survive a rotation.
    /// </summary>
    [Activity(
       Label = "@string/app_name",
       Theme = "@style/AppTheme.NoActionBar",
       MainLauncher = false,
       ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
       WindowSoftInputMode = Android.Views.SoftInput.StateAlwaysHidden | Android.Views.SoftInput.AdjustPan
       )]
    public class TripsScalesActivity : MenuBarActivity, AndroidX.AppCompat.View.Menu.MenuBuilder.ICallback, TripSummaryViewerControl.IFragmentListener
    {
        #region Private attributes

        /// <summary>
        /// Package name of the running application, passed to the store update helper by
        /// SendToUpdate.
        /// </summary>
        private readonly string PACKAGE_NAME = global::Android.App.Application.Context.PackageName;
        private const int APPLICATION_ID= 11;
        /// <summary>
        /// Created while the activity is constructed, so posted actions run on that thread's
        /// looper; the refresh path uses it to redraw the summary.
        /// </summary>
        private Handler mHandler = new Handler();
        private ListView lstTripScale;
        private TextView lblTripName;
        private Button btnManageStatus;
        private SwipeRefreshLayout swipeRefreshLayout;
        private ImageView ivTripExtendedInfo;
        private ConstraintLayout clTripScales;
        private TripScalesRepository _TripScalesRepository;
        private TripInfoRepository _TripInfoRepository;

        [ThreadStatic]
        private PrisarixServiceClient _PrisarixServiceClient;

        #endregion

        #region Public attributes

        /// <summary>
        /// Each session property reads the "SessionData" preferences on every access, so a value
        /// changed elsewhere shows up on the next read.
        /// </summary>
        public string UserToken
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserToken,"SessionData");
            }
        }

        public string UserName
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserName,"SessionData");
            }
        }

        private string DatabasePath
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath,"SessionData");
            }
        }

        public int SelectedTripId
        {
            get
            {
                // Convert.ToInt32 turns a missing (null) value into 0 and throws FormatException
                // for text that is not a number.
                return Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));
            }
        }

        private Dto.TripModel.TripInfo TripInfo { get; set; }

        /// <summary>
        /// Built on first access from the DatabasePath stored at that moment and then reused, so a
        /// later change to the stored path is not picked up by this instance.
        /// </summary>
        public TripScalesRepository TripScalesRepository
        {
            get
            {
                if (this._TripScalesRepository == null)
                {
                    this._TripScalesRepository = new TripScalesRepository(this.DatabasePath);
                }

                return this._TripScalesRepository;
            }
        }

        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (this._TripInfoRepository == null)
                {
                    this._TripInfoRepository = new TripInfoRepository(this.DatabasePath);
                }

                return this._TripInfoRepository;
            }
        }

        /// <summary>
        /// Same lazy pattern for the service client that RefresTripSummary calls.
        /// </summary>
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

        public string PlayStoreVersion {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.PlayStoreVersion, "SessionData");
            }
            set
            {
                // The stored value is value.ToString(), so the setter needs a non-null value.
                SharedPreferencesHelper.Add(SessionKeys.PlayStoreVersion, value.ToString(), "SessionData");
            }
        }

        /// <summary>
        /// Index into TripScalesList set by a long press and read when a popup item is chosen; it
        /// lines up with the list because the adapter is built from that same list.
        /// </summary>
        public int ScalePositionSelected { get; set; }

        public AndroidX.AppCompat.View.Menu.MenuPopupHelper MenuPopup { get; set; }

        /// <summary>
        /// Scales of the selected trip in ScaleOrder, indexed by ScalePositionSelected in the popup
        /// handler.
        /// </summary>
        private IList<Dto.TripModel.TripScale> TripScalesList { get; set; }

        #region Trip Summary viewer


        /// <summary>
        /// Summary fragment most recently created by DrawTripSummary; each redraw replaces it.
        /// </summary>
        public TripSummaryViewer TripSummaryViewer
        {
            get;
            set;
        }

        /// <summary>
        /// Set only when a viewer reports its creation through OnFragmentCreated and it is the
        /// latest TripSummaryViewer.
        /// </summary>
        public TripSummaryViewer CurrentTripSummaryViewer
        {
            get;
            set;
        }

        #endregion

        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // lstTripScale must be found before InitializeComponents, which attaches the
            // long-click handler and anchors the popup on it; binding comes last because it writes
            // lblTripName, which is looked up there.
            this.SetContentView(Resource.Layout.activity_trips_scales);
            lstTripScale = this.FindViewById<ListView>(Resource.Id.mListView);
            this.InitializeComponents();
            this.BindTableTripScales();
            global::Android.Views.Window window = this.Window;
            // Keeps the display on while this activity's window is shown.
            window.AddFlags(WindowManagerFlags.KeepScreenOn);
            App.StartDispatcherService();
        }


        #region Scales

        /// <summary>
        /// Enlaza la lista de Viajes programados con el TableView
        /// </summary>
        private void BindTableTripScales()
        {
            using (var context = new PrisarixMobileContext(DatabasePath))
            {
                // Trip and scales are read through one context that is disposed when the block
                // ends.
                this.TripInfo = this.TripInfoRepository.Search(t => t.TripId.Equals(this.SelectedTripId), context).FirstOrDefault();

                // Sorting by ScaleOrder makes list positions follow the scale order: for orders 3,
                // 1, 2 the list shows 1, 2, 3 and position 0 is the scale with order 1.
                this.TripScalesList = this.TripScalesRepository.Search(ts => ts.TripId.Equals(SelectedTripId), context)
                                                                    .OrderBy(x => x.ScaleOrder).ToList().ToList();

                // With no scales nothing is drawn; TripInfo is still assigned and is what the
                // summary, refresh and click handlers read later.
                if (this.TripScalesList.Any())
                {
                    this.lblTripName.Text = this.TripInfo.TripDisplayName;
                    this.DrawTripScales(this.TripScalesList);
                    this.DrawTripSummary();
                }
            }
        }

        /// <summary>
        /// Renderiza la lista de viajes sobre el listView
        /// </summary>
        /// <param name="tripScales"></param>
        private void DrawTripScales(IList<TripScale> tripScales)
        {
            // A null list leaves the previous adapter in place.
            if (tripScales != null)
            {
                TripScalesAdapter adapter = new TripScalesAdapter(this, tripScales);
                this.lstTripScale.Adapter = adapter;
            }
        }

        #endregion

        protected void InitializeComponents()
        {
            lblTripName = FindViewById<TextView>(Resource.Id.lblTripName);
            swipeRefreshLayout = (SwipeRefreshLayout)FindViewById(Resource.Id.swipeContainer);            
            btnManageStatus = FindViewById<Button>(Resource.Id.btnManageStatus);
            ivTripExtendedInfo = FindViewById<ImageView>(Resource.Id.ivtTripInfo);
            clTripScales = FindViewById<ConstraintLayout>(Resource.Id.clTripScales);

            // The button caption is the stored operating status name; BtnManageStatus_Click passes
            // this caption on.
            this.btnManageStatus.Text= SharedPreferencesHelper.Get(SessionKeys.OperatingStatusName,"SessionData");

            this.btnManageStatus.Click += BtnManageStatus_Click;

            this.ivTripExtendedInfo.Click += IvTripExtendedInfo_Click;

            HeaderTitle = GetString(Resource.String.titleTrip);
            base.InitializeHeaderComponents();
            ItemSelected = Resource.Id.TripsScalesActivity;
            InitializeOptionMenuBar();

            //Trip Summary
            swipeRefreshLayout.SetColorSchemeColors(Color.White);
            swipeRefreshLayout.SetProgressBackgroundColorSchemeResource(Resource.Color.colorPrimary);
            swipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

            this.lstTripScale.ItemLongClick += LstTripScale_ItemLongClick;

            // The popup is built once from popup_menu_scales and anchored on the list, and this
            // activity is its callback, so selections arrive in OnMenuItemSelected.
            var popup = new AndroidX.AppCompat.View.Menu.MenuBuilder(this);
            var inflater = new MenuInflater(this);
            this.MenuInflater.Inflate(Resource.Menu.popup_menu_scales, popup);
            this.MenuPopup = new AndroidX.AppCompat.View.Menu.MenuPopupHelper(this,popup, this.lstTripScale);
            popup.SetCallback(this);
            this.MenuPopup.SetForceShowIcon(true);     

            // The installed version name is compared as a version against the stored store
            // version. For example, "1.2" against "1.3" gives a negative result, which offers the
            // update.
            int isCurrentVersion = AndroidHelper.CompareVersions(this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName, this.PlayStoreVersion);

            // An empty stored version skips the prompt, even though the comparison above has
            // already run.
            if (!String.IsNullOrEmpty(this.PlayStoreVersion) && isCurrentVersion < 0)
            {
                Intent intent = new Intent();
                // SetDuration replaces LengthIndefinite, so the bar stays 10 seconds (10000 ms);
                // its action opens the store through SendToUpdate.
                Snackbar.Make(this.clTripScales, Resource.String.action_update_app, Snackbar.LengthIndefinite)
                .SetAction("Actualizar", v => this.SendToUpdate())
                .SetDuration((int)TimeSpan.FromSeconds(10).TotalMilliseconds)
                .Show();
            }


        }

        //Envia a la tienda de Google para descargar la nueva APK
        private void SendToUpdate()
        {
            GooglePlayServiceClient.TryUpdateAppPlayStore(this,this.PACKAGE_NAME);
        }

        #region Trip Scales Events

        private void SwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            // The fetch runs on the thread pool; the continuation is scheduled on the
            // synchronization context current when the refresh event fires and then posted through
            // mHandler, so drawing and stopping the spinner happen on the handler's thread. It
            // runs whether or not the fetch succeeded, so the spinner stops in both cases.
            Task.Run(async () =>
            {
                await RefresTripSummary();
            }).ContinueWith(i =>
            {
                mHandler.Post(() =>
                {
                    this.DrawTripSummary();
                    swipeRefreshLayout.Refreshing = false;
                });
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void LstTripScale_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Kept for OnMenuItemSelected, which reads it once a popup item is chosen.
            this.ScalePositionSelected = e.Position;

            // Shows the popup a third of the way across the list, and y moves it up from the
            // list's bottom edge to the pressed row's bottom: for a list 1200 pixels high and a
            // row ending at 400, y is -(1200 - 400) = -800.
            int x = this.lstTripScale.Width / 3;
            int y = -(this.lstTripScale.Height - e.View.Bottom);
            this.MenuPopup.Show(x,y);
        }
        #endregion

        private void BtnManageStatus_Click(object sender, EventArgs e)
        {
            // The current status id and caption, trip name and trip id are handed to the
            // _ManageStatus constructor; nothing from the call is kept here.
            int operatingId = SharedPreferencesHelper.GetInt(SessionKeys.OperatingStatusId,"SessionData");
            global::Fenrevo.Prisarix.MobileApps.TripTracker.Fragments._ManageStatus manageStatus = new global::Fenrevo.Prisarix.MobileApps.TripTracker.Fragments._ManageStatus(this,this.btnManageStatus.Text, operatingId,this.lblTripName.Text,this.SelectedTripId);
        }


        private void IvTripExtendedInfo_Click(object sender, EventArgs e)
        {
            // Reads the TripInfo loaded by BindTableTripScales; when it has no extended info, only
            // a toast is shown.
            if (!String.IsNullOrEmpty(this.TripInfo.TripExtendedInfo))
            {
                _TripExtendedInfo tripExtendedInfo = new _TripExtendedInfo(this,this.TripInfo);
                return;
            }
            LayoutHelper.ShowToast(this, "Esté viaje no tiene información extendida.");
        }

        public async Task RefresTripSummary()
        {
            try
            {
                // APPLICATION_ID is sent with the selected trip id on every request.
                var tripSummaryResult = await PrisarixServiceClient.GetTripSummaryAsync(this.SelectedTripId, APPLICATION_ID);
                // A null result leaves TripInfo and the database unchanged.
                if (tripSummaryResult != null)
                {

                    //Update Data
                    this.TripInfo.TraveledDistance = tripSummaryResult.TraveledDistance;
                    this.TripInfo.AbruptAccelerations = tripSummaryResult.AbruptAccelerations;
                    this.TripInfo.AbruptBrakings = tripSummaryResult.AbruptBrakings;
                    this.TripInfo.IdleLogs = tripSummaryResult.IdleLogs;
                    this.TripInfo.MovingTime = tripSummaryResult.MovingTime;
                    this.TripInfo.Speedings = tripSummaryResult.Speedings;

                    // The figures are changed on the cached TripInfo in place and then saved, so
                    // DrawTripSummary shows them without reloading.
                    this.TripInfoRepository.Update(this.TripInfo);
                }
            }
            catch (System.AggregateException aggregateException)
            {
                // Each inner exception overwrites message, so the last one decides the text: a
                // WebException gives the network error string, a SoapException the generic data
                // error, anything else its own Message. Exceptions other than AggregateException
                // are not caught here.
                string message = String.Empty;

                foreach (var ex in aggregateException.Flatten().InnerExceptions)
                {
                    message = ex.Message;
                    if (ex is System.Net.WebException) { message = this.GetString(Resource.String.dialogNetworkError); }
                    if (ex is System.Web.Services.Protocols.SoapException) { message = GetString(Resource.String.genericDataError); }
                }

                // The refresh runs off the UI thread; the alert is shown on it.
                RunOnUiThread(() => LayoutHelper.ShowAlert(this, message));
            }
        }

        private void MStandAlonToolBar_MenuItemClick(object sender, AndroidX.AppCompat.Widget.Toolbar.MenuItemClickEventArgs e)
        {
            // Forwards the toolbar item id to the base class menu handling.
            this.BarMenuItemClick(e.Item.ItemId);
        }

        #region Trip Summary

        private void DrawTripSummary()
         {
            // maxValue is the total event count: 2 accelerations, 3 brakings, 1 speeding and 4
            // idle logs give 10. Every score level below gets this same threshold and the same
            // background color.
            int maxValue = this.TripInfo.AbruptAccelerations
                            + this.TripInfo.AbruptBrakings
                            + this.TripInfo.Speedings
                            + this.TripInfo.IdleLogs;

            // Copies the TripInfo figures into the viewer's parameters, including the formatted
            // trip time text.
            var tripSummaryParameters = new Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl.TripSummary()
            {
                AbruptAccelerations = this.TripInfo.AbruptAccelerations,
                AbruptBrakings = this.TripInfo.AbruptBrakings,
                Speedings = this.TripInfo.Speedings,
                TripTime = this.TripInfo.TripTime,
                TripTimeText = this.TripInfo.FormattedTripTime(),
                TraveledDistance = this.TripInfo.TraveledDistance,
                IdleLogs = this.TripInfo.IdleLogs,
                MovingTime = this.TripInfo.MovingTime,
                AverageSpeed = this.TripInfo.AverageSpeed,
                IgnitionTime = this.TripInfo.IgnitionTime
            };

            var scoreLevelSettingList = new List<TripSummaryViewerControl.TripSummaryScoreLevelSetting>
            {
                new TripSummaryViewerControl.TripSummaryScoreLevelSetting()
                {
                    TripSummaryScoreLevel = CustomEnum.TripSummaryScoreLevel.Regular,
                    ThersholdValue = maxValue,
                    BackgroundColor = "#2585F4"
                },
                new TripSummaryViewerControl.TripSummaryScoreLevelSetting()
                {
                    TripSummaryScoreLevel = CustomEnum.TripSummaryScoreLevel.Good,
                    ThersholdValue = maxValue,
                    BackgroundColor = "#2585F4"
                },
                new TripSummaryViewerControl.TripSummaryScoreLevelSetting()
                {
                    TripSummaryScoreLevel = CustomEnum.TripSummaryScoreLevel.Excellent,
                    ThersholdValue = maxValue,
                    BackgroundColor = "#2585F4"
                },
                new TripSummaryViewerControl.TripSummaryScoreLevelSetting()
                {
                    TripSummaryScoreLevel = CustomEnum.TripSummaryScoreLevel.Bad,
                    ThersholdValue = maxValue,
                    BackgroundColor = "#2585F4"
                }
            };

            // Each draw adds a new viewer to the summary container; OnFragmentCreated styles it
            // once it reports creation.
            this.TripSummaryViewer = new TripSummaryViewerControl.TripSummaryViewer(this, tripSummaryParameters, scoreLevelSettingList);
            FragmentUtil.AddFragment(this, this.TripSummaryViewer, Resource.Id.controlTripSumamryViewer);
        }

        #endregion

        public bool OnMenuItemSelected(AndroidX.AppCompat.View.Menu.MenuBuilder p0, IMenuItem p1)
        {
            // Only the navigation option is handled and reported as consumed; any other item
            // returns false.
            bool isConsume = false;

            try
            {
                if (p1.ItemId.Equals(Resource.Id.mWazeOption))
                {
                    isConsume = true;
                    var position = this.ScalePositionSelected;

                    // Latitude and Longitude are nullable, so reading Value on a missing
                    // coordinate throws InvalidOperationException, which ends in the same alert as
                    // a zero coordinate.
                    TripScale tripScale = this.TripScalesList[position];
                    if (tripScale.Latitude.Value != 0 && tripScale.Longitude.Value != 0)
                    {
                        AndroidHelper.GoToWaze(this, tripScale.Latitude.Value, tripScale.Longitude.Value);
                    }
                    else
                    {
                        LayoutHelper.ShowAlert(this, "Esta escala no tiene coordenadas asociadas");
                    }
                }

            }
            catch (ArgumentNullException)
            {
                LayoutHelper.ShowAlert(this, "Esta escala no tiene coordenadas asociadas");
            }
            catch (InvalidOperationException)
            {
                LayoutHelper.ShowAlert(this, "Esta escala no tiene coordenadas asociadas");
            }

            return isConsume;
        }

        /// <summary>
        /// Required by MenuBuilder.ICallback; menu mode changes need no action here.
        /// </summary>
        public void OnMenuModeChange(AndroidX.AppCompat.View.Menu.MenuBuilder p0)
        {
        }

        #region TripSummaryViewer.IFragmentListener Implementations
        public void OnFragmentCreated(AndroidX.Fragment.App.Fragment sender)
        {
            // Callbacks from a viewer other than the latest TripSummaryViewer, such as one
            // replaced by a newer draw, are ignored.
            if (sender == this.TripSummaryViewer)
            {
                this.TripSummaryViewer.BackgroundColor = "#f9f9f9";
                this.TripSummaryViewer.ScoreText = 15;
                this.TripSummaryViewer.ScoreTextColor = "#f5fff5";

                this.CurrentTripSummaryViewer = (TripSummaryViewer)sender;
            }
        }
        #endregion
    }
}
