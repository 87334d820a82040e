/*
 * Produces LocationFrame records for the trip tracker and stores each one in the local database.
 * GetLocationAsync tries, in order, a fresh device fix, the device's last known fix and the last
 * frame saved in preferences, taking the first whose latitude and longitude are both non-zero. If
 * none qualifies, it falls back to a placeholder frame marked as GPS off. BuildLocationFrame turns
 * a Xamarin.Essentials Location into a frame and, through GetOdometer, advances a running odometer
 * kept in the SessionData preferences along with the coordinates of the previous point. The device
 * id, the location parameters and the last frame are also read from SessionData on every access,
 * so separate instances share them.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Telephony;
using AndroidX.Core.App;
using Newtonsoft.Json;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Services.App_Helper;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper
{
    public class LocationFrameHelper
    {
        #region Handler
        /// <summary>
        /// Factor that turns the kilometer distance from LocationHelper into the whole meters the
        /// odometer stores.
        /// </summary>
        const int KILOMETER_IN_METERS = 1000;

        /// <summary>
        /// The Context is kept for LocalDBHelper, which is created lazily from it. The methods that
        /// build frames take their own context argument for the extended device info.
        /// </summary>
        public LocationFrameHelper(Context context)
        {
            Context = context;
        }

        #endregion Handler

        #region Properties
        public Context Context { get; set; }

        /// <summary>
        /// Unique identifier assigned to the device to communicate with the server.
        /// </summary>
        /// <value> IMEI - the unique identifier</value>
        public string IMEI
        {
            // Read from SessionData on every access, so a value stored after construction is used
            // by the next frame.
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.IMEI, "SessionData");
            }
        }

        /// <summary>
        /// JSON of a LocationParameter; each frame builder deserializes it afresh to take the
        /// VehicleId.
        /// </summary>
        private string LocationParameters
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData");
            }
        }

        /// <summary>
        /// Holds the JSON of the last frame built from a fresh fix. GetLocationAsync writes it only
        /// in that branch and reads it back as the third fallback.
        /// </summary>
        private string LastKnownLocation
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.LastKnownLocation, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.LastKnownLocation, value, "SessionData");
            }
        }

        /// <summary>
        /// Integer value representing odometer reading.
        /// </summary>
        /// <value>odometer -  odometer reading</value>
        public int Odometer
        {
            // Accumulated distance in meters, persisted so it keeps growing across instances; in
            // this class only GetOdometer writes it.
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.Odometer, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.AddInt(SessionKeys.Odometer, value, "SessionData");
            }
        }

        /// <summary>
        /// Together with InitialLongitude this is the previous point the odometer measures from. A
        /// value of 0 in either coordinate stops GetOdometer from adding distance.
        /// </summary>
        public double InitialLatitude
        {
            get
            {
                return SharedPreferencesHelper.GetDouble(SessionKeys.InitialLatitude, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.AddDouble(SessionKeys.InitialLatitude, value, "SessionData");
            }
        }

        public double InitialLongitude
        {
            get
            {
                return SharedPreferencesHelper.GetDouble(SessionKeys.InitialLongitude, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.AddDouble(SessionKeys.InitialLongitude, value, "SessionData");
            }
        }

        private double DefaultLatitude { get; set; }

        private double DefaultLongitude { get; set; }

        [ThreadStatic]
        LocalDBHelper _LocalDBHelper;

        /// <summary>
        /// Access the LocalDBHelper object.
        /// </summary>
        /// <value>DatabaseHelper - Fully initialised LocalDBHelper object</value>
        public LocalDBHelper LocalDBHelper
        {
            // Created on first use from the constructor Context and then reused by this instance.
            get
            {
                if (_LocalDBHelper == null)
                {
                    _LocalDBHelper = new LocalDBHelper(Context);
                }
                return _LocalDBHelper;
            }
        }


        LocationHelper _LocationHelper;

        private LocationHelper LocationHelper
        {
            get
            {
                if (_LocationHelper == null)
                {
                    _LocationHelper = new LocationHelper();
                }
                return _LocationHelper;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// eventTypeId selects the event alias stamped on the frame; GetEventCodeById handles the 0
        /// and default cases. At each step, a coordinate of exactly 0 on either axis counts as no
        /// fix.
        /// </summary>
        public async Task<LocationFrame> GetLocationAsync(Context context, int eventTypeId)
        {
            LocationFrame currentLocation = null;

            currentLocation = await GetCurrentLocationAsync(context);

            if (currentLocation != null && currentLocation.Longitude != 0 && currentLocation.Latitude != 0)
            {
                // Only a fresh fix refreshes LastKnownLocation, so the third fallback replays the
                // most recent fresh frame.
                currentLocation.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                LocalDBHelper.SaveLocationFrameLocalDb(currentLocation);
                LastKnownLocation = JsonHelper.Serialize(currentLocation);
            }
            else
            {
                // This path also goes through BuildLocationFrame, so it advances the odometer as
                // well.
                currentLocation = await GetLastKnownLocationDeviceAsync(context);

                if (currentLocation != null && currentLocation.Longitude != 0 && currentLocation.Latitude != 0)
                {
                    currentLocation.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                    LocalDBHelper.SaveLocationFrameLocalDb(currentLocation);
                }
                else
                {
                    //LastValidGPSLocation
                    LocationFrame lastTimeKnownLocation = JsonHelper.Deserialize<LocationFrame>(LastKnownLocation ?? string.Empty);
                    if (lastTimeKnownLocation != null && lastTimeKnownLocation.Longitude != 0 && lastTimeKnownLocation.Latitude != 0)
                    {
                        lastTimeKnownLocation.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                        // The stored frame gets a new id and current times so it is saved as a new
                        // record for now. Its coordinates, speed and odometer stay as they were.
                        lastTimeKnownLocation.LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss");
                        lastTimeKnownLocation.DateTimeUTC = DateTime.UtcNow;
                        lastTimeKnownLocation.DateTimeSaveLocalDb = DateTime.UtcNow;
                        LocalDBHelper.SaveLocationFrameLocalDb(lastTimeKnownLocation);
                        currentLocation = lastTimeKnownLocation;
                    }
                    else
                    {
                        // Last resort: a placeholder frame with the vehicle and device ids, zero
                        // motion, engine off and an address saying the GPS sensor is off.
                        LocationParameter locationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);
                        currentLocation = LocationDemo(context, eventTypeId, IMEI, locationParameter);
                        LocalDBHelper.SaveLocationFrameLocalDb(currentLocation);
                    }
                }
            }
            // currentLocation holds whichever frame was saved above, and that is what the caller
            // receives.
            return currentLocation;
        }

        /// <summary>
        /// Each call moves the persisted odometer and its reference point to this fix through
        /// GetOdometer, so frames must be built in the order the fixes are taken.
        /// </summary>
        public LocationFrame BuildLocationFrame(Context context, Location locationResult, LocationParameter locationParameter, string imei)
        {
            LocationFrame locationFrame = new LocationFrame();
            DateTime locationFrameId = System.DateTime.Now;

            // The id is local time to the second, so a frame built at 14:05:09 ends in 140509, and
            // two frames built in the same second share an id.
            locationFrame.LocationFrameId = locationFrameId.ToString("yyyyMMddHHmmss");
            // VehicleId as set on the vehicle parameters screen
            locationFrame.VehicleId = locationParameter.VehicleId;
            locationFrame.ModemImei = imei;
            //Date and Time of the GPS fix
            locationFrame.DateTimeUTC = DateTime.UtcNow;
            //default value
            locationFrame.GpsStatus = true;
            locationFrame.Latitude = locationResult.Latitude;
            locationFrame.Longitude = locationResult.Longitude;

            locationFrame.Address = "";

            //Altitude in meters
            locationFrame.Altitude = Convert.ToInt32(locationResult.Altitude);

            //Speed in km / h.
            locationFrame.Speed = Convert.ToInt32(locationResult.Speed * 3.6);

            //Odometer reading in meters
            locationFrame.Odometer = GetOdometer(locationResult.Latitude, locationResult.Longitude);

            //Heading - Bearing: 0 – 359 degrees.
            locationFrame.Heading = Convert.ToInt32(locationResult.Course);
            //default value
            locationFrame.EngineStatus = true;

            locationFrame.DateTimeSaveLocalDb = DateTime.UtcNow;
            locationFrame.SendServerStatus = 0;
            locationFrame.ExtendedInfo = AndroidHelper.BuildExtendedInfo(context);
            return locationFrame;
        }

        /// <summary>
        /// Builds the placeholder used when no coordinates are available. Unlike
        /// BuildLocationFrame, it leaves the odometer untouched and sets EventTypeCode itself.
        /// </summary>
        public LocationFrame LocationDemo(Context context, int eventTypeId, string imei, LocationParameter locationParameter)
        {
            LocationFrame demoLocation = new LocationFrame();
            {
                //LocationFrameId as per app’s native datetime format treating it as Local time
                demoLocation.LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss");
                // VehicleId as set on the vehicle parameters screen
                demoLocation.VehicleId = locationParameter.VehicleId;
                demoLocation.ModemImei = imei;
                //Date and Time of the GPS fix
                demoLocation.DateTimeUTC = DateTime.UtcNow;
                //GpsStatus as 1 by default
                demoLocation.GpsStatus = true;
                demoLocation.Latitude = DefaultLatitude;
                demoLocation.Longitude = DefaultLongitude;

                demoLocation.Address = "Sensor GPS apagado.";

                //Altitude in meters
                demoLocation.Altitude = 0;

                //Speed in km / h.
                demoLocation.Speed = 0;

                //Odometer reading in meters
                demoLocation.Odometer = 0;

                //Heading - Bearing: 0 – 359 degrees.
                demoLocation.Heading = 0;

                demoLocation.EngineStatus = false;

                demoLocation.DateTimeSaveLocalDb = DateTime.UtcNow;
                demoLocation.SendServerStatus = 0;
                demoLocation.EventTypeCode = GetEventCodeById(eventTypeId).Alias;
                demoLocation.ExtendedInfo = AndroidHelper.BuildExtendedInfo(context);
            }

            return demoLocation;
        }



        #region "Utitlities Functions"
        /// <summary>
        /// Id 0 returns a fresh, empty mapping without touching the database. Any other id is
        /// looked up, and if the row comes back with EventTypeId 0, the mapping for id 3 is used
        /// instead. A null result from the lookup is returned as is.
        /// </summary>
        public ModemModelEventMapping GetEventCodeById(int eventCodeId)
        {
            ModemModelEventMapping modemModelEventMapping = new ModemModelEventMapping();
            if (eventCodeId != 0)
            {
                modemModelEventMapping = LocalDBHelper.GetEventCodeById(eventCodeId);

                //Evento por defecto
                if (modemModelEventMapping != null && modemModelEventMapping.EventTypeId == 0)
                {
                    modemModelEventMapping = LocalDBHelper.GetEventCodeById(3);
                }
            }
            return modemModelEventMapping;
        }

        /// <summary>
        /// Adds the distance from the stored previous point to the new one, rounded to whole
        /// meters. For example, a stored odometer of 1500 and a distance of 0.2346 km give 234.6 m,
        /// which rounds to 235, so 1735 is stored and returned and the new point becomes the
        /// previous one. If either new coordinate or either stored coordinate is 0, the stored
        /// odometer is returned unchanged and the previous point is not moved.
        /// </summary>
        public int GetOdometer(double latitude, double longitude)
        {
            int odometer = 0;

            if (latitude != 0 && longitude != 0 &&
                InitialLatitude != 0 && InitialLongitude != 0)
            {
                var location1 = new Location(InitialLatitude, InitialLongitude);
                var location2 = new Location(latitude, longitude);

                odometer = Odometer + Convert.ToInt32(Math.Round(LocationHelper.DistanceBetweenTwoLocationsInKilometer(location1, location2) * KILOMETER_IN_METERS));
                Odometer = odometer;
                InitialLatitude = latitude;
                InitialLongitude = longitude;
            }
            else
            {
                odometer = Odometer;
            }

            return odometer;
        }

        #endregion

        /// <summary>
        /// Returns null when LocationHelper yields no fix. Otherwise it returns a frame without
        /// EventTypeCode, which GetLocationAsync fills in.
        /// </summary>
        public async Task<LocationFrame> GetCurrentLocationAsync(Context context)
        {
            LocationFrame currentLocation = null;

            Location locationResult = await LocationHelper.GetCurrentLocationAsync();

            if (locationResult != null)
            {
                var locationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);
                currentLocation = BuildLocationFrame(context, locationResult, locationParameter, IMEI);
            }
            return currentLocation;
        }

        //Last known Location to device
        public async Task<LocationFrame> GetLastKnownLocationDeviceAsync(Context context)
        {
            // Works like GetCurrentLocationAsync but uses the device's cached fix, which may be
            // old. The frame still gets current timestamps from BuildLocationFrame.
            LocationFrame lastKnownLocation = null;

            Location lastKnownLocationResult = await LocationHelper.GetLastKnownLocation();

            if (lastKnownLocationResult != null)
            {
                var locationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);
                lastKnownLocation = BuildLocationFrame(context, lastKnownLocationResult, locationParameter, IMEI);
            }

            return lastKnownLocation;
        }
        #endregion
    }
}
