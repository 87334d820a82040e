/*
 * Schedules, checks and cancels JobScheduler jobs for the context given at construction, each job
 * identified by a caller-chosen integer id that must match across calls. RunJobService schedules a
 * job to run almost at once and ReScheduleJobService schedules one for a later window. Because
 * scheduling the same id replaces the earlier job, both can be called repeatedly for one service.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Locations;
using Android.OS;
using Android.Provider;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Nio.Channels;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    /// <summary>
    /// Clase de ayuda para programar el servicio especializo Job Services
    /// </summary>
    public class JobServiceHelper
    {
		#region Proiedades

        Context SourceContext { get; set; }
		#endregion

		public object ServiceIdentification { get; private set; }

		public JobServiceHelper(Context context)
        {
            SourceContext = context;
        }

        /// <summary>
        /// Informa si el job service está corriendo
        /// </summary>
        public bool IsJobServiceRunning(int jobId)
        {
            bool serviceIsRunning = false;

            var jobState = (JobScheduler)SourceContext.GetSystemService(Context.JobSchedulerService);

            // GetPendingJob returns the job while the scheduler still holds it, so true means the
            // job is scheduled, not necessarily that it is executing at this moment.
            var pendingJob = jobState.GetPendingJob(jobId);

            if (pendingJob != null)
            {
                serviceIsRunning = true;
            }

            return serviceIsRunning;
        }

        /// <summary>
        /// Cancela la corrida
        /// </summary>
        public void CancelJobServiceRunning(int jobId)
        {
            if (IsJobServiceRunning(jobId))
            {
                JobScheduler jobInstance = (JobScheduler)SourceContext.GetSystemService(Context.JobSchedulerService);
                jobInstance.Cancel(jobId);
            }
        }

        public void RunJobService(ComponentName componentName, long backoffCriteriaTime, int serviceIdentification)
        {
            try
            {
                JobInfo.Builder myJobBuilder = new JobInfo.Builder(serviceIdentification, componentName);

                // Values are milliseconds: the job must run within five seconds, failed runs retry
                // after backoffCriteriaTime with linear growth, and persisting keeps the job
                // across device reboots.
                myJobBuilder.SetOverrideDeadline(5000);
                myJobBuilder.SetBackoffCriteria(backoffCriteriaTime, BackoffPolicy.Linear);
                myJobBuilder.SetPersisted(true);

                JobInfo myJobInfo = myJobBuilder.Build();

                JobScheduler jobScheduler = (JobScheduler)SourceContext.GetSystemService(Context.JobSchedulerService);
                jobScheduler.Schedule(myJobInfo);
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error("", ex.Message);
                // On failure the method waits 30 seconds on a thread-pool task and calls itself
                // again with the same arguments, repeating for as long as scheduling keeps
                // throwing.
                Task.Run(() => {
                    Task.Delay(30000).Wait();
                    RunJobService(componentName,backoffCriteriaTime,serviceIdentification);
                
                });
            }

        }

        /// <summary>
        /// Crea un nuevo job service
        /// </summary>
        public void ReScheduleJobService(ComponentName componentName, long backoffCriteriaTime, int serviceIdentification)
        {

            JobInfo.Builder myJobBuilder = new JobInfo.Builder(serviceIdentification, componentName);
            // The job runs no earlier than backoffCriteriaTime and no later than five seconds
            // after that; for 60000 the window is 60 to 65 seconds from scheduling. Unlike
            // RunJobService, exceptions here reach the caller.
            myJobBuilder.SetMinimumLatency(backoffCriteriaTime);
   

            myJobBuilder.SetOverrideDeadline(backoffCriteriaTime + 5000);
            myJobBuilder.SetBackoffCriteria(backoffCriteriaTime, BackoffPolicy.Linear);
            myJobBuilder.SetPersisted(true);

            JobInfo myJobInfo = myJobBuilder.Build();

            JobScheduler jobScheduler = (JobScheduler)SourceContext.GetSystemService(Context.JobSchedulerService);
            jobScheduler.Schedule(myJobInfo);
        }
    }
}
