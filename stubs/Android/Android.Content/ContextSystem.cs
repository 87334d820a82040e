// Stand-in of the Android platform (Android.Content.Context: system services, services and
// receivers): not the real Android API. The work is done by the device engine (Device.Services,
// Device.Broadcasts).
using System.Collections.Generic;

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string JobSchedulerService = "jobscheduler";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";

        static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
        static readonly ContentResolver contentResolver = new ContentResolver();

        /// <summary>One manager per name for the whole device; null for a name the device has no service for.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (systemServices)
            {
                if (name == null) return null;
                if (!systemServices.TryGetValue(name, out var service))
                {
                    switch (name)
                    {
                        case AlarmService: service = new Android.App.AlarmManager(); break;
                        case ConnectivityService: service = new Android.Net.ConnectivityManager(); break;
                        case JobSchedulerService: service = new Android.App.Job.JobScheduler(); break;
                        case LocationService: service = new Android.Locations.LocationManager(); break;
                        case NotificationService: service = new Android.App.NotificationManager(); break;
                        case PowerService: service = new Android.OS.PowerManager(); break;
                        case SensorService: service = new Android.Hardware.SensorManager(); break;
                        case TelephonyService: service = new Android.Telephony.TelephonyManager(); break;
                        default: return null;
                    }
                    systemServices[name] = service;
                }
                return service;
            }
        }

        public virtual ContentResolver ContentResolver => contentResolver;

        public virtual ComponentName StartService(Intent service) => Device.Services.Start(service);

        public virtual ComponentName StartForegroundService(Intent service) => Device.Services.Start(service);

        public virtual bool StopService(Intent name) => Device.Services.Stop(name);

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Device.Services.Bind(service, conn, flags);

        public virtual void UnbindService(IServiceConnection conn) => Device.Services.Unbind(conn);

        /// <summary>Registers the receiver (when given) and returns the sticky intent the filter matches (the battery's), or null.</summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Device.Broadcasts.Register(receiver, filter);
    }
}
