/*
 * Runs as a scheduled Android job that decides which trip should be tracked now and starts or
 * stops the location jobs to match. Each run works on a background task: when online it refreshes
 * the local trip table from the server and broadcasts to the app, then selects the current trip
 * from the local database using time windows read from local app settings. For a selected trip it
 * writes the trip id and serialized location parameters to the "SessionData" shared preferences
 * before scheduling job 2020, and keeps job 2022 scheduled. With no trip, a running job 2020
 * records a closing location frame and is cancelled, and job 2022 is cancelled once no frames with
 * send status 0 remain. The run then finishes itself and reschedules under id 2024.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using AndroidX.LocalBroadcastManager.Content;
using Java.Lang;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Security;
using Fenrevo.Prisarix.MobileApps.Services;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xamarin.Essentials;
using LocationHelper = Fenrevo.Prisarix.MobileApps.Utils.LocationHelper;
using LocalDBHelper = Fenrevo.Prisarix.MobileApps.Services.App_Helper.LocalDBHelper;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper
{
    /// <summary>
    /// Binding requires BIND_JOB_SERVICE, which the system job scheduler holds, and the foreground
    /// service type is location.
    /// </summary>
    [Service(Name = "prisarix_triptracker.jobservicetrackingmanager",
        Permission = "android.permission.BIND_JOB_SERVICE",
        ForegroundServiceType = Android.Content.PM.ForegroundService.TypeLocation)]
    public class JobServiceTrackingManager : JobService
    {
        /// <summary>
        /// Kept only in memory for this service instance; set from a fresh device fix in
        /// GetLocationAsync and reused, re-stamped, when neither a current nor a device last-known
        /// fix has coordinates.
        /// </summary>
        private LocationFrame LastKnownLocation { get; set; }
        /// <summary>
        /// Shared by the trip download, which sets IdLogIn, by BuildLocationParameter, which copies
        /// that IdLogIn, and by the location frame builders; StopLocationService replaces it with
        /// the copy stored in shared preferences.
        /// </summary>
        public LocationParameter LocationParameter { get; set; } = new LocationParameter();
        /// <summary>
        /// Passed to TimeSpan.FromSeconds in OnStartJob, giving a rescheduling interval of 120000
        /// ms.
        /// </summary>
        private const int ELAPSE_TIME_MINUTES_FOR_UPDATE = 120;

        /// <summary>
        /// The clients and repositories below are created by their properties on first use and then
        /// reused; the repositories take the database path from shared preferences at that moment,
        /// so a later change of path does not reach one already created.
        /// </summary>
        [ThreadStatic] private PrisarixServiceClient _PrisarixServiceClient;

        [ThreadStatic] private TripInfoRepository _TripInfoRepository;
        [ThreadStatic] private AppSettingsRepository _AppSettingsRepository;

        [ThreadStatic] private LocationDBHelper _LocationDBHelper;
        [ThreadStatic] private JobServiceHelper _JobServiceHelper;
        private LocationHelper _LocationHelper;
        [ThreadStatic] private LocalDBHelper _LocalDBHelper;
        [ThreadStatic] private LocationFrameRepository _LocationFrameRepository;

        /// <summary>
        /// Stored in "SessionData" shared preferences, so it outlives this instance;
        /// BuildLocationParameter overwrites it with the vehicle's current odometer or with 0.
        /// </summary>
        public int Odometer
        {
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
        /// Negated so that adding it to the departure time moves the window earlier: a setting of
        /// "15" gives -15, and a trip departing at 10:00 becomes eligible from 9:45. These three
        /// properties query the database on every read.
        /// </summary>
        public int AnticipationStartTrackingTime => (-Convert.ToInt32(GetLocalAppSetting("AnticipationStartTrackingTime")));
        public int TrackingEndingLaterTime => Convert.ToInt32(GetLocalAppSetting("TrackingEndingLaterTime"));

        /// <summary>
        /// Used instead of TrackingEndingLaterTime for trips whose status is finished or
        /// programmed.
        /// </summary>
        public int TrackingEndingLaterTimeFinished => Convert.ToInt32(GetLocalAppSetting("TrackingEndingLaterTimeFinished"));

        /// <summary>
        /// Holds the JSON of the LocationParameter built for the current trip; StopLocationService
        /// reads it back.
        /// </summary>
        private string LocationParameters
        {
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.LocationParameters, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(SessionKeys.LocationParameters, value, "SessionData");
            }
        }
        /// <summary>
        /// Persisted id of the trip job 2020 was started for; DoWork compares it with the newly
        /// selected trip to decide whether to restart that job.
        /// </summary>
        protected int CurrentTripId
        {
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.CurrentTripId, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.AddInt(SessionKeys.CurrentTripId, value, "SessionData");
            }
        }

        private string DataBasepath
        {
            //Shared preferences
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData");
            }
        }

        public string UserToken
        {
            //Shared preferences
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            }
        }

        public string UserName
        {
            //Shared preferences
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.UserName, "SessionData");
            }
        }

        private string DecryptedPassword
        {
            // Decrypted from the session's encrypted password and key, so it is never stored in plain text.
            get
            {
                return PrisarixSecurityManager.DecryptText(SharedPreferencesHelper.Get(SessionKeys.EncryptedPassword, "SessionData"), SharedPreferencesHelper.Get(SessionKeys.SymmetricEncryptionKey, "SessionData"));
            }
        }
        private int ApplicationId
        {
            //Shared preferences
            get
            {
                return SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId, "SessionData");
            }
        }
        private string LocationDataBasePath
        {
            //Shared preferences
            get
            {
                return SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData");
            }
            set
            {
                SharedPreferencesHelper.Add(ServicesKeys.LocationDataBasePath, value, "SessionData");
            }
        }
        public string IMEI
        {
            //Shared preferences
            get
            {
                return SharedPreferencesHelper.Get(SessionKeys.IMEI, "SessionData");
            }
        }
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

        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == null)
                {
                    _TripInfoRepository = new TripInfoRepository(DataBasepath);
                }
                return _TripInfoRepository;
            }
        }
        public AppSettingsRepository AppSettingsRepository
        {
            get
            {
                if (_AppSettingsRepository == null)
                {
                    _AppSettingsRepository = new AppSettingsRepository(DataBasepath);
                }
                return _AppSettingsRepository;
            }
        }
        public LocationDBHelper LocationDBHelper
        {
            get
            {
                if (_LocationDBHelper == null)
                {
                    _LocationDBHelper = new LocationDBHelper(ApplicationContext);
                }
                return _LocationDBHelper;
            }
        }

        public JobServiceHelper JobServiceHelper
        {
            get
            {
                if (_JobServiceHelper == null)
                {
                    _JobServiceHelper = new JobServiceHelper(ApplicationContext);
                }
                return _JobServiceHelper;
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
                    _LocalDBHelper = new LocalDBHelper(ApplicationContext);
                }
                return _LocalDBHelper;
            }
        }

        public LocationFrameRepository LocationFrameRepository
        {
            get
            {
                if (_LocationFrameRepository == null)
                {
                    _LocationFrameRepository = new LocationFrameRepository(LocationDataBasePath);
                }
                return _LocationFrameRepository;
            }
        }
        [ThreadStatic] private LocationFrameHelper _LocationFrameHelper;
        public LocationFrameHelper LocationFrameHelper
        {
            get
            {
                if (_LocationFrameHelper == null)
                {
                    _LocationFrameHelper = new LocationFrameHelper(ApplicationContext);
                }
                return _LocationFrameHelper;
            }
        }

        public override bool OnStartJob(JobParameters @params)
        {
            // 120 read as seconds gives 120000 ms until the next run.
            var intervalUpdate = Convert.ToInt32(TimeSpan.FromSeconds(ELAPSE_TIME_MINUTES_FOR_UPDATE).TotalMilliseconds);

            // The work goes to a background task and OnStartJob returns true, telling the
            // scheduler the job is still running until JobFinished is called.
            Task.Run(() =>
            {
                // Trips are downloaded and the UI is notified only with internet access. DoWork
                // still runs offline against the trips stored locally, and only once they are
                // replaced, so it never searches an emptied table.
                if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    // Blocks this background task until the download ends; its returned status
                    // string is not checked, so the broadcast below is sent whether the refresh
                    // succeeded or not.
                    GetTripsByUserNameAsync().Wait();
                    SendBroadcastInfo(true);
                }

                // The job is reported finished only once the trip selection and the start or stop
                // of the location jobs have ended; a failure there does not stop the next run.
                Task.WaitAny(DoWork());

                // False asks the scheduler not to retry this run; the next run comes from the
                // explicit reschedule below.
                JobFinished(@params, false);

                // Job 2024 is rescheduled with this class as its component; the pending job is
                // cancelled before being scheduled again with the new interval.
                JobServiceHelper.CancelJobServiceRunning(2024);
                ReScheduleJobService(2024, intervalUpdate);
            });

            return true;
        }

        public void ReScheduleJobService(int jobId, int intervalUpdate)
        {
            var component = new ComponentName(this, Java.Lang.Class.FromType(typeof(JobServiceTrackingManager)));
            // The interval arrives in milliseconds and is passed on as a long under the caller's
            // job id.
            JobServiceHelper.ReScheduleJobService(component, Convert.ToInt64(intervalUpdate), jobId);
        }

        /// <summary>
        /// Returning true asks the scheduler to reschedule the job if the system stops it before
        /// JobFinished is called.
        /// </summary>
        public override bool OnStopJob(JobParameters @params)
        {
            return true;
        }

        /// <summary>
        /// Returns the status name from the trips call when it is not OK, "OK" when the call
        /// succeeded (with a null list nothing is replaced), and a fixed error text when any step
        /// throws. The trip table is replaced last, so a failure in any earlier step leaves the
        /// stored trips untouched.
        /// </summary>
        public async Task<string> GetTripsByUserNameAsync()
        {
            try
            {
                var resultTrips = PrisarixServiceClient.GetMobileTrackingTrips(UserToken, ApplicationId);

                if (resultTrips.Item2 != HttpStatusCode.OK)
                {
                    return resultTrips.Item2.ToString();
                }

                var trips = resultTrips.Item1;

                if (trips == null)
                {
                    return HttpStatusCode.OK.ToString();
                }
                // A response with no body makes reading IdLogIn throw; the catch then returns the
                // error text and the trips are not replaced.
                Tuple<TripPassengerInfoResponse, HttpStatusCode> result = PrisarixServiceClient.GetPassengerInfoByUserAsync(UserToken, ApplicationId);
                LocationParameter.IdLogIn = result.Item1.IdLogIn;

                await Task.Factory.StartNew(() =>
                {
                    // Delete and insert run back to back on another task and are awaited, so the
                    // method returns only after the table holds the new trips; an empty, non-null
                    // list leaves the table empty.
                    TripInfoRepository.DeleteAll();
                    TripInfoRepository.InsertRange(trips);

                });
            }
            catch (System.Exception ex)
            {
                Console.WriteLine($"ex= {ex.Message} - {ex.StackTrace} ");
                return "Error al consultar viajes";
            }

            return HttpStatusCode.OK.ToString();

        }

        private void SendBroadcastInfo(bool updateTrips)
        {
            // A local broadcast stays inside this app; receivers listen for the action
            // "TrackingManagerService" and read the boolean extra "UpdateTrips".
            var localBroadcastManager = LocalBroadcastManager.GetInstance(this);
            var intent = new Intent("TrackingManagerService");
            intent.PutExtra("UpdateTrips", updateTrips);
            localBroadcastManager.SendBroadcast(intent);
        }

        private async Task DoWork()
        {
            await Task.Factory.StartNew(() =>
            {
                var currentTrip = GetMobileTrackingTrips();

                // With no eligible trip, a running location job records one last frame and is
                // cancelled, while the buffer job is left scheduled as long as frames with send
                // status 0 remain.
                if (currentTrip == null)
                {
                    StopLocationService();
                    StopLocationBufferService();
                    return;
                }

                if (!JobServiceHelper.IsJobServiceRunning(2020))
                {
                    StartLocationService(currentTrip);
                }
                else
                {
                    // Job 2020 already runs: it is restarted only when the selected trip differs
                    // from the stored CurrentTripId, which records a closing frame for the old
                    // trip and stores the parameters of the new one.
                    if (!CurrentTripId.Equals(currentTrip.TripId))
                    {
                        StopLocationService();

                        StartLocationService(currentTrip);

                    }
                }
                // Reached for every eligible trip, so the buffer job is scheduled even when the
                // location job was left as it was.
                if (!JobServiceHelper.IsJobServiceRunning(2022))
                {
                    RunLocationBufferService();
                }
            });
        }

        /// <summary>
        /// Picks a trip for a GPS mobile vehicle that is not canceled and whose window has opened
        /// and not closed. Example: ProgrammedArrivalTime 12:00, TrackingEndingLaterTime 30 and
        /// TimespanMinutes 10 keep an executing trip eligible until 12:20. Statuses other than 1, 2
        /// and 4 never pass the inner condition. Among matches the latest departure wins; null when
        /// none match.
        /// </summary>
        private TripInfo GetMobileTrackingTrips()
        {
            //El viaje esta programado y no ha iniciado
            //El viaje esta en ejecución
            TripInfo trip = null;

            int PROGRAMMED_TRIP_OPERATING_STATUS_ID = 1;
            int EXECUTING_TRIP_OPERATING_STATUS_ID = 2;
            int CANCELED_TRIP_OPERATING_STATUS_ID = 3;
            int FINISHED_TRIP_OPERATING_STATUS_ID = 4;

            // The context is handed to the repository search and disposed when the method returns.
            using var db = new PrisarixMobileContext(DataBasepath);

            // Trip times are compared with the local clock, not UTC.
            var currentTime = DateTime.Now;

            trip = TripInfoRepository.Search(x => x.IsGpsMobileVehicle == true &&
                                                              x.InternalOperatingStatusId != CANCELED_TRIP_OPERATING_STATUS_ID &&
                                                              x.ProgrammedDepartureTime.AddMinutes(AnticipationStartTrackingTime).CompareTo(currentTime) <= 0 &&
                                                              (
                                                                    (
                                                                        x.InternalOperatingStatusId == EXECUTING_TRIP_OPERATING_STATUS_ID  &&
                                                                        x.ProgrammedArrivalTime.AddMinutes(TrackingEndingLaterTime).AddMinutes(-x.TimespanMinutes).CompareTo(currentTime) >= 0
                                                                    )
                                                                    ||
                                                                    (
                                                                        (x.InternalOperatingStatusId == FINISHED_TRIP_OPERATING_STATUS_ID || x.InternalOperatingStatusId == PROGRAMMED_TRIP_OPERATING_STATUS_ID) &&
                                                                        x.ProgrammedArrivalTime.AddMinutes(TrackingEndingLaterTimeFinished).AddMinutes(-x.TimespanMinutes).CompareTo(currentTime) >= 0
                                                                    )
                                                              )
                                                    , db).OrderByDescending(o => o.ProgrammedDepartureTime).FirstOrDefault();


            return trip;
        }

        /// <summary>
        /// The setting must exist: for an unknown name FirstOrDefault gives null and reading
        /// SettingValue throws. Callers convert the value with Convert.ToInt32, which turns a null
        /// value into 0 and throws on non-numeric text.
        /// </summary>
        public string GetLocalAppSetting(string appSettingName)
        {
            string ret = string.Empty;

            using var db = new PrisarixMobileContext(DataBasepath);

            ret = AppSettingsRepository.Search(x => x.SettingName.Equals(appSettingName), db).FirstOrDefault().SettingValue;

            return ret;
        }
        /// <summary>
        /// A null trip does nothing. The trip ids and the parameters are written before
        /// RunLocationJobService, so they are in place by the time job 2020 is scheduled.
        /// </summary>
        private void StartLocationService(TripInfo currentTrip)
        {
            //start loocation jobService
            if (currentTrip != null)
            {
                CurrentTripId = currentTrip.TripId;

                // SelectedTripId is stored as invariant-culture text, while CurrentTripId is
                // stored as an int.
                SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, currentTrip.TripId.ToString(CultureInfo.InvariantCulture), "SessionData");

                BuildLocationParameter(currentTrip);
                RunLocationJobService();
            }
        }

        /// <summary>
        /// Builds the settings the location job reads from shared preferences; the decrypted
        /// password is left out of what is stored. Vehicle settings are fetched only when
        /// vehicle, token and application id are all set. Otherwise IntervalUpdates and Odometer are left untouched.
        /// </summary>
        private void BuildLocationParameter(TripInfo currentTrip)
        {
            // IdLogIn comes from the last successful passenger info request in this instance;
            // offline or after a failure it keeps its previous or default value.
            var locationParameter = new LocationParameter
            {
                VehicleId = currentTrip.VehicleId,
                ElapseTime = currentTrip.TimespanMinutes,
                VehicleName = currentTrip.VehicleName,
                UserToken = UserToken,
                UserName = UserName,
                UserPassword = DecryptedPassword,
                ApplicationId = ApplicationId,
                IdLogIn = LocationParameter.IdLogIn
            };

            if (locationParameter.VehicleId != 0 && !string.IsNullOrWhiteSpace(UserToken) && locationParameter.ApplicationId != 0)
            {
                var result = PrisarixServiceClient.GetVehicleSettings(locationParameter.VehicleId, UserToken, locationParameter.ApplicationId);

                // A response without a DisplayName counts as missing: the interval falls back to
                // 60 and the stored odometer is reset to 0. Example: SecondsTimespan 30 and
                // CurrentOdometer 15230 give IntervalUpdates 30 and Odometer 15230.
                if (result != null && !string.IsNullOrWhiteSpace(result.DisplayName))
                {
                    locationParameter.IntervalUpdates = result.SecondsTimespan;

                    Odometer = result.CurrentOdometer;
                }
                else
                {
                    locationParameter.IntervalUpdates = 60;
                    Odometer = 0;
                }
            }

            // Overwrites the stored JSON each time a trip is started.
            LocationParameters = JsonHelper.Serialize(locationParameter);
        }

        private void RunLocationJobService()
        {
            if (!JobServiceHelper.IsJobServiceRunning(2020))
            {
                // InitializeComponents is called only when job 2020 is about to be scheduled; when
                // that job is already scheduled neither step happens.
                LocationDBHelper.InitializeComponents();

                ComponentName component = new ComponentName(this.ApplicationContext, Java.Lang.Class.FromType(typeof(JobServiceLocation)));

                // One minute is passed as 60000 ms under job id 2020.
                JobServiceHelper.RunJobService(component, Convert.ToInt64(System.TimeSpan.FromMinutes(1).TotalMilliseconds), 2020);
            }
        }

        private void RunLocationBufferService()
        {
            if (!JobServiceHelper.IsJobServiceRunning(2022))
            {
                ComponentName component = new ComponentName(this.ApplicationContext, Java.Lang.Class.FromType(typeof(JobServiceLocationBuffer)));

                // Three seconds are passed as 3000 ms under job id 2022.
                JobServiceHelper.RunJobService(component, Convert.ToInt64(System.TimeSpan.FromSeconds(3).TotalMilliseconds), 2022);
            }
        }

        private void StopLocationService()
        {
            if (JobServiceHelper.IsJobServiceRunning(2020) == true)
            {
                // Reloads the stored parameters so the closing frame carries the values of the
                // trip being stopped rather than whatever this instance last held.
                LocationParameter = JsonHelper.Deserialize<LocationParameter>(LocationParameters);

                // Event type 70 is passed for this closing frame. The call is not awaited, so the
                // cancel below runs without waiting for the frame to be saved.
                GetLocationAsync(70);

                JobServiceHelper.CancelJobServiceRunning(2020);
            }
        }

        private void StopLocationBufferService()
        {
            var lastUpdated = LocationFrameRepository.GetAll().Where(x => x.SendServerStatus.Equals(0)).Count();
            var isRunning = JobServiceHelper.IsJobServiceRunning(2022);
            // With no frames at status 0 the buffer job is cancelled; otherwise it is started
            // again if needed, so it keeps running while such frames remain.
            if (lastUpdated == 0)
            {
                if (isRunning == true)
                {
                    JobServiceHelper.CancelJobServiceRunning(2022);
                }
            }
            else
            {
                if (isRunning == false) RunLocationBufferService();
            }

        }

        /// <summary>
        /// Tries sources in order and saves the first usable one locally, tagged with the event
        /// alias for eventTypeId: a current fix, then the device's last known fix, then the
        /// in-memory LastKnownLocation re-stamped with the current time, and finally a demo frame
        /// from LocationFrameHelper. A zero latitude or longitude counts as unusable.
        /// </summary>
        public async Task<LocationFrame> GetLocationAsync(int eventTypeId)
        {
            LocationFrame result = null;

            result = await GetCurrentLocationAsync();

            if (result != null && result.Longitude != 0 && result.Latitude != 0)
            {
                result.EventTypeCode = LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
                LocalDBHelper.SaveLocationFrameLocalDb(result);

                LastKnownLocation = result;

            }
            else
            {
                // Unlike a current fix, a device last-known fix does not update LastKnownLocation.
                result = await GetLastKnownLocationDeviceAsync();

                if (result != null && result.Longitude != 0 && result.Latitude != 0)
                {
                    result.EventTypeCode = LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
                    LocalDBHelper.SaveLocationFrameLocalDb(result);
                }
                else
                {
                    if (LastKnownLocation != null && LastKnownLocation.Longitude != 0 && LastKnownLocation.Latitude != 0)
                    {
                        // Gives the reused frame a new 14-digit id built from local time down to
                        // the second, plus UTC timestamps. In this branch the method still returns
                        // the device result, which may be null, not the reused frame.
                        LastKnownLocation.LocationFrameId = DateTime.Now.ToString("yyyyMMddHHmmss");
                        LastKnownLocation.EventTypeCode = LocationFrameHelper.GetEventCodeById(eventTypeId).Alias;
                        LastKnownLocation.DateTimeUTC = DateTime.UtcNow;
                        LastKnownLocation.DateTimeSaveLocalDb = DateTime.UtcNow;

                        LocalDBHelper.SaveLocationFrameLocalDb(LastKnownLocation);
                    }
                    else
                    {
                        result = LocationFrameHelper.LocationDemo(ApplicationContext, eventTypeId, IMEI, LocationParameter);
                        LocalDBHelper.SaveLocationFrameLocalDb(result);
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when the device gives no location; otherwise wraps it with the current
        /// LocationParameter and IMEI.
        /// </summary>
        public async Task<LocationFrame> GetCurrentLocationAsync()
        {
            LocationFrame currentLocation = null;

            var currentLocationDevice = await LocationHelper.GetCurrentLocationAsync();

            if (currentLocationDevice != null)
            {
                currentLocation = LocationFrameHelper.BuildLocationFrame(ApplicationContext, currentLocationDevice, LocationParameter, IMEI);
            }

            return currentLocation;
        }

        /// <summary>
        /// Same wrapping as GetCurrentLocationAsync, but for the device's last known location,
        /// which may be null.
        /// </summary>
        public async Task<LocationFrame> GetLastKnownLocationDeviceAsync()
        {
            LocationFrame lastKnownLocation = null;

            var lastKnownLocationDevice = await LocationHelper.GetLastKnownLocation();

            if (lastKnownLocationDevice != null)
            {
                lastKnownLocation = LocationFrameHelper.BuildLocationFrame(ApplicationContext, lastKnownLocationDevice, LocationParameter, IMEI);
            }

            return lastKnownLocation;
        }
    }
}
