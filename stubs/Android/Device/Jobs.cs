// Stand-in of the Android platform: the device's job scheduler. Jobs are kept as scheduled; they
// run when the device is told to run them (as `adb shell cmd jobscheduler run -f` does), or when
// due if RunOnTime is set. A job runs in a new instance of its JobService, on the main thread.
// Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App.Job;

namespace Device
{
    public static class Jobs
    {
        sealed class Entry
        {
            public JobInfo Job;
            public JobService Running;
            public JobParameters Parameters;
        }

        static readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();

        /// <summary>When set, each job also runs by itself once its minimum latency has passed (and its network is there).</summary>
        public static bool RunOnTime { get; set; }

        /// <summary>The jobs scheduled or running now.</summary>
        public static IReadOnlyList<JobInfo> Scheduled
        {
            get { lock (entries) return entries.Values.Select(e => e.Job).OrderBy(j => j.Id).ToList(); }
        }

        internal static void Schedule(JobInfo job) => Add(new Entry { Job = job }, job.MinLatencyMillis);

        static void Add(Entry entry, long delayMillis)
        {
            Entry replaced;
            lock (entries)
            {
                entries.TryGetValue(entry.Job.Id, out replaced);
                entries[entry.Job.Id] = entry;
            }
            if (replaced?.Running != null) Stop(replaced);
            if (RunOnTime) MainThread.PostDelayed(() => RunWhenReady(entry), delayMillis);
        }

        static void RunWhenReady(Entry entry)
        {
            lock (entries)
                if (!entries.TryGetValue(entry.Job.Id, out var current) || current != entry) return;
            if (entry.Job.NetworkType != NetworkType.None && !State.Connected)
                MainThread.PostDelayed(() => RunWhenReady(entry), 5000);
            else Start(entry);
        }

        internal static JobInfo Pending(int jobId)
        {
            lock (entries) return entries.TryGetValue(jobId, out var entry) ? entry.Job : null;
        }

        internal static void Cancel(int jobId)
        {
            Entry entry;
            lock (entries)
                if (entries.TryGetValue(jobId, out entry)) entries.Remove(jobId);
            if (entry?.Running != null) Stop(entry);
        }

        static void Stop(Entry entry)
        {
            var service = entry.Running;
            var parameters = entry.Parameters;
            entry.Running = null;
            MainThread.Post(() =>
            {
                service.OnStopJob(parameters);
                service.OnDestroy();
            });
        }

        /// <summary>Runs every scheduled job that is not running, whatever its constraints, and returns when their OnStartJob has returned; returns how many were started.</summary>
        public static int RunAll()
        {
            List<Entry> waiting;
            lock (entries) waiting = entries.Values.Where(e => e.Running == null).ToList();
            foreach (var entry in waiting) MainThread.Invoke(() => Start(entry));
            return waiting.Count;
        }

        /// <summary>Runs the scheduled job with this id now; false when there is none.</summary>
        public static bool Run(int jobId)
        {
            Entry entry;
            lock (entries)
                if (!entries.TryGetValue(jobId, out entry)) return false;
            MainThread.Invoke(() => Start(entry));
            return true;
        }

        /// <summary>On the main thread: a new instance of the job's service, OnCreate, OnStartJob.</summary>
        static void Start(Entry entry)
        {
            lock (entries)
                if (!entries.TryGetValue(entry.Job.Id, out var current) || current != entry || entry.Running != null) return;
            var service = (JobService)Activator.CreateInstance(entry.Job.Service.Type);
            var parameters = new JobParameters(entry.Job);
            lock (entries)
            {
                entry.Running = service;
                entry.Parameters = parameters;
            }
            service.OnCreate();
            if (!service.OnStartJob(parameters)) Finished(service, parameters, false);
        }

        internal static void Finished(JobService service, JobParameters parameters, bool needsReschedule)
        {
            Entry entry;
            lock (entries)
            {
                entries.TryGetValue(parameters.JobId, out entry);
                if (entry == null || entry.Parameters != parameters) entry = null;
                else
                {
                    entry.Running = null;
                    entries.Remove(parameters.JobId);
                }
            }
            if (entry != null && needsReschedule) Add(new Entry { Job = entry.Job }, entry.Job.InitialBackoffMillis);
            MainThread.Post(service.OnDestroy);
        }

        /// <summary>Waits until no job is running (or the timeout passes); true when none is.</summary>
        public static bool WaitIdle(int timeoutMillis = 30000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            while (DateTime.UtcNow < end)
            {
                lock (entries)
                    if (entries.Values.All(e => e.Running == null)) return true;
                System.Threading.Thread.Sleep(20);
            }
            return false;
        }

        internal static void Reset()
        {
            lock (entries) entries.Clear();
            RunOnTime = false;
        }
    }
}
