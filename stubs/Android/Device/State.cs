// Stand-in of the Android platform: the device's state (permissions, network, battery, ids, SDK
// level, GPS fix), set at start or by a typed command. Not part of the real Android API.
using System.Collections.Generic;

namespace Device
{
    public static partial class State
    {
        static readonly HashSet<string> denied = new HashSet<string>();

        /// <summary>Permissions are granted unless denied here.</summary>
        public static bool IsGranted(string permission)
        {
            lock (denied) return !denied.Contains(permission);
        }

        public static void SetPermission(string permission, bool granted)
        {
            lock (denied)
            {
                if (granted) denied.Remove(permission);
                else denied.Add(permission);
            }
        }

        public static bool Connected { get; set; } = true;

        public static int SdkInt { get; set; } = 33;

        public static string AndroidId { get; set; } = "9774d56d682e549c";

        public static int BatteryLevel { get; set; } = 80;

        public static bool Charging { get; set; }

        public static bool IgnoringBatteryOptimizations { get; set; } = true;

        static (double Latitude, double Longitude)? gpsFix;

        /// <summary>The last GPS fix (latitude, longitude), or null while the device has none; a new fix reaches the location listeners.</summary>
        public static (double Latitude, double Longitude)? GpsFix
        {
            get => gpsFix;
            set { gpsFix = value; OnGpsFix(); }
        }

        static partial void OnGpsFix();

        public static bool GpsEnabled { get; set; } = true;
    }
}
