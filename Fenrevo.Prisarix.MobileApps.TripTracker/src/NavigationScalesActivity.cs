/*
 * Shows one selected trip on a Google Map. It draws the route-template polyline, yellow markers
 * for the trip's scales, optional checkpoint shapes with icons, an orange marker that follows the
 * device, and a trip-summary fragment. OnCreate loads the TripInfo from the local repository, adds
 * the summary fragment and asks for the map asynchronously. OnMapReady then stores the map, starts
 * GPS and compass listening, and draws the route and scales. Session values such as the trip id,
 * template id, cached route JSON and database path come from shared preferences under
 * "SessionData". TripInfo must be loaded before the summary or the scales are drawn, and the map
 * must be set before anything is drawn on it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.GeoReferenceModel;
using Fenrevo.Prisarix.MobileApps.Dto.Routegram;
using Fenrevo.Prisarix.MobileApps.TripTracker.CustomEnum;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl;
using Android.Runtime;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    [Activity(
        Label = "@string/app_name",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
        WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustPan,
        MainLauncher = false,
        Theme = "@style/AppTheme.NoActionBar")]

    public class NavigationScalesActivity : MenuBarActivity, IOnMapReadyCallback, ILocationListener,
        ISensorEventListener, GoogleMap.IOnMapLoadedCallback, TripSummaryViewerControl.IFragmentListener
    {
        /// <summary>
        /// Sent as the application id argument to both service calls, GetRouteTemplateInfo and
        /// GetTripSummaryAsync.
        /// </summary>
        private int APPLICATION_ID = 11;
        /// <summary>
        /// Starts true and is used up by DrawMyLocationPointOnMap. The first location that arrives
        /// while IsCheckingRoute is true returns early without clearing that flag. Later such
        /// arrivals clear it.
        /// </summary>
        private bool SecondTry = true;
        /// <summary>
        /// Read from the local setting "DeviceLocationUpdateTimespanMinutes" in
        /// InitializeComponents and turned into milliseconds in RunRequestLocation.
        /// </summary>
        private int IntervalMinutesForLocation;
        /// <summary>
        /// Set by DrawRoute once the map is ready. Until then it is null, so the center button's
        /// call fails inside CenterPointsOnMap and shows the generic centering message.
        /// </summary>
        private List<LatLng> ShapePoints;
        /// <summary>
        /// Rebuilt by DrawTripsScales. CenterPointsOnMap uses it when the route has no points.
        /// </summary>
        private List<LatLng> TripScales;

        /// <summary>
        /// Map_CameraChange increments this counter. It goes back to 0 after the fourth camera
        /// event, or whenever DrawMyLocationPointOnMap moves the camera.
        /// </summary>
        private int delayPushRequired = 0;
        /// <summary>
        /// While true, DrawMyLocationPointOnMap does not move the location marker or the camera.
        /// </summary>
        private bool IsCheckingRoute = false;

        /// <summary>
        /// Taken from the application context when the activity is built. It serves the GPS check,
        /// update requests, the last-known location, and removal in OnDestroy.
        /// </summary>
        LocationManager locationManager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
        /// <summary>
        /// A Handler built with no arguments is bound to the looper of the thread that creates the
        /// activity. Posting GeometryOnMap through it defers the drawing to a later turn of that
        /// loop.
        /// </summary>
        Android.OS.Handler mHandler = new Android.OS.Handler();

        /// <summary>
        /// Rounded compass reading written by OnSensorChanged and used as the camera bearing when
        /// following the device.
        /// </summary>
        private float _headingDevice;

        /// <summary>
        /// Created lazily by the TripInfoRepository property.
        /// </summary>
        [ThreadStatic]
        TripInfoRepository _TripInfoRepository;

        /// <summary>
        /// Created lazily by the PrisarixServiceClient property.
        /// </summary>
        PrisarixServiceClient _PrisarixServiceClient;
        /// <summary>
        /// Both coordinates at 0 are read by CenterPointOnMap as "no position yet".
        /// </summary>
        private double _latitude = 0;

        private double _longitude = 0;

        /// <summary>
        /// Assigned in InitializeMapComponents, so it stays null until OnMapReady has run.
        /// </summary>
        GoogleMap map;
        private static readonly LatLng DEFAULT_POSITION = new LatLng(4.703162, -74.028259);
        /// <summary>
        /// Stroke width for the route polyline drawn in DrawRoute.
        /// </summary>
        public static readonly float DEFAULT_LINE_WIDTH = Convert.ToSingle(21);

        /// <summary>
        /// Icon entries from the checkpoint JSON. GetBitmapIcon searches them by iconName.
        /// </summary>
        private List<Images> Images = new List<Images>();
        /// <summary>
        /// Checkpoint features whose TemplateId matches SelectedTemplateId. The list stays empty
        /// when nothing matches.
        /// </summary>
        private List<Feature> Features = new List<Feature>();
        /// <summary>
        /// Holds only the icon markers created for Point features. The checkpoint switch toggles
        /// their visibility. Markers drawn for polygon or line vertices are not kept here.
        /// </summary>
        private List<Marker> Marker = new List<Marker>();

        /// <summary>
        /// Read once when the activity is constructed. A value of 0 makes GetCheckPointsWithIcons
        /// load nothing.
        /// </summary>
        int SelectedTemplateId = SharedPreferencesHelper.GetInt(SessionKeys.TemplateId, "SessionData");

        SwitchCompat swShowCheckPoints;

        ImageButton btnRoadCenter;
        ImageButton btnMyPosition;
        #region Propities

        /// <summary>
        /// Guards RunRequestDevices so the heading and location listeners are registered once. It
        /// is reset to false when GPS is found disabled.
        /// </summary>
        public bool IsBeingMonitored { get; set; }

        public string UserToken => SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");

        /// <summary>
        /// The stored string is passed to Convert.ToInt32. A null string gives 0, and non-numeric
        /// text throws FormatException.
        /// </summary>
        public int SelectedTripId => Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"));

        /// <summary>
        /// Heading of the device 
        /// </summary>
        public float HeadingDevice { get => _headingDevice; set => _headingDevice = value; }

        string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");

        /// <summary>
        /// The repository is built on first access with the DatabasePath stored at that moment. The
        /// same instance is reused afterward.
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

        public Marker LocationMarker { get; set; }

        /// <summary>
        /// A single client is created on first use and shared by the route-template and
        /// trip-summary calls.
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

        /// <summary>
        /// Actual device latitude
        /// </summary>
        public double Latitude { get => _latitude; set => _latitude = value; }

        /// <summary>
        /// Actual device longitude
        /// </summary>
        public double Longitude { get => _longitude; set => _longitude = value; }

        /// <summary>
        /// A {Json String} that com from the Xamarin Form App where is include the tripSummary data. 
        /// </summary>
        public string TripSummary
        {
            // Stored and returned as raw text in the session preferences, without parsing.
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.TripSummary, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.TripSummary, value, "SessionData");
            }
        }

        /// <summary>
        /// Set by DrawTripSummary. OnFragmentCreated compares incoming fragments against this
        /// reference.
        /// </summary>
        public TripSummaryViewerControl.TripSummaryViewer TripSummaryViewer { get; set; }

        /// <summary>
        /// Assigned only after the summary fragment reports its creation through OnFragmentCreated.
        /// </summary>
        public TripSummaryViewerControl.TripSummaryViewer CurrentTripSummaryViewer { get; set; }

        public TripInfo TripInfo { get; set; }

        #endregion

        /// <summary>
        /// The call order matters. The layout must be set before FindViewById in
        /// InitializeComponents. GetTripInfo must run before DrawTripSummary, which reads TripInfo
        /// fields. SetUpMap only requests the map, and the route and scales are drawn later in
        /// OnMapReady.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            AndroidHelper.ValidatedPermission(Permissions, this);

            SetContentView(Resource.Layout.ActivityGoogleMaps);

            // Keeps the display on while this activity is in the foreground, so the followed
            // position stays visible.
            Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);

            InitializeComponents();
            GetTripInfo();
            SetUpMap();
            DrawTripSummary();

        }

        /// <summary>
        /// Location updates and the compass listener registered in RunRequestHeading are removed
        /// here.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            GeoInfoHelper.RemoveUpdates(locationManager, this);
            // The sensor service is looked up again here. The null-conditional call skips
            // unregistering if the lookup does not yield a SensorManager.
            SensorManager SensorManager = GetSystemService(Context.SensorService) as SensorManager;
            SensorManager?.UnregisterListener(this);
        }

        #region Initialization
        /// <summary>
        /// Set the components used.
        /// </summary>
        protected void InitializeComponents()
        {
            swShowCheckPoints = FindViewById<SwitchCompat>(Resource.Id.swShowCheckPoints);

            btnRoadCenter = FindViewById<ImageButton>(Resource.Id.btnRoadCenter);
            btnMyPosition = FindViewById<ImageButton>(Resource.Id.btnMyPosition);

            btnRoadCenter.Click += this.BtnCenterMap_Click;
            btnMyPosition.Click += this.BtnMyPosition_Click;

            HeaderTitle = GetString(Resource.String.navigation_scales);

            InitializeHeaderComponents();

            ItemSelected = Resource.Id.NavigationScalesActivity;

            InitializeOptionMenuBar();

            // A missing setting converts to 0, which becomes a 0 ms update interval in
            // RunRequestLocation. A non-numeric value throws here.
            IntervalMinutesForLocation = Convert.ToInt32(LocalDBHelper.GetLocalAppSettingValue("DeviceLocationUpdateTimespanMinutes"));

            // Checkpoints are loaded, and the switch is shown and wired, only when the setting
            // equals "1". Otherwise the switch keeps its layout visibility and gets no click
            // handler.
            string value = LocalDBHelper.GetLocalAppSettingValue("RoutegramModuleEnable");
            if (!string.IsNullOrEmpty(value))
            {
                if (value.Equals("1"))
                {
                    GetCheckPointsWithIcons();
                    swShowCheckPoints.Visibility = Android.Views.ViewStates.Visible;
                    swShowCheckPoints.Click += this.SwShowCheckPoints_Click;
                }
            }
        }
        #endregion

        #region Botoneras

        /// <summary>
        /// On the first click the Marker list is empty, so the toggle does nothing and
        /// GeometryOnMap is posted to draw the features, with markers visible. Later clicks flip
        /// Visible on each stored marker. If no Point feature produced a marker, the list stays
        /// empty and every click posts GeometryOnMap again. Without features, or without icons,
        /// only a toast is shown.
        /// </summary>
        private void SwShowCheckPoints_Click(object sender, EventArgs e)
        {
            // Time for the click handling is logged at debug level under the "Routograme" tag. The
            // posted drawing is not included, because it runs afterward.
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (Features.Any())
            {
                if (Images.Any())
                {
                    Marker.ForEach(m => m.Visible = !m.Visible);
                    if (!Marker.Any())
                    {
                        mHandler.Post(() => GeometryOnMap());
                    }                    
                }
                else
                {
                    LayoutHelper.ShowToast(this, "No se encontraron iconos asociados para los puntos de interes.", ToastLength.Long);
                }
            }
            else
            {
                LayoutHelper.ShowToast(this, "El viaje seleccionado no cuenta con puntos de interes para la ruta.", ToastLength.Long);
            }
            stopWatch.Stop();
            var timeShowCheckPoints = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Routograme", $"ShowCheckPoints {timeShowCheckPoints}");
        }


        /// <summary>       
        /// Centers the map on the current position.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BtnMyPosition_Click(object sender, EventArgs e)
        {
            // CenterPointOnMap returns false when the map is null or no fix is stored. In that
            // case the last known location is used. Any exception, including one from a null last
            // location, is shown as a toast.
            try
            {
                if (!CenterPointOnMap(map))
                {
                    CenterLastPoint(map);
                }
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Long);
            }
        }

        /// <summary>        
        /// Center all the points in a trip.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BtnCenterMap_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the message of any exception CenterPointsOnMap throws, such as when there
                // are no route or scale points or before the route is loaded.
                CenterPointsOnMap(map);
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Long);
            }
        }

        #endregion

        #region Trip

        /// <summary>
        /// It allows recover the points on SharedPreferences if the user navigate to another trip 
        /// or consult the data of route from service, if they don't find the info in the device.
        /// </summary>
        List<LatLng> GetRoutePoints()
        {
            List<LatLng> Points = new List<LatLng>();
            Route Route = new Route();

            string UserName = SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
            string UserToken = SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            string RouteText = SharedPreferencesHelper.Get(SessionKeys.RouteTemplate, "SessionData");
            string NavigationTripId = SharedPreferencesHelper.Get(SessionKeys.NavigationTripId, "SessionData");
            string iTripId = SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData");

            if (!string.IsNullOrEmpty(RouteText) && NavigationTripId == iTripId)
            {
                Route = JsonHelper.Deserialize<Route>(RouteText);
            }
            else
            {
                try
                {
                    Route = this.PrisarixServiceClient.GetRouteTemplateInfo(this.SelectedTemplateId, this.APPLICATION_ID);

                    var jsonRouteResponse = JsonHelper.Serialize<Route>(Route);
                    SharedPreferencesHelper.Add(SessionKeys.RouteTemplate, jsonRouteResponse, "SessionData");
                }
                catch (Exception)
                {
                    LayoutHelper.ShowToast(this, GetString(Resource.String.mge_connection), ToastLength.Short);
                }
            }
            if (Route != null && Route.RoutePoints != null)
            {
                foreach (var routePoints in Route.RoutePoints)
                {
                    Points.Add(new LatLng(routePoints.Latitude, routePoints.Longitude));
                }
            }

            return Points;
        }

        /// <summary>
        /// Obtains the trip info with its scales.
        /// </summary>
        private void GetTripInfo()
        {
            // SelectedTripId is converted from preferences on every access, so this loads the trip
            // currently selected in the session.
            TripInfo = TripInfoRepository.GetWithScales(SelectedTripId);
        }

        /// <summary>
        /// Draw the trip scales points.
        /// </summary>
        public void DrawTripsScales()
        {

            TripScales = new List<LatLng>();
            foreach (TripScale TripScale in TripInfo.TripScales)
            {
                LatLng Lating = new LatLng(TripScale.Latitude.GetValueOrDefault(), TripScale.Longitude.GetValueOrDefault());
                TripScales.Add(Lating);
                DrawPointOnMap(Lating, TripScale.CheckPointName, MarkerColor.Yellow);
            }
        }

        #endregion

        #region Implements Maps Events

        /// <summary>
        /// Initializes the map, then draws the route and the trip scales.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            InitializeMapComponents(googleMap);
            DrawRoute();
            DrawTripsScales();
        }
        #endregion

        #region Set Events Map and Init Components
        /// <summary>
        /// Set everythin  with map.
        /// </summary>
        /// <param name="googleMap"></param>
        private void InitializeMapComponents(GoogleMap googleMap)
        {
            try
            {
                map = googleMap;

                map.MyLocationEnabled = true;

                RunRequestDevices();

                // Makes OnMapLoaded run once the map has finished loading.
                map.SetOnMapLoadedCallback(this);

                map.UiSettings.MapToolbarEnabled = true;

                // A 125-pixel bottom padding moves the map's controls and camera center up from
                // the bottom edge.
                map.SetPadding(0, 0, 0, 125);


            }
            catch
            {
                LayoutHelper.ShowToast(this, $"El servicio de ubicacion no esta disponible, intente nuevamente", ToastLength.Long);
            }
        }

        #endregion

        #region Map Utils

        /// <summary>
        /// The map is centered on {Latitude, Longitude}
        /// </summary>
        /// <param name="map"></param>
        /// <param name="zoom">The zoom factor to apply</param>
        /// <param name="bearnig">The bearing factor to apply</param>
        /// <param name="tilt">The tilt factor to apply</param>
        /// <returns> true if the map is centered, otherwise false.
        /// </returns>
        bool CenterPointOnMap(GoogleMap map, double zoom = 18, double bearnig = 10, double tilt = 80)
        {
            bool Result = false;
            try
            {
                if (map != null && (Latitude != 0 || Longitude != 0))
                {
                    LatLng CurrentPosition = new LatLng(Latitude, Longitude);

                    var cameraPosition = new CameraPosition.Builder()
                        .Target(CurrentPosition).Bearing(Convert.ToSingle(bearnig)).Tilt(Convert.ToSingle(tilt)).Zoom(Convert.ToSingle(zoom))
                        .Build();
                    map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(cameraPosition));
                    Result = true;
                }
            }
            catch
            {
                throw new Exception("No se ha podido centrar en la posición actual");
            }
            return Result;
        }

        /// <summary>
        /// Centers all trip points
        /// </summary>
        /// <param name="map"></param>
        /// <param name="padding"></param>
        /// <returns></returns>
        bool CenterPointsOnMap(GoogleMap map, int padding = 200)
        {
            bool Result = false;
            try
            {
                LatLngBounds.Builder builder = new LatLngBounds.Builder();

                if (ShapePoints.Any())
                {
                    foreach (LatLng item in ShapePoints)
                    {
                        builder.Include(item);
                    }
                    Result = true;
                }
                else if (TripScales.Any())
                {
                    foreach (LatLng item in TripScales)
                    {
                        builder.Include(item);
                    }
                    Result = true;
                }

                LatLngBounds bounds = builder.Build();
                map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(bounds, padding));
            }
            catch (Java.Lang.IllegalStateException ex)
            {
                throw ex;
            }
            catch
            {
                throw new Exception("No se ha podido centrar en la posición actual");
            }
            return Result;
        }

        /// <summary>
        /// Centers the map on the last known location.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="zoom"></param>
        /// <param name="bearnig"></param>
        /// <param name="tilt"></param>
        void CenterLastPoint(GoogleMap map, double zoom = 18, double bearnig = 10, double tilt = 80)
        {
            Location LatestLocation = GeoInfoHelper.GetLastLocation(locationManager);
            Latitude = LatestLocation.Latitude;
            Longitude = LatestLocation.Longitude;
            CenterPointOnMap(map, zoom, bearnig, tilt);
        }

        /// <summary>
        /// The counter decides what each camera event does. Event 1 does nothing. Events 2 and 3
        /// save zoom, bearing and tilt. Event 4 saves them, sets IsCheckingRoute to true and resets
        /// the counter. The next location update is then held back by DrawMyLocationPointOnMap.
        /// </summary>
        private void Map_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            float zoom = map.CameraPosition.Zoom;
            LatLng target = map.CameraPosition.Target;
            float bearnig = map.CameraPosition.Bearing;
            float tilt = map.CameraPosition.Tilt;
            delayPushRequired++;
            if (delayPushRequired > 1)
            {
                IsCheckingRoute = false;
                SaveCurrentLocation(zoom, bearnig, tilt, target);

                if (delayPushRequired > 2)
                {
                    IsCheckingRoute = false;
                    if (delayPushRequired > 3)
                    {
                        IsCheckingRoute = true;
                        delayPushRequired = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the last location  of the map 
        /// </summary>
        /// <param name="zoom"></param>
        /// <param name="bearing"></param>
        /// <param name="tilt"></param>
        /// <param name="target"></param>
        void SaveCurrentLocation(float zoom, float bearing, float tilt, LatLng target)
        {
            SharedPreferencesHelper.AddDouble(SessionKeys.CurrentZoom, zoom, "SessionData");
            SharedPreferencesHelper.AddDouble(SessionKeys.CurrentTilt, tilt, "SessionData");
            SharedPreferencesHelper.AddDouble(SessionKeys.CurrentBearing, bearing, "SessionData");

        }
        #endregion

        #region Drawer Control 
        /// <summary>
        /// Creates the trin summary controll. 
        /// </summary>
        private void DrawTripSummary()
        {
            int score = TripInfo.AbruptAccelerations + TripInfo.AbruptBrakings + TripInfo.Speedings + TripInfo.IdleLogs;


            Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl.TripSummary TripSummary = new TripSummaryViewerControl.TripSummary()
            {
                AbruptAccelerations = TripInfo.AbruptAccelerations,
                AbruptBrakings = TripInfo.AbruptBrakings,
                Speedings = TripInfo.Speedings,
                TripTime = TripInfo.TripTime,
                TripTimeText = TripInfo.FormattedTripTime(),
                TraveledDistance = TripInfo.TraveledDistance,
                IdleLogs = TripInfo.IdleLogs,
                MovingTime = TripInfo.MovingTime,
                AverageSpeed = TripInfo.AverageSpeed,
                IgnitionTime = TripInfo.IgnitionTime
            };

            List<TripSummaryScoreLevelSetting> TripSummaryScoreLevelSetting = new List<TripSummaryScoreLevelSetting>();
            TripSummaryScoreLevelSetting.Add(new TripSummaryScoreLevelSetting()
            {
                TripSummaryScoreLevel = TripSummaryScoreLevel.Regular,
                ThersholdValue = score,
                BackgroundColor = "#2585F4"
            });

            TripSummaryScoreLevelSetting.Add(new TripSummaryScoreLevelSetting()
            {
                TripSummaryScoreLevel = TripSummaryScoreLevel.Good,
                ThersholdValue = score,
                BackgroundColor = "#2585F4"
            });

            TripSummaryScoreLevelSetting.Add(new TripSummaryScoreLevelSetting()
            {
                TripSummaryScoreLevel = TripSummaryScoreLevel.Excellent,
                ThersholdValue = score,
                BackgroundColor = "#2585F4"
            });
            TripSummaryScoreLevelSetting.Add(new TripSummaryScoreLevelSetting()
            {
                TripSummaryScoreLevel = TripSummaryScoreLevel.Bad,
                ThersholdValue = score,
                BackgroundColor = "#2585F4"
            });

            // The fragment goes into the tripSummaryViewer container. Its styling is applied
            // later, when it calls back OnFragmentCreated.
            TripSummaryViewer = new TripSummaryViewerControl.TripSummaryViewer(this, TripSummary, TripSummaryScoreLevelSetting);
            FragmentUtil.AddFragment(this, TripSummaryViewer, Resource.Id.tripSummaryViewer);
        }

        /// <summary>
        /// Refresh the TripSummaryControl.
        /// </summary>
        /// <returns></returns>
        public async Task RefresTripSummary()
        {
            try
            {
                var TripSummary = await PrisarixServiceClient.GetTripSummaryAsync(SelectedTripId, APPLICATION_ID);

                if (TripSummary != null)
                {
                    //actualiza los datos en la variable global
                    TripInfo.TraveledDistance = TripSummary.TraveledDistance;
                    TripInfo.AbruptAccelerations = TripSummary.AbruptAccelerations;
                    TripInfo.AbruptBrakings = TripSummary.AbruptBrakings;
                    TripInfo.IdleLogs = TripSummary.IdleLogs;
                    TripInfo.MovingTime = TripSummary.MovingTime;
                    TripInfo.Speedings = TripSummary.Speedings;
                    // Guarda el viaje en el dispositivo
                    TripInfoRepository.Update(TripInfo);
                }
            }
            catch (Exception e)
            {
                // Failures are flattened, and each inner exception replaces the message. The alert
                // therefore shows only the last one. For example, a WebException followed by
                // another error shows the other error's text. A WebException alone shows the
                // connection string, and a SoapException shows the equipment string.
                AggregateException x = e as AggregateException ?? new AggregateException(e);
                string message = string.Empty;
                foreach (var ex in x.Flatten().InnerExceptions)
                {
                    message = ex.Message;
                    //Connectivity problem
                    if (ex is System.Net.WebException)
                    {
                        message = GetString(Resource.String.mge_connection);
                    }

                    //Equipment status not available
                    if (ex is SoapException)
                    {
                        message = GetString(Resource.String.mge_soapequipment);
                    }
                }

                LayoutHelper.ShowAlert(this, message);
            }
        }
        #endregion

        #region Methods of device events

        /// <summary>
        /// Listeners are registered only when the GPS provider is enabled and monitoring is not
        /// already active. Heading is registered before location, so a bearing can be read by the
        /// time the first location arrives.
        /// </summary>
        private void RunRequestDevices()
        {
            //Checks if the device gps services are enabled
            bool IsGPSEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);

            if (!IsGPSEnabled)
            {
                LayoutHelper.ShowToast(this, GetString(Resource.String.mge_gps_enable), ToastLength.Short);
                IsBeingMonitored = false;
            }
            else
            {
                if (!IsBeingMonitored)
                {
                    RunRequestHeading();
                    RunRequestLocation();
                    IsBeingMonitored = true;
                }
            }
        }

        /// <summary>
        /// Registers this activity for location updates at the configured interval. Any failure,
        /// such as a conversion error, is shown as a toast instead of being thrown.
        /// </summary>
        private void RunRequestLocation()
        {
            try
            {
                // The interval setting is converted with TimeSpan.FromMinutes. For example, a
                // stored 5 gives 300000 ms between updates. The minimum distance is 0 m.
                double TimeToWait = Convert.ToDouble(IntervalMinutesForLocation);
                var TimeToWait2 = TimeSpan.FromMinutes(TimeToWait);
                GeoInfoHelper.RequestLocation(locationManager, Convert.ToInt64(TimeToWait2.TotalMilliseconds), 0f, true, this);
            }
            catch (Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Long);
            }
        }

        /// <summary>
        /// Registers this activity as the sensor listener, so readings arrive in OnSensorChanged.
        /// OnDestroy unregisters it.
        /// </summary>
        private void RunRequestHeading()
        {
            SensorManager SensorManager = GetSystemService(Context.SensorService) as SensorManager;
            GeoInfoHelper.RequestHeading(SensorManager, this);
        }

        #endregion

        #region Handle Map Lines and points
        /// <summary>
        /// ShapePoints is replaced on each call and is never null afterward. When the route is
        /// empty, nothing is drawn and centering falls back to the trip scales.
        /// </summary>
        public void DrawRoute()
        {
            ShapePoints = GetRoutePoints();

            if (ShapePoints.Any())
            {
                GoogleMapsHelper.CreatePolyline(map, ShapePoints, Color.Red, DEFAULT_LINE_WIDTH);
            }
        }

        /// <summary>
        /// Runs only while no map is stored. The framework MapFragment from the layout calls
        /// OnMapReady asynchronously on the main thread.
        /// </summary>
        private void SetUpMap()
        {
            if (map == null)
            {
                var fragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
                fragment.GetMapAsync(this);
            }
        }

        #endregion

        #region IFragmentsListener interface implementation.

        /// <summary>
        /// Handles the Fragment creation event, allowing initialize fragments data.
        /// </summary>
        /// <param name="sender">The sender as an instance of <see cref="Fragment"/></param>
        public void OnFragmentCreated(AndroidX.Fragment.App.Fragment sender)
        {
            if (sender == TripSummaryViewer)
            {
                TripSummaryViewer.BackgroundColor = "#f9f9f9";
                TripSummaryViewer.ScoreText = 15;
                TripSummaryViewer.ScoreTextColor = "#f5fff5";
                CurrentTripSummaryViewer = (TripSummaryViewerControl.TripSummaryViewer)sender;
            }
        }
        #endregion

        #region Device Actions
        /// <summary>
        /// When not held back, the previous location marker is removed before the new orange one is
        /// added, so at most one exists. The camera then follows the point with the compass
        /// bearing, tilt 70 and zoom 18, and the hold-back state is cleared. When held back with
        /// SecondTry still true, update 1 only uses up SecondTry, update 2 clears the flag, and
        /// update 3 draws. In later hold-backs, one update clears the flag.
        /// </summary>
        public void DrawMyLocationPointOnMap(Location location)
        {
            if (!IsCheckingRoute)
            {
                if (location != null)
                {
                    LatLng UserPointLocation = new LatLng(location.Latitude, location.Longitude);

                    if (LocationMarker != null)
                    {
                        LocationMarker.Remove();
                    }

                    LocationMarker = DrawPointOnMap(UserPointLocation, string.Empty, MarkerColor.Orange);

                    var cameraPosition = new CameraPosition.Builder();
                    cameraPosition.Target(UserPointLocation);
                    cameraPosition.Bearing(HeadingDevice);

                    cameraPosition.Tilt(70);
                    cameraPosition.Zoom(18);
                    CameraPosition Camera = cameraPosition.Build();
                    map.AnimateCamera(CameraUpdateFactory.NewCameraPosition(Camera));
                    delayPushRequired = 0;
                    IsCheckingRoute = false;                    
                }
            }
            else
            {
                if (SecondTry)
                {
                    SecondTry = false;
                    return;
                }

                IsCheckingRoute = false;
            }
        }

        /// <summary>
        /// Returns null and adds nothing when the location is null. Otherwise it returns the marker
        /// created on the current map.
        /// </summary>
        public Marker DrawPointOnMap(LatLng pointLocation, String pointName, MarkerColor pointColor)
        {
            Marker RouteOrigin = null;
            if (pointLocation != null)
            {
                RouteOrigin = GoogleMapsHelper.CreateMarker(map, pointLocation, pointName, pointColor);
            }

            return RouteOrigin;
        }

        /// <summary>
        /// The checkpoint JSON is parsed with Newtonsoft. Every image is kept, but only features
        /// whose TemplateId equals SelectedTemplateId are kept. Features is replaced only when at
        /// least one matches.
        /// </summary>
        private void GetCheckPointsWithIcons()
        {
            if (SelectedTemplateId != 0)
            {
                CheckPointData LocalPoints = JsonConvert.DeserializeObject<CheckPointData>(GeoInfoHelper.GetCheckPointJson(this));
                Images = LocalPoints.images.ToList();
                var FeaturesList = LocalPoints.points.features.Where(f => f.properties.TemplateId == SelectedTemplateId);
                if (FeaturesList.Any())
                {
                    Features = FeaturesList.ToList();
                }
            }
        }

        /// <summary>
        /// Uses the first image whose iconName matches exactly. Spaces are turned back into '+'
        /// characters before Base64 decoding, because form-style URL decoding turns '+' into
        /// spaces. Decoding errors are logged under "Geofence" and give null, and so do missing
        /// icons. BitmapFactory also returns null for bytes it cannot decode.
        /// </summary>
        private Bitmap GetBitmapIcon(string iconName)
        {
            Bitmap BitmapImage = null;
            try
            {
                string imageData = Images.Where(i => i.iconName.Equals(iconName)).Select(c => c.iconData as string).FirstOrDefault();
                if(!string.IsNullOrEmpty(imageData))
                {
                    imageData = imageData.Replace(" ", "+");
                    var imageBytes = Convert.FromBase64String(imageData);
                    BitmapImage = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Geofence", ex.Message);
            }
            return BitmapImage;
        }

        /// <summary>
        /// Marker is recreated before drawing, so the switch afterward toggles only the markers
        /// from this pass. The elapsed time is logged under "Routograme".
        /// </summary>
        private void GeometryOnMap()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            Marker = new List<Marker>();

            foreach (Feature feature in Features)
            {
                DrawShapeOnMap(feature);
            }
            stopWatch.Stop();
            var timeGeometryOnMap = stopWatch.Elapsed.TotalSeconds;
            Log.Debug("Routograme", $"GeometryOnMap  {timeGeometryOnMap}");
        }

        /// <summary>
        /// Matching is by exact, case-sensitive text. Only "Point", "Polygon" and "Linestring" are
        /// drawn, and any other type is skipped without notice.
        /// </summary>
        private void DrawShapeOnMap(Feature feature)
        {
            string geometryType = feature.geometry.type;
            switch (geometryType)
            {
                case "Point":
                    DrawPoint(feature);
                    break;
                case "Polygon":
                    DrawPolygon(feature);
                    break;
                case "Linestring":
                    DrawLinestring(feature);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The coordinates are turned into text and parsed as a JSON array. The first element is
        /// passed as LatLng's longitude and the second as its latitude. A one-vertex polygon is
        /// added at the point. When the icon resolves, it is scaled to 70 by 70 pixels and its
        /// marker is added to Marker so the switch can toggle it.
        /// </summary>
        private void DrawPoint(Feature feature)
        {
            int width = 10 * 7;
            int height = 10 * 7;

            PolygonOptions circleAtOrigin = new PolygonOptions();

            object[] coordinates = System.Text.Json.JsonSerializer.Deserialize<object[]>(System.Convert.ToString(feature.geometry.coordinates));

            double LatitudePoint = System.Convert.ToDouble(System.Convert.ToString(coordinates[0]));
            double LongitudePoint = System.Convert.ToDouble(System.Convert.ToString(coordinates[1]));

            LatLng location = new LatLng(LongitudePoint, LatitudePoint);

            circleAtOrigin.Add(location);
            map.AddPolygon(circleAtOrigin);

            if (!string.IsNullOrEmpty(feature.properties.iconName))
            {
                Bitmap bitmap = GetBitmapIcon(feature.properties.iconName);

                if (bitmap != null)
                {
                    bitmap = Bitmap.CreateScaledBitmap(bitmap, width, height, false);

                    MarkerOptions markerOptions = new MarkerOptions().SetPosition(location).SetTitle(feature.properties.name)
                        .SetIcon(BitmapDescriptorFactory.FromBitmap(bitmap));
                    Marker mark = map.AddMarker(markerOptions);

                    Marker.Add(mark);
                }
            }
        }

        /// <summary>
        /// The coordinates are read as rings of pairs, and the vertices of every ring are appended
        /// in order to one polygon outline. As in DrawPoint, the first value of each pair becomes
        /// the longitude. Fill and stroke both use the feature color. An unscaled icon marker is
        /// placed at every vertex, and these markers are not stored in Marker.
        /// </summary>
        private void DrawPolygon(Feature feature)
        {
            PolygonOptions polygonOptions = new PolygonOptions();
            // Color.ParseColor throws on a missing or malformed color string, which stops the
            // whole GeometryOnMap pass.
            polygonOptions.InvokeFillColor(Color.ParseColor(feature.properties.color));
            polygonOptions.InvokeStrokeColor(Color.ParseColor(feature.properties.color));

            object[][][] listPoly = System.Text.Json.JsonSerializer.Deserialize<object[][][]>(System.Convert.ToString(feature.geometry.coordinates));

            foreach (object[][] polyPoint in listPoly)
            {
                foreach (object[] pair in polyPoint)
                {
                    double LatitudePoint = System.Convert.ToDouble(System.Convert.ToString(pair[0]));
                    double LongitudePoint = System.Convert.ToDouble(System.Convert.ToString(pair[1]));


                    LatLng point = new LatLng(LongitudePoint, LatitudePoint);
                    polygonOptions.Add(point);

                    if (!string.IsNullOrEmpty(feature.properties.iconName))
                    {
                        Bitmap bitmap = GetBitmapIcon(feature.properties.iconName);

                        if (bitmap != null)
                        {
                            MarkerOptions markerOptions = new MarkerOptions().SetPosition(point).SetTitle(feature.properties.name)
                                .SetIcon(BitmapDescriptorFactory.FromBitmap(bitmap));
                            map.AddMarker(markerOptions);
                        }
                    }
                }
            }
            map.AddPolygon(polygonOptions);
        }

        /// <summary>
        /// Each pair adds a vertex with its first value as the longitude, as in the other shape
        /// methods. When an icon exists, it is scaled to 100 by 100 pixels and placed as a marker
        /// at every vertex. These markers are not stored in Marker, so the switch does not hide
        /// them.
        /// </summary>
        private void DrawLinestring(Feature feature)
        {
            PolylineOptions polylineOptions = new PolylineOptions();
            polylineOptions.InvokeColor(Color.ParseColor(feature.properties.color));

            object[][] linestring = System.Text.Json.JsonSerializer.Deserialize<object[][]>(System.Convert.ToString(feature.geometry.coordinates));

            foreach (object[] list in linestring)
            {
                double LatitudePoint = System.Convert.ToDouble(System.Convert.ToString(list[0]));
                double LongitudePoint = System.Convert.ToDouble(System.Convert.ToString(list[1]));

                LatLng location = new LatLng(LongitudePoint, LatitudePoint);
                polylineOptions.Add(location);

                if (!string.IsNullOrEmpty(feature.properties.iconName))
                {
                    Bitmap bitmap = GetBitmapIcon(feature.properties.iconName);
                    int width = 10 * 10;
                    int height = 10 * 10;

                    if (bitmap != null)
                    {
                        bitmap = Bitmap.CreateScaledBitmap(bitmap, width, height, false);

                        MarkerOptions markerOptions = new MarkerOptions().SetPosition(location).SetTitle(feature.properties.name)
                            .SetIcon(BitmapDescriptorFactory.FromBitmap(bitmap));
                        map.AddMarker(markerOptions);
                    }
                }
            }
            map.AddPolyline(polylineOptions);
        }

        /// <summary>
        /// Latitude and Longitude are stored before drawing so the position button centers on the
        /// newest fix. Null locations are ignored.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (location != null)
            {
                Latitude = location.Latitude;
                Longitude = location.Longitude;
                DrawMyLocationPointOnMap(location);
            }
        }

        public void OnProviderDisabled(string provider) { }

        public void OnProviderEnabled(string provider)
        {
        }

        //Not used but we must implements it.
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras) { }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="sensor"></param>
        /// <param name="accuracy"></param>
        public void OnAccuracyChanged(Android.Hardware.Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {

        }

        /// <summary>
        /// Handles the device compass sensor changes, so that it can be updated when the compass changes 
        /// since the last position.
        /// </summary>
        /// <param name="e">The <see cref="SensorEvent"/></param>
        public void OnSensorChanged(SensorEvent e)
        {
            try
            {
                HeadingDevice = (float)System.Math.Round((double)(e.Values[0]));
            }
            catch
            {
                HeadingDevice = 0;
            }
        }

        /// <summary>
        /// Handles the my-position button click event.
        /// </summary>
        /// <returns>True if the MyPosition button was clicked, otherwise returns False.</returns>
        public bool OnMyLocationButtonClick()
        {
            return false;
        }

        /// <summary>
        /// Handles the event after a Map Loading.
        /// </summary>
        public void OnMapLoaded()
        {
            try
            {
                if (CenterPointOnMap(map))
                {
                    CenterLastPoint(map);
                }
            }
            catch (System.Exception ex)
            {
                LayoutHelper.ShowToast(this, ex.Message, ToastLength.Long);
            }
        }
        #endregion
    }
}
