// Stand-in of Xamarin.Essentials (the device APIs the app calls): not the real library. Each answer
// comes from the device's state (Device.State) and data folder (Device.Storage).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Altitude { get; set; }

        /// <summary>Metres per second.</summary>
        public double? Speed { get; set; }

        /// <summary>Degrees from true north.</summary>
        public double? Course { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        /// <summary>Great-circle (haversine) distance on a sphere of the Earth's mean radius.</summary>
        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            const double earthRadiusKm = 6371;
            double ToRadians(double degrees) => degrees * Math.PI / 180;
            double dLat = ToRadians(locationEnd.Latitude - locationStart.Latitude);
            double dLon = ToRadians(locationEnd.Longitude - locationStart.Longitude);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRadians(locationStart.Latitude)) * Math.Cos(ToRadians(locationEnd.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double km = earthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? km / 1.609344 : km;
        }
    }

    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        /// <summary>How long to wait for a fix; zero takes only a fix the device already has.</summary>
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        static Location Current()
        {
            var fix = Device.State.GpsFix;
            if (fix == null) return null;
            return new Location(fix.Value.Latitude, fix.Value.Longitude)
            {
                Altitude = Device.State.GpsAltitude,
                Speed = Device.State.GpsSpeed,
                Course = Device.State.GpsCourse,
                Timestamp = Device.State.GpsFixTime
            };
        }

        static void CheckPermission()
        {
            if (!Device.State.IsGranted(Android.Manifest.Permission.AccessFineLocation) && !Device.State.IsGranted(Android.Manifest.Permission.AccessCoarseLocation))
                throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
        }

        public static Task<Location> GetLastKnownLocationAsync()
        {
            CheckPermission();
            return Task.FromResult(Current());
        }

        /// <summary>The device's fix; with none yet, waits up to the request's timeout for one (null when none comes).</summary>
        public static async Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            CheckPermission();
            if (!Device.State.GpsEnabled) throw new FeatureNotEnabledException("Location services are not enabled on device.");
            // DesiredAccuracy is ignored and any existing fix is returned at once, whereas
            // Essentials asks the location provider for a new fix at the requested accuracy.
            var current = Current();
            if (current != null || request.Timeout <= TimeSpan.Zero) return current;
            var arrived = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action handler = () => arrived.TrySetResult(true);
            Device.State.GpsFixChanged += handler;
            try
            {
                if (Current() == null) await Task.WhenAny(arrived.Task, Task.Delay(request.Timeout)).ConfigureAwait(false);
            }
            finally
            {
                Device.State.GpsFixChanged -= handler;
            }
            return Current();
        }
    }

    public enum BatteryState
    {
        Unknown = 0,
        Charging = 1,
        Discharging = 2,
        Full = 3,
        NotCharging = 4,
        NotPresent = 5
    }

    public class BatteryInfoChangedEventArgs : EventArgs
    {
        public BatteryInfoChangedEventArgs(double level, BatteryState state)
        {
            ChargeLevel = level;
            State = state;
        }

        public double ChargeLevel { get; }

        public BatteryState State { get; }
    }

    public static class Battery
    {
        static Battery()
        {
            Device.State.BatteryChanged += () => BatteryInfoChanged?.Invoke(null, new BatteryInfoChangedEventArgs(ChargeLevel, State));
        }

        public static double ChargeLevel => Device.State.BatteryLevel / 100.0;

        /// <summary>
        /// Only Discharging, Charging, or Full (charging at a level of 100) can come out here,
        /// whereas Essentials reports the status Android gives, which can also be NotCharging or
        /// Unknown.
        /// </summary>
        public static BatteryState State => !Device.State.Charging ? BatteryState.Discharging : Device.State.BatteryLevel >= 100 ? BatteryState.Full : BatteryState.Charging;

        public static event EventHandler<BatteryInfoChangedEventArgs> BatteryInfoChanged;
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None can come out here, whereas Essentials can also report Local,
        /// ConstrainedInternet or Unknown from the network's capabilities.
        /// </summary>
        public static NetworkAccess NetworkAccess => Device.State.Connected ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => name ?? "";
    }

    public readonly struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name ?? "";
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }

    public static class DeviceInfo
    {
        public static string Model => Device.State.Model;

        public static string Manufacturer => Device.State.Manufacturer;

        public static string Name => Device.State.DeviceName;

        public static string VersionString => Android.OS.Build.VERSION.Release;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        /// <summary>This device is a stand-in, not a phone.</summary>
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Device.Storage.CacheDir;
    }

    public static class Browser
    {
        /// <summary>Opens the page in the device's browser (a view intent, which the device records).</summary>
        public static Task OpenAsync(string uri)
        {
            Android.App.Application.Context.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri)).AddFlags(Android.Content.ActivityFlags.NewTask));
            return Task.CompletedTask;
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }
}
