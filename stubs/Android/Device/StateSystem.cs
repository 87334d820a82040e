// Stand-in of the Android platform: the device's state seen by the system services (GPS details,
// screen, network kind, battery changes, identity). Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Device
{
    public static partial class State
    {
        /// <summary>Altitude (m), speed (m/s) and course (degrees) of the last fix, when the fix gave them.</summary>
        public static double? GpsAltitude { get; private set; }

        public static double? GpsSpeed { get; private set; }

        public static double? GpsCourse { get; private set; }

        /// <summary>When the last fix was taken.</summary>
        public static DateTimeOffset GpsFixTime { get; private set; }

        /// <summary>Raised (on the thread that set it) after each new fix.</summary>
        internal static event Action GpsFixChanged;

        /// <summary>Gives the device a GPS fix: it becomes the last known location and reaches the location listeners.</summary>
        public static void SetGpsFix(double latitude, double longitude, double? altitude = null, double? speed = null, double? course = null)
        {
            GpsAltitude = altitude;
            GpsSpeed = speed;
            GpsCourse = course;
            GpsFix = (latitude, longitude);
        }

        static partial void OnGpsFix()
        {
            GpsFixTime = DateTimeOffset.UtcNow;
            if (GpsFix != null) GpsFixChanged?.Invoke();
        }

        /// <summary>Whether the screen is on.</summary>
        public static bool Interactive { get; set; } = true;

        /// <summary>Whether the connection (when Connected) is Wi-Fi rather than mobile data.</summary>
        public static bool OnWifi { get; set; } = true;

        /// <summary>Raised after SetBattery.</summary>
        internal static event Action BatteryChanged;

        public static void SetBattery(int level, bool charging)
        {
            BatteryLevel = level;
            Charging = charging;
            BatteryChanged?.Invoke();
        }

        public static string Manufacturer { get; set; } = "Google";

        public static string Model { get; set; } = "sdk_gphone64_x86_64";

        public static string DeviceName { get; set; } = "emulator";

        /// <summary>The phone's IMEI and SIM serial; apps read them only below Android 10 and with the phone-state permission.</summary>
        public static string Imei { get; set; } = "358240051111110";

        public static string SimSerialNumber { get; set; } = "89570101234567890123";

        static readonly List<(string Permission, int RequestCode)> requested = new List<(string, int)>();

        /// <summary>The permissions the app asked the user for, in order, with the request code.</summary>
        public static IReadOnlyList<(string Permission, int RequestCode)> RequestedPermissions
        {
            get { lock (requested) return requested.ToList(); }
        }

        internal static void RequestPermissions(string[] permissions, int requestCode)
        {
            lock (requested) requested.AddRange(permissions.Select(p => (p, requestCode)));
            Screen.Record("permission request", string.Join(", ", permissions));
        }

        internal static void Reset()
        {
            lock (denied) denied.Clear();
            lock (requested) requested.Clear();
            gpsFix = null;
            GpsAltitude = GpsSpeed = GpsCourse = null;
            GpsEnabled = Connected = OnWifi = Interactive = IgnoringBatteryOptimizations = true;
            BatteryLevel = 80;
            Charging = false;
        }
    }
}
