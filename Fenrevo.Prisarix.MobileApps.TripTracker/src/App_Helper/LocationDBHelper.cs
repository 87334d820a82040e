/*
 * Runs a trip-tracking session on Android. It prepares the cache paths and local database, loads
 * the event-type mappings, registers the device, and turns each tracking event into a location
 * frame that it saves locally. Session values such as token, IMEI, paths, parameters, initial
 * coordinates, odometer and last known location live in the "SessionData" shared preferences, so
 * they outlive any one instance. InitializeComponents has to run first, because it fills
 * LocationParameter and the default coordinates that later calls read. Events go through
 * SendLocationFrameEvent or GetLocationAsync, which falls back from a live fix to cached or demo
 * data, so a frame is saved even without GPS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Services;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper;
using Fenrevo.Prisarix.MobileApps.Services.App_Helper;
using Location = Xamarin.Essentials.Location;
using Xamarin.Essentials;
using Geolocation = Xamarin.Essentials.Geolocation;
using GeolocationAccuracy = Xamarin.Essentials.GeolocationAccuracy;
using GeolocationRequest = Xamarin.Essentials.GeolocationRequest;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper
{
	public class LocationDBHelper
	{
		public LocationDBHelper(Context context)
		{
			SourceContext = context;
		}
		/// <summary>
		/// File name of the location database. InitilizePaths combines it with the app cache
		/// directory and stores the full path in preferences.
		/// </summary>
		private const string DATA_BASE_NAME = "LocationServiceDb.db3";

		[ThreadStatic]
		private global::Fenrevo.Prisarix.MobileApps.Services.App_Helper.LocalDBHelper _LocalDBHelper;
		private LocationHelper _LocationHelper;
		private PrisarixServiceClient _PrisarixServiceClient;
		[ThreadStatic]
		private AppSettingsRepository _AppSettingsRepository;
		[ThreadStatic]
		private LocationFrameHelper _LocationFrameHelper;

		public Activity SourceActivity {get; set;}
		public Context SourceContext { get; set; }

		public global::Fenrevo.Prisarix.MobileApps.Services.App_Helper.LocalDBHelper LocalDBHelper
		{
			get
			{
				// The cached instance is built from SourceActivity as it stands at first access,
				// not from SourceContext. Changing SourceActivity later does not replace it.
				if (_LocalDBHelper == null) _LocalDBHelper = new global::Fenrevo.Prisarix.MobileApps.Services.App_Helper.LocalDBHelper(SourceActivity);
				return _LocalDBHelper;
			}
		}

		private LocationHelper LocationHelper
		{
			get
			{
				if (_LocationHelper == null) _LocationHelper = new LocationHelper();
				return _LocationHelper;
			}
		}

		/// <summary>
		/// Holds the JSON of the most recent frame taken from a live fix. GetLocationAsync reads it
		/// back as its third fallback.
		/// </summary>
		private string LastKnownLocation
		{
			get { return SharedPreferencesHelper.Get(SessionKeys.LastKnownLocation, "SessionData"); }
			set { SharedPreferencesHelper.Add(SessionKeys.LastKnownLocation, value, "SessionData"); }
		}

		public double InitialLatitude
		{
			get { return SharedPreferencesHelper.GetDouble(SessionKeys.InitialLatitude, "SessionData"); }
			set { SharedPreferencesHelper.AddDouble(SessionKeys.InitialLatitude, value, "SessionData"); }
		}

		public double InitialLongitude
		{
			get { return SharedPreferencesHelper.GetDouble(SessionKeys.InitialLongitude, "SessionData"); }
			set { SharedPreferencesHelper.AddDouble(SessionKeys.InitialLongitude, value, "SessionData"); }
		}

		private PrisarixServiceClient PrisarixServiceClient
		{
			get 
			{
				if (_PrisarixServiceClient == null) _PrisarixServiceClient = new PrisarixServiceClient();
				return _PrisarixServiceClient; 
			}
		}

		public AppSettingsRepository AppSettingsRepository 
		{
			get
			{
				if(_AppSettingsRepository == null)
				{
					// DatabasePath is read from preferences only on first access, and the
					// repository keeps that path afterwards.
					_AppSettingsRepository = new AppSettingsRepository(DatabasePath);
				}
				return _AppSettingsRepository;
			} 
		}
		
		public LocationFrameHelper LocationFrameHelper
		{
			get 
			{
				if (_LocationFrameHelper == null)
					_LocationFrameHelper = new LocationFrameHelper(SourceContext);
				return _LocationFrameHelper; 
			}
		}

		public LocationParameter LocationParameter { get; set; }
		
		private string LocationDataBasePath {
			get {
				return SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData");
			}
			set {
				SharedPreferencesHelper.Add(ServicesKeys.LocationDataBasePath, value, "SessionData");
			}
		}

		private string LocationParameters
		{
			get { return SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData"); }
		}

		/// <summary>
		/// Set false when the first registration attempt fails. The background retry loop sets it
		/// true once a registration call returns a blank result.
		/// </summary>
		private bool IsDeviceRegister { get; set; }

		private string BasePath {
			set {
				SharedPreferencesHelper.Add (SessionKeys.BasePath, value, "SessionData");
			}
		}

		public string UserToken
		{
			get { return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData"); }
			set { SharedPreferencesHelper.Add(SessionKeys.UserToken, value, "SessionData"); }
		}

		public Intent BatteryStatus { get; private set; }
		public IntentFilter Ifilter { get; private set; }
		public bool IsLowBattery { get; private set; }

		private string DatabasePath 
		{
			get { return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData"); }
		}

		/// <summary>
		/// Parsed from the MapViewCenterPoint setting. Both stay 0 when that setting is absent.
		/// </summary>
		private double DefaultLatitude { get; set; }
		private double DefaultLongitude { get; set; }

		public int Odometer {
			get
			{
				return SharedPreferencesHelper.GetInt(SessionKeys.Odometer, "SessionData");
			}
			set
			{
				SharedPreferencesHelper.AddInt(SessionKeys.Odometer, value, "SessionData");
			}
		}

		public string IMEI
		{
			get { return SharedPreferencesHelper.Get(SessionKeys.IMEI, "SessionData"); }

		}


		/// <summary>
		/// Battery state seen at the last check. Battery_BatteryInfoChanged uses it to detect
		/// charging transitions.
		/// </summary>
		private BatteryState BatteryPreviousStatus;

		public void InitializeComponents()
		{
			// This step must come first, because event-code loading, registration and frame
			// building all read LocationParameter.
			LocationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);

			//use to initialize Latitude y Longitude by default in case of GPS inactive
			GetDefaultCoordinates();

			BatteryPreviousStatus = Battery.State;

			InitilizePaths();

			// The database is initialized before old frames are deleted and the event mappings are
			// saved into it.
			LocalDBHelper.InitializeDataBase();
			//delete locations sended each new tracking
			DeleteLocationFrameSended();

			// The event mappings are stored locally before the start-of-trace event (69) is sent
			// below.
			GetEventCodesByModemId();

			//register device info
			var result = RegisterMobileDeviceInfo();

			//SEND START TRACE EVENT
			SendLocationFrameEvent(69);

			// A non-blank result means registration failed. A blank result counts as success both
			// here and in the retry loop.
			if (!string.IsNullOrWhiteSpace(result))
			{
				IsDeviceRegister = false;
				TryRegisterMobileDevide();
			}
		}

		/// <summary>
		/// Get the default location(coordinates)  from appsetting table  
		/// and use it in case of GPS inactive
		/// </summary>
		public void GetDefaultCoordinates()
		{
			string defaultCoordenates = string.Empty;

			using (var mobileContext = new PrisarixMobileContext(DatabasePath))
			{
				// Takes the first MapViewCenterPoint row. If there is no row or the value is
				// empty, the defaults stay at 0.
				defaultCoordenates = AppSettingsRepository.Search(x => x.SettingName.Equals("MapViewCenterPoint"), mobileContext).FirstOrDefault()?.SettingValue;
				if (!string.IsNullOrEmpty(defaultCoordenates))
				{
					defaultCoordenates = defaultCoordenates.Replace("POINT", "").Replace("(", "").Replace(")", "");
					var latLng = defaultCoordenates.Split(' ');

					DefaultLatitude = Convert.ToDouble(latLng[2]);
					DefaultLongitude = Convert.ToDouble(latLng[1]);
				}
			}
		}

		private void InitilizePaths()
		{
			LocationDataBasePath = Path.Combine(FileSystem.CacheDirectory, DATA_BASE_NAME);
			// The Resources folder is created under the cache directory if it is missing, and its
			// path is saved as BasePath.
			var resourceDir = Path.Combine(FileSystem.CacheDirectory, "Resources");
			if (!Directory.Exists(resourceDir))
			{
				Directory.CreateDirectory(resourceDir);
			}
			BasePath = resourceDir;
		}

		private void DeleteLocationFrameSended()
		{
			LocalDBHelper.DeleteLocationsFrames();
		}

		public void GetEventCodesByModemId()
		{
			IEnumerable<ModemModelEventMapping> eventsCodes;
			try
			{
				// Modem model 12 is fixed. Any exception, including one from a null
				// LocationParameter, drops to the built-in list below.
				eventsCodes = PrisarixServiceClient.GetEventTypeModemModelId(12, UserToken, LocationParameter.ApplicationId).ToList();
			}
			catch (Exception)
			{
				// A fallback of ten mappings for model 12. Their EventTypeId values include every
				// id sent in this class: 3, 8, 18, 19, 43, 69, 70 and 118.
				eventsCodes = new List<ModemModelEventMapping>()
					{
						new ModemModelEventMapping() { Alias = "03",EventMappingId = 116, EventTypeId = 3, EventTypeName = "Periódico - Vehículo en Movimiento", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "08",EventMappingId = 166, EventTypeId = 8, EventTypeName = "Botón de Emergencia", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "19",EventMappingId = 180, EventTypeId = 19, EventTypeName = "Batería baja", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "04",EventMappingId = 405, EventTypeId = 59, EventTypeName = "Interrupción abrupta de rastreo", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "05",EventMappingId = 406, EventTypeId = 60, EventTypeName = "Cierre de Sesión Durante Rastreo", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "69",EventMappingId = 178, EventTypeId = 69, EventTypeName = "Inicio de Rastreo Movil", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "70",EventMappingId = 179, EventTypeId = 70, EventTypeName = "Fin de Rastreo Movil", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "06",EventMappingId = 495, EventTypeId = 18, EventTypeName = "Desconexión de energía", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "07",EventMappingId = 496, EventTypeId = 43, EventTypeName = "Conexión de energía", ModemModelId = 12},
						new ModemModelEventMapping() { Alias = "118",EventMappingId = 497, EventTypeId = 118, EventTypeName = "Apagado de sensor GPS.", ModemModelId = 12}
					};
			}

			// Whichever list was obtained, from the service or the fallback, is written to the
			// local database.
			LocalDBHelper.SaveModemModelEventMapping(eventsCodes);
		}

		private string RegisterMobileDeviceInfo()
		{
			// Returns the service's message string. Callers treat a blank string as a successful
			// registration.
			return PrisarixServiceClient.RegisterMobileDeviceInfo(IMEI, LocationParameter.VehicleId, LocationParameter.UserName, UserToken, LocationParameter.ApplicationId);
		}

		public void GetBatteryStatus()
		{
			// Registering a null receiver for BATTERY_CHANGED returns the last sticky battery
			// intent without subscribing to later broadcasts.
			Ifilter = new IntentFilter("android.intent.action.BATTERY_CHANGED");
			BatteryStatus = SourceContext.RegisterReceiver(null, Ifilter);

			int level = BatteryStatus.GetIntExtra("level", -1);
			int scale = BatteryStatus.GetIntExtra("scale", -1);
			// Percentage is level / scale * 100. For example, level 15 and scale 100 give 15,
			// which counts as low. When both extras are missing they default to -1, giving 100.
			float process = (level / (float)scale) * 100;

			if (process <= 20)
			{
				IsLowBattery = true;
				// Starts the low-battery frame (event 19). The returned task is not awaited.
				GetLocationAsync(19);
			}
		}

		private void TryRegisterMobileDevide()
		{
			var result = string.Empty;
			// 30 seconds, or 30000 ms, between registration attempts.
			var tryInterval = Convert.ToInt32(TimeSpan.FromSeconds(30).TotalMilliseconds);
			// The loop runs on the thread pool and stops only after a blank result. It still waits
			// one interval after the successful call before exiting.
			Task.Run(async () =>
			{
				while (!IsDeviceRegister)
				{
					result = RegisterMobileDeviceInfo();
					if (string.IsNullOrWhiteSpace(result))
					{
						IsDeviceRegister = true;
					}
					await Task.Delay(tryInterval);
				}
			});
		}

		/// <summary>
		/// Compares the new state with BatteryPreviousStatus to send power events. Discharging to
		/// Charging sends 43, and Full or Charging to Discharging sends 18. Other transitions send
		/// nothing.
		/// </summary>
		private void Battery_BatteryInfoChanged(object sender, BatteryInfoChangedEventArgs e)
		{
			var status = Battery.State;

			switch (status)
			{
				case BatteryState.Charging:
					if (BatteryPreviousStatus == BatteryState.Discharging)
					{
						//ENVIA FRAME QUE INDICA LA BATERIA SE ESTA CARGANDO
						SendLocationFrameEvent(43);
					}
					break;

				case BatteryState.Discharging:
					if (BatteryPreviousStatus == BatteryState.Full || BatteryPreviousStatus == BatteryState.Charging)
					{
						//ENVIA FRAME INDICANDO DESCONECION DE BATERIA
						SendLocationFrameEvent(18);
					}
					break;
			}

			// Updated after the switch, so the next change is compared against this state.
			BatteryPreviousStatus = Battery.State;

			Ifilter = new IntentFilter("android.intent.action.BATTERY_CHANGED");
			BatteryStatus = SourceContext.RegisterReceiver(null, Ifilter);

			int level = BatteryStatus.GetIntExtra("level", -1);
			int scale = BatteryStatus.GetIntExtra("scale", -1);
			float process = (level / (float)scale) * 100;

			// At 20% or less, a low-battery frame (19) is started on every battery change. This
			// handler only clears IsLowBattery, above 20%, while GetBatteryStatus is what sets it.
			if (process <= 20)
			{
				GetLocationAsync(19);
				return;
			}

			if (process > 20)
			{
				IsLowBattery = false;
			}
		}




		/// <summary>
		/// If exist location latitude and longitud(gps is active) return la ultima located 
		/// else return locationLastKnow from device
		/// else return locationDemo
		/// </summary>
		/// <returns></returns>
		public async Task<LocationFrame> GetLocationAsync(int eventTypeId)
		{
			
			LocationFrame locationFrame = null;
			locationFrame = await GetCurrentLocationAsync();
			// A coordinate of exactly 0 on either axis counts as no fix and moves on to the next
			// fallback. Only this live-fix branch refreshes LastKnownLocation.
			if (locationFrame != null && locationFrame.Longitude != 0 && locationFrame.Latitude != 0)
			{
				// Alias is read directly, so GetEventCodeById has to return a mapping for
				// eventTypeId.
				locationFrame.EventTypeCode = LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
				LocalDBHelper.SaveLocationFrameLocalDb(locationFrame);
				LastKnownLocation = JsonHelper.Serialize(locationFrame);
			}
			else
			{
				// The device's cached last position. It is saved, but it is not written to
				// LastKnownLocation.
				locationFrame = await GetLastKnownLocationDeviceAsync();
				if (locationFrame != null && locationFrame.Longitude != 0 && locationFrame.Latitude != 0)
				{
					locationFrame.EventTypeCode = LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;

					LocalDBHelper.SaveLocationFrameLocalDb(locationFrame);
				}
				else
				{
					// A null preference is turned into an empty string before deserializing.
					var storedLocationFrame = JsonHelper.Deserialize<LocationFrame>(LastKnownLocation ?? string.Empty);
					if (storedLocationFrame != null && storedLocationFrame.Longitude != 0 && storedLocationFrame.Latitude != 0)
					{

						// The reused frame gets a fresh id from local time (yyyyMMddHHmmss) and
						// new UTC stamps, so it is stored with a new identity and times.
						storedLocationFrame.LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss");
						storedLocationFrame.EventTypeCode = LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
						storedLocationFrame.DateTimeUTC = DateTime.UtcNow;
						storedLocationFrame.DateTimeSaveLocalDb = DateTime.UtcNow;

						LocalDBHelper.SaveLocationFrameLocalDb(storedLocationFrame);
						locationFrame = storedLocationFrame;
					}
					else
					{
						// Last resort: a demo frame built from the event id, the IMEI and the
						// parameters.
						locationFrame = LocationFrameHelper.LocationDemo(SourceContext, eventTypeId,IMEI, LocationParameter);
						LocalDBHelper.SaveLocationFrameLocalDb(locationFrame);
					}
				}
			}
			// When the stored frame is used, this returns that saved frame.
			return locationFrame;
		}

		/// <summary>
		/// Returns null when LocationHelper gives no location. Otherwise it returns a frame built
		/// with the current parameters and IMEI.
		/// </summary>
		public async Task<LocationFrame> GetCurrentLocationAsync()
		{
			LocationFrame currentLocation = null;

			//LOCATION IS ACTIVE ON DEVICE
			Location location = await LocationHelper.GetCurrentLocationAsync();
			if (location != null)
			{
				currentLocation = LocationFrameHelper.BuildLocationFrame(SourceContext, location, LocationParameter, IMEI);
			}
			return currentLocation;
		}

		public async Task<LocationFrame> GetLastKnownLocationDeviceAsync()
		{
			LocationFrame lastKnownLocation = null;

			Location location = await LocationHelper.GetLastKnownLocation();
			if (location != null)
			{
				lastKnownLocation = LocationFrameHelper.BuildLocationFrame(SourceContext, location, LocationParameter, IMEI);
			}
			return lastKnownLocation;
		}

		/// <summary>
		/// Blocks on GetLocationAsync through .Result, so the caller waits until the frame is
		/// obtained and saved. Ids outside the listed cases do nothing.
		/// </summary>
		public void SendLocationFrameEvent(int eventTypeId)
		{
			LocationFrame lf = new LocationFrame();

			switch (eventTypeId)
			{
				// For the start of a trace, the resulting coordinates are also kept as
				// InitialLatitude and InitialLongitude.
				case 69:
					lf = GetLocationAsync(69).Result;
					if (lf != null)
					{
						InitialLatitude = lf.Latitude;
						InitialLongitude = lf.Longitude;
					}
					break;
				//LAT/LONG
				case 03:
					lf = GetLocationAsync(3).Result;
					break;
				//BOTON DE EMERGENCIA
				case 08:
					lf = GetLocationAsync(8).Result;
					break;
				//APAGADO DE SENSOR GPS
				case 118:
					lf = GetLocationAsync(118).Result;
					break;
				//SEND POWER EVENT DISCONNECTED
				case 18:
					lf = GetLocationAsync(18).Result;
					break;
				//SEND POWER EVENT CONNECTED
				case 43:
					lf = GetLocationAsync(43).Result;
					break;
				//SEND END TRACE EVENT
				case 70:
					lf = GetLocationAsync(70).Result;
					break;
			}
		}

	}
}
