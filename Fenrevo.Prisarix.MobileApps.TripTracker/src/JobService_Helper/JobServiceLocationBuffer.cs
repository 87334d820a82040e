/*
 * Uploads buffered location frames to the server as an Android job and schedules the next run. On
 * start, a background task checks for internet access, loads every frame whose SendServerStatus is
 * 0 from the repository at the path stored in preferences, and sends them oldest first with the
 * stored user token and application id. A result of 0 sets a frame's status to 1 and saves it, so
 * the next run skips it; a result of -2 stops the batch; any other result leaves the frame at 0 to
 * be retried.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using System.Threading.Tasks;
using DeviceRepository = Fenrevo.Prisarix.MobileApps.DeviceRepository;
using AppFacade = Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using Xamarin.Essentials;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Services;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.JobService_Helper
{

    [Service(Permission = "android.permission.BIND_JOB_SERVICE", Name = "prisarix_triptracker.jobservicelocationframe", ForegroundServiceType = global::Android.Content.PM.ForegroundService.DataSync)]
    public class JobServiceLocationBuffer : JobService
    {
        /// <summary>
        /// Status value of frames that have not yet been sent.
        /// </summary>
        private const int DEFAULT_VALUE = 0;

        /// <summary>
        /// Fixed job id, so each reschedule replaces the pending job for this service.
        /// </summary>
        private const int JOB_SERVICE_ID_LOCATION_BUFFER = 2022;

        private LocationFrameRepository _LocationFrameRepository;
        private AppFacade.PrisarixServiceClient _PrisarixServiceClient;
        private string LocationDataBasePath
        {
            get
            {
                return DeviceRepository.SharedPreferencesHelper.Get(ServicesKeys.LocationDataBasePath, "SessionData");
            }
        }
        private string UserToken
        {
            get
            {
                return DeviceRepository.SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData");
            }
        }
        public int ApplicationId
        {
            get
            {
                return DeviceRepository.SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId, "SessionData");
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
        public AppFacade.PrisarixServiceClient PrisarixServiceClient
        {
            get
            {
                if (_PrisarixServiceClient == null)
                {
                    _PrisarixServiceClient = new AppFacade.PrisarixServiceClient();
                }
                return _PrisarixServiceClient;
            }
        }
        public override bool OnStartJob(JobParameters @params)
        {
            Task.Run(async () =>
            {
                try
                {
                    await SendToServer();
                }
                finally
                {
                    // Inside finally, so the job is finished and rescheduled even when
                    // SendToServer throws.
                    JobFinished(@params, true);
                    ReScheduleJobServiceBuffer();
                }
            });

            return true;
        }
        public override bool OnStopJob(JobParameters @params)
        {            
            return true;
        }
        public async Task SendToServer()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // The whole table is loaded and then filtered in memory; ordering by DateTimeUTC
                // sends older frames first.
                var locations = LocationFrameRepository.GetAll().Where(x => x.SendServerStatus == DEFAULT_VALUE).OrderBy(l=>l.DateTimeUTC).ToList();

                if (locations.Any())
                {
                    foreach (var location in locations)
                    {
                        var trackingResult = await PrisarixServiceClient.SaveTrackingAsync(location, this.UserToken, this.ApplicationId);

                        // Only a result of 0 marks the frame as sent, and the row is updated at
                        // once, so an interruption later in the loop does not cause it to be
                        // resent.
                        if (trackingResult.Equals(0))
                        {
                            location.SendServerStatus = 1;
                            LocationFrameRepository.Update(location);
                        }
                        else if (trackingResult == -2)
                        {
                            // A result of -2 ends this run; the rest of the frames stay unsent
                            // until the next run.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Schedule the JobServiceLocationBuffer service 
        /// </summary>
        public void ReScheduleJobServiceBuffer()
        {
            ComponentName jobService = new ComponentName(this, Java.Lang.Class.FromType(typeof(JobServiceLocationBuffer)));

            // Runs no sooner than 30 s and no later than 35 s from now, is kept across reboots,
            // needs any network, and backs off linearly from 30 s.
            JobInfo jobInfo = new JobInfo.Builder(JOB_SERVICE_ID_LOCATION_BUFFER, jobService)
                .SetMinimumLatency(30000).SetOverrideDeadline(35000)
                .SetPersisted(true).SetRequiredNetworkType(NetworkType.Any)
                .SetBackoffCriteria(30000, BackoffPolicy.Linear)
                .Build();

            JobScheduler jobScheduler = (JobScheduler)GetSystemService(JobSchedulerService);
            jobScheduler.Schedule(jobInfo);
        }
    }
}
