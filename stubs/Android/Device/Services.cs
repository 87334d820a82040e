// Stand-in of the Android platform: the device's service manager. Started and bound services run
// their lifecycle on the main thread, as Android's do. Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Device
{
    public static class Services
    {
        sealed class Record
        {
            public Service Service;
            public ComponentName Name;
            public bool Started;
            public int LastStartId;
            public bool BinderMade;
            public IBinder Binder;
            public bool WantsRebind;
            public readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
        }

        static readonly Dictionary<Type, Record> records = new Dictionary<Type, Record>();

        /// <summary>The services alive now (created and not destroyed).</summary>
        public static IReadOnlyList<Service> Running
        {
            get { lock (records) return records.Values.Select(r => r.Service).ToList(); }
        }

        static Type ServiceType(Intent intent)
        {
            var type = intent?.Component?.Type;
            if (type == null) throw new Java.Lang.IllegalArgumentException("Service Intent must be explicit: " + intent?.Action);
            if (!typeof(Service).IsAssignableFrom(type)) throw new Java.Lang.IllegalArgumentException(type.FullName + " is not a service");
            return type;
        }

        /// <summary>Creates the service when it is not running (OnCreate); on the main thread.</summary>
        static Record Obtain(Type type, ComponentName name)
        {
            lock (records)
                if (records.TryGetValue(type, out var existing)) return existing;
            var record = new Record { Service = (Service)Activator.CreateInstance(type), Name = name };
            lock (records) records[type] = record;
            record.Service.OnCreate();
            return record;
        }

        internal static ComponentName Start(Intent intent)
        {
            var type = ServiceType(intent);
            MainThread.Post(() =>
            {
                var record = Obtain(type, intent.Component);
                record.Started = true;
                record.Service.OnStartCommand(intent, 0, ++record.LastStartId);
            });
            return intent.Component;
        }

        internal static bool Stop(Intent intent)
        {
            var type = ServiceType(intent);
            bool running;
            lock (records) running = records.ContainsKey(type);
            MainThread.Post(() => StopRecord(type));
            return running;
        }

        internal static void StopSelf(Service service) => MainThread.Post(() => StopRecord(service.GetType(), service));

        static void StopRecord(Type type, Service only = null)
        {
            Record record;
            lock (records)
                if (!records.TryGetValue(type, out record) || (only != null && record.Service != only)) return;
            record.Started = false;
            if (record.Connections.Count == 0) Destroy(type, record);
        }

        static void Destroy(Type type, Record record)
        {
            lock (records) records.Remove(type);
            Notifications.StopForeground(record.Service, true);
            record.Service.OnDestroy();
        }

        /// <summary>
        /// The flags are ignored and the service is always created, whereas Android creates a
        /// service for a binding only when the flags include Bind.AutoCreate.
        /// </summary>
        internal static bool Bind(Intent intent, IServiceConnection connection, Android.Content.Bind flags)
        {
            var type = ServiceType(intent);
            MainThread.Post(() =>
            {
                var record = Obtain(type, intent.Component);
                if (record.Connections.Contains(connection)) return;
                record.Connections.Add(connection);
                if (!record.BinderMade)
                {
                    record.Binder = record.Service.OnBind(intent);
                    record.BinderMade = true;
                }
                else if (record.WantsRebind && record.Connections.Count == 1)
                {
                    record.WantsRebind = false;
                    record.Service.OnRebind(intent);
                }
                if (record.Binder != null) connection.OnServiceConnected(record.Name, record.Binder);
            });
            return true;
        }

        internal static void Unbind(IServiceConnection connection)
        {
            MainThread.Post(() =>
            {
                KeyValuePair<Type, Record> entry;
                lock (records) entry = records.FirstOrDefault(r => r.Value.Connections.Contains(connection));
                var record = entry.Value;
                // This stub logs a warning and returns for a connection that is not bound, whereas
                // Android's unbindService throws IllegalArgumentException ("Service not
                // registered").
                if (record == null)
                {
                    Android.Util.Log.Warn("ActivityManager", "Unbind of a connection that is not bound");
                    return;
                }
                record.Connections.Remove(connection);
                if (record.Connections.Count > 0) return;
                record.WantsRebind = record.Service.OnUnbind(new Intent(Android.App.Application.Context, entry.Key));
                if (!record.Started) Destroy(entry.Key, record);
            });
        }

        internal static void Reset()
        {
            lock (records) records.Clear();
        }
    }
}
