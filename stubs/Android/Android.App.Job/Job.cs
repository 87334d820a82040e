// Stand-in of the Android platform (Android.App.Job: JobScheduler, JobInfo, JobParameters,
// JobService): not the real Android API. The device keeps the scheduled jobs (Device.Jobs) and runs
// them when told to, or when due.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App.Job
{
    public class JobScheduler : Java.Lang.Object
    {
        internal JobScheduler()
        {
        }

        public const int ResultSuccess = 1;

        /// <summary>Schedules the job, replacing a scheduled one with the same id.</summary>
        public int Schedule(JobInfo job)
        {
            Device.Jobs.Schedule(job);
            return ResultSuccess;
        }

        /// <summary>The job with this id while it is scheduled or running; null otherwise.</summary>
        public JobInfo GetPendingJob(int jobId) => Device.Jobs.Pending(jobId);

        public void Cancel(int jobId) => Device.Jobs.Cancel(jobId);
    }

    public class JobInfo : Java.Lang.Object
    {
        JobInfo()
        {
        }

        public int Id { get; private set; }

        public ComponentName Service { get; private set; }

        public long MinLatencyMillis { get; private set; }

        public long MaxExecutionDelayMillis { get; private set; }

        public long InitialBackoffMillis { get; private set; } = 30000;

        public BackoffPolicy BackoffPolicy { get; private set; } = BackoffPolicy.Exponential;

        public bool IsPersisted { get; private set; }

        public NetworkType NetworkType { get; private set; } = NetworkType.None;

        public class Builder : Java.Lang.Object
        {
            readonly JobInfo job = new JobInfo();
            bool deadlineSet;

            public Builder(int jobId, ComponentName jobService)
            {
                job.Id = jobId;
                job.Service = jobService;
            }

            public Builder SetMinimumLatency(long minLatencyMillis) { job.MinLatencyMillis = minLatencyMillis; return this; }

            public Builder SetOverrideDeadline(long maxExecutionDelayMillis) { job.MaxExecutionDelayMillis = maxExecutionDelayMillis; deadlineSet = true; return this; }

            public Builder SetBackoffCriteria(long initialBackoffMillis, BackoffPolicy backoffPolicy) { job.InitialBackoffMillis = initialBackoffMillis; job.BackoffPolicy = backoffPolicy; return this; }

            public Builder SetPersisted(bool isPersisted) { job.IsPersisted = isPersisted; return this; }

            public Builder SetRequiredNetworkType(NetworkType networkType) { job.NetworkType = networkType; return this; }

            /// <summary>A job needs at least one constraint (latency, deadline or network), as on Android.</summary>
            public JobInfo Build()
            {
                if (!deadlineSet && job.MinLatencyMillis == 0 && job.NetworkType == NetworkType.None)
                    throw new Java.Lang.IllegalArgumentException("You're trying to build a job with no constraints, this is not allowed.");
                return (JobInfo)job.MemberwiseClone();
            }
        }
    }

    public class JobParameters : Java.Lang.Object
    {
        internal JobParameters(JobInfo job)
        {
            Job = job;
        }

        internal JobInfo Job { get; }

        public int JobId => Job.Id;
    }

    public enum BackoffPolicy
    {
        Linear = 0,
        Exponential = 1
    }

    public enum NetworkType
    {
        None = 0,
        Any = 1
    }

    public abstract class JobService : Service
    {
        public abstract bool OnStartJob(JobParameters @params);

        public abstract bool OnStopJob(JobParameters @params);

        /// <summary>Tells the scheduler the job is done; with needsReschedule it runs again after its back-off.</summary>
        public void JobFinished(JobParameters @params, bool needsReschedule) => Device.Jobs.Finished(this, @params, needsReschedule);

        public sealed override IBinder OnBind(Intent intent) => null;
    }
}
