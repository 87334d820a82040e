/*
 * Records one location fix per run as an Android job and then schedules the next run. On start it
 * reads the location settings JSON from the "SessionData" shared preferences and, on a background
 * task, calls GetLocationAsync. GetLocationAsync tries, in order, a new high-accuracy fix, the
 * device's last known fix, the frame last saved in preferences, and finally a frame from
 * LocationFrameHelper.LocationDemo, and saves the first usable one to the local database. Whatever
 * happens in that chain, the task then finishes the job, cancels job 2020 and schedules it again
 * using the configured interval.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using System;
using Android.Util;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xamarin.Essentials;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Security;
using DeviceRepository = Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Services.App_Helper;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper
{

    [Service(Permission = "android.permission.BIND_JOB_SERVICE", Name = "prisarix_triptracker.jobservicelocation", ForegroundServiceType = global::Android.Content.PM.ForegroundService.Location)]
    public class JobServiceLocation : Android.App.Job.JobService
    {
        private const string TAG_LOG_LOCATION = "LocationServiceJob";
        private const int KILOMETER_IN_METERS = 1000;
        /// <summary>
        /// Interval used whenever IntervalUpdates converts to less than 30000 ms.
        /// </summary>
        private const int DEFAULT_UPDATES_MS = 60000;

        /// <summary>
        /// Created on first use by the LocationHelper property.
        /// </summary>
        private LocationHelper _LocationHelper;

        [ThreadStatic]
        private LocalDBHelper _LocalDBHelper;

        [ThreadStatic]
        private JobServiceHelper _JobServiceHelper;

        [ThreadStatic]
        private LocationFrameHelper _LocationFrameHelper;

        /// <summary>
        /// Filled from the stored JSON at every OnStartJob; ReScheduleJobService and both frame
        /// builders read it, so it must be set before they run.
        /// </summary>
        public LocationParameter LocationParameter { get; set; }
        /// <summary>
        /// Holds a LocationFrame as JSON, so the last good fix survives between job runs.
        /// </summary>
        private string LastKnownLocation
        {
            get
            {
                return DeviceRepository.SharedPreferencesHelper.Get(SessionKeys.LastKnownLocation, "SessionData");
            }
            set
            {
                DeviceRepository.SharedPreferencesHelper.Add(SessionKeys.LastKnownLocation, value, "SessionData");
            }
        }
        /// <summary>
        /// Given to LocalDBHelper when that helper is first created.
        /// </summary>
        public Android.App.Activity SourceActivity { get; set; }
        public string IMEI
        {
            get
            {
                return DeviceRepository.SharedPreferencesHelper.Get(SessionKeys.IMEI, "SessionData");
            }
        }
        private string LocationParameters
        {
            get
            {
                return DeviceRepository.SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData");
            }
        }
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

        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    _LocalDBHelper = new LocalDBHelper(this.SourceActivity);
                }
                return _LocalDBHelper;
            }
        }
        public JobServiceHelper JobServiceHelper
        {
            get
            {
                if (_JobServiceHelper == null)
                {
                    _JobServiceHelper = new JobServiceHelper(this.ApplicationContext);
                }
                return _JobServiceHelper;
            }
        }
        public LocationFrameHelper LocationFrameHelper
        {
            get
            {
                if (_LocationFrameHelper == null)
                {
                    _LocationFrameHelper = new LocationFrameHelper(this.ApplicationContext);
                }
                return _LocationFrameHelper;
            }
        }

        public override bool OnStartJob(JobParameters @params)
        {
            // Settings are re-read on every start, so changes saved to preferences take effect
            // from the next run.
            LocationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);
            // Seconds become milliseconds, e.g. 45 becomes 45000; a value too large for Int32
            // makes Convert.ToInt32 throw here, before the task starts.
            var intervalUpdate = Convert.ToInt32(TimeSpan.FromSeconds(LocationParameter.IntervalUpdates).TotalMilliseconds);
            
            Task.Run(async () =>
            {
                if (intervalUpdate < 30000)
                {
                    intervalUpdate = JobServiceLocation.DEFAULT_UPDATES_MS;
                }
                // Errors from the fallback chain are logged and dropped, so the finish and
                // reschedule steps below still run.
                try
                {
                    await GetLocationAsync(3);
                }
                catch (Exception ex)
                {
                    Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", ex.ToString());
                }
                // Passing false asks the system not to retry this job, because the next run is
                // scheduled explicitly two lines below.
                JobFinished(@params, false);
                // The pending job with id 2020 is cancelled first so that the reschedule starts a
                // fresh timer.
                JobServiceHelper.CancelJobServiceRunning(2020);
                //Re - Schedule the JobServiceLocation
                ReScheduleJobService(2020);
            });

            // True tells the system the work goes on in the background task until JobFinished is
            // called.
            return true;
        }
        public override bool OnStopJob(JobParameters @params)
        {
            // True asks the system to reschedule the job if it is stopped before JobFinished.
            return true;
        }
        public void ReScheduleJobService(int jobId)
        {
            // Same conversion and clamp as at start, e.g. 20 seconds gives 20000 ms, which is
            // below 30000 and is replaced by 60000.
            var intervalUpdate = Convert.ToInt32(TimeSpan.FromSeconds(LocationParameter.IntervalUpdates).TotalMilliseconds);
            
            if (intervalUpdate < 30000)
            {
                intervalUpdate = JobServiceLocation.DEFAULT_UPDATES_MS;
            }
            // The component names this class, so the rescheduled job runs this service again.
            ComponentName jobService = new ComponentName(this, Java.Lang.Class.FromType(typeof(JobServiceLocation)));
            JobServiceHelper.ReScheduleJobService(jobService, intervalUpdate, jobId);
        }

        /// <summary>
        /// Returns an Object of the type LocationFrame that represents a database model
        /// </summary>
        /// <param name="eventTypeId">Descripcion del tipo de evento que se creo en el location manager, usar la
        /// que aplique, si te servicio es un evento de ubicacion pues usar LocationFrameHelper.LocationFrameEvent</param>
        /// <returns>LocationFrame</returns>
        public async Task<LocationFrame> GetLocationAsync(int eventTypeId)
        {
            LocationFrame LocationFrameResult = null;
            LocationFrameResult = await GetCurrentLocationAsync();

            // A zero latitude or longitude counts as no fix and sends control to the next
            // fallback.
            if (LocationFrameResult != null && LocationFrameResult.Longitude != 0 && LocationFrameResult.Latitude != 0)
            {
                // The event type id is mapped to its alias, which is what the stored frame
                // carries.
                LocationFrameResult.EventTypeCode = this.LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
                LocalDBHelper.SaveLocationFrameLocalDb(LocationFrameResult);
                // In this class only a new fix updates the saved last known location; the
                // fallbacks below never overwrite it.
                LastKnownLocation = JsonHelper.Serialize(LocationFrameResult);
            }
            else {
                // First fallback: the device's cached fix, built into a frame the same way as a
                // new fix.
                LocationFrameResult = await GetLastKnownLocationDeviceAsync();

                if (LocationFrameResult != null && LocationFrameResult.Longitude != 0 && LocationFrameResult.Latitude != 0)
                {
                    LocationFrameResult.EventTypeCode = this.LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
                    LocalDBHelper.SaveLocationFrameLocalDb(LocationFrameResult);
                }
                else
                {
                    // Second fallback: the frame saved from an earlier successful new fix.
                    var lastKnowLocation = JsonHelper.Deserialize<LocationFrame>(LastKnownLocation ?? string.Empty);

                    if (lastKnowLocation != null && lastKnowLocation.Longitude != 0 && lastKnowLocation.Latitude != 0)
                    {
                        // The reused frame gets a fresh id made from local time to the second (14
                        // digits), so two reuses within the same second get the same id.
                        lastKnowLocation.LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss");
                        lastKnowLocation.EventTypeCode = this.LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
                        // Both timestamps and the extended info are refreshed to the present,
                        // while the coordinates stay those of the earlier fix.
                        lastKnowLocation.DateTimeUTC = DateTime.UtcNow;
                        lastKnowLocation.DateTimeSaveLocalDb = DateTime.UtcNow;
                        lastKnowLocation.ExtendedInfo = AndroidHelper.BuildExtendedInfo(this.ApplicationContext);
                        LocalDBHelper.SaveLocationFrameLocalDb(lastKnowLocation);
                    }
                    else
                    {
                        // Last resort when no fix and no saved frame has non-zero coordinates.
                        LocationFrameResult = LocationFrameHelper.LocationDemo(this.ApplicationContext, eventTypeId, IMEI, LocationParameter);
                        LocalDBHelper.SaveLocationFrameLocalDb(LocationFrameResult);
                    }
                }
            }

            return LocationFrameResult;
        }
        /// <summary>
        /// Null when GetCurrentLocationAsyncApi returns no fix; otherwise the fix is wrapped with
        /// the settings and IMEI.
        /// </summary>
        public async Task<LocationFrame> GetCurrentLocationAsync()
        {
            LocationFrame currentLocation = null;
            Xamarin.Essentials.Location locationResult = await GetCurrentLocationAsyncApi();

            if (locationResult != null)
            {
                currentLocation = LocationFrameHelper.BuildLocationFrame(this.ApplicationContext,
                    locationResult, LocationParameter, IMEI);
            }

            return currentLocation;
        }

        /// <summary>
        /// Same wrapping as GetCurrentLocationAsync, but for the fix returned by
        /// LocationHelper.GetLastKnownLocation.
        /// </summary>
        public async Task<LocationFrame> GetLastKnownLocationDeviceAsync()
        {
            LocationFrame lastKnownLocation = null;
            Xamarin.Essentials.Location locationResult = await LocationHelper.GetLastKnownLocation();

            if (locationResult != null)
            {
                lastKnownLocation = LocationFrameHelper.BuildLocationFrame(this.ApplicationContext,
                    locationResult, LocationParameter, IMEI);
            }

            return lastKnownLocation;
        }

        /// <summary>
        /// Devuelve un Location Object de Xamarin Essentials
        /// </summary>
        /// <returns>Location Xamarin Essentials</returns>
        public async Task<Xamarin.Essentials.Location> GetCurrentLocationAsyncApi()
        {
            string TRACE_DESCRIPTION = string.Empty;
            Xamarin.Essentials.Location locationResult = null;
            try
            {
                // Waits at most 30 seconds for a high-accuracy fix.
                GeolocationAccuracy accuracy = GeolocationAccuracy.High;
                TimeSpan timeout = TimeSpan.FromSeconds(30);
                locationResult = await Geolocation.GetLocationAsync(new GeolocationRequest(accuracy, timeout));
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Each catch only logs, so an unsupported, disabled or unpermitted feature, or any
                // other error, reaches the caller as null.
                TRACE_DESCRIPTION = $"{fnsEx.ToString()}, : {fnsEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                TRACE_DESCRIPTION = $"{fneEx.ToString()}, : {fneEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }
            catch (PermissionException pEx)
            {
                TRACE_DESCRIPTION = $"{pEx.ToString()}, : {pEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }
            catch (Exception ex)
            {
                TRACE_DESCRIPTION = $"{ex.ToString()}, : {ex.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }

            return locationResult;
        }
        /// <summary>
        /// Devuelve un location Object de Xamarin Essentials
        /// </summary>
        /// <returns></returns>
        public async Task<Xamarin.Essentials.Location> GetLastKnownLocation()
        {
            string TRACE_DESCRIPTION = string.Empty;
            Xamarin.Essentials.Location locationResult = null;
            try
            {
                // Returns the cached fix without asking for a new one; failures are logged and
                // give null.
                locationResult = await Geolocation.GetLastKnownLocationAsync();
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                TRACE_DESCRIPTION = $"{fnsEx.ToString()}, : {fnsEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                TRACE_DESCRIPTION = $"{fneEx.ToString()}, : {fneEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }
            catch (PermissionException pEx)
            {
                TRACE_DESCRIPTION = $"{pEx.ToString()}, : {pEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }
            catch (Exception ex)
            {
                TRACE_DESCRIPTION = $"{ex.ToString()}, : {ex.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", TRACE_DESCRIPTION);
            }

            return locationResult;
        }
    }
}
