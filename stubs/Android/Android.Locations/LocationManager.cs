// Stand-in of the Android platform (Android.Locations): not the real Android API.
// The device has one provider, "gps"; its fixes come from Device.State (SetGpsFix) and reach the
// registered listeners on the main thread.
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        static readonly List<(ILocationListener Listener, bool Once)> listeners = new List<(ILocationListener, bool)>();

        static LocationManager()
        {
            Device.State.GpsFixChanged += () => Deliver(all: true);
        }

        internal LocationManager()
        {
        }

        static void CheckPermission()
        {
            if (!Device.State.IsGranted(Manifest.Permission.AccessFineLocation) && !Device.State.IsGranted(Manifest.Permission.AccessCoarseLocation))
                throw new Java.Lang.SecurityException("\"gps\" location provider requires ACCESS_COARSE_LOCATION or ACCESS_FINE_LOCATION permission.");
        }

        /// <summary>The device's last fix as a Location, or null while it has none.</summary>
        internal static Location Current()
        {
            var fix = Device.State.GpsFix;
            if (fix == null) return null;
            return new Location(GpsProvider)
            {
                Latitude = fix.Value.Latitude,
                Longitude = fix.Value.Longitude,
                Altitude = Device.State.GpsAltitude ?? 0
            };
        }

        public bool IsProviderEnabled(string provider) => provider == GpsProvider && Device.State.GpsEnabled;

        /// <summary>
        /// The criteria are ignored. The answer is "gps" unless only enabled providers are asked
        /// for and GPS is off.
        /// </summary>
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => !enabledOnly || Device.State.GpsEnabled ? GpsProvider : null;

        public Location GetLastKnownLocation(string provider)
        {
            CheckPermission();
            return provider == GpsProvider ? Current() : null;
        }

        /// <summary>
        /// Provider, minimum time and minimum distance are ignored, unlike on Android. The listener
        /// gets every fix the device reports.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener) => Add(listener, false);

        /// <summary>
        /// The looper and the provider name are ignored; the update is posted to the main thread.
        /// </summary>
        public void RequestSingleUpdate(string provider, ILocationListener listener, Looper looper) => Add(listener, true);

        /// <summary>A running GPS reports its fix at once: a listener with a fix there gets it right after registering.</summary>
        static void Add(ILocationListener listener, bool once)
        {
            CheckPermission();
            lock (listeners) listeners.Add((listener, once));
            Deliver(all: false, only: listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (listeners) listeners.RemoveAll(l => l.Listener == listener);
        }

        static void Deliver(bool all, ILocationListener only = null)
        {
            if (!Device.State.GpsEnabled || Device.State.GpsFix == null) return;
            List<ILocationListener> targets;
            lock (listeners)
            {
                var reached = listeners.Where(l => all || l.Listener == only).ToList();
                listeners.RemoveAll(l => l.Once && reached.Contains(l));
                targets = reached.Select(l => l.Listener).ToList();
            }
            foreach (var listener in targets)
            {
                var location = Current();
                Device.MainThread.Post(() => listener.OnLocationChanged(location));
            }
        }

        internal static void Reset()
        {
            lock (listeners) listeners.Clear();
        }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }
    }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }

        public Power PowerRequirement { get; set; }

        public bool AltitudeRequired { get; set; }
    }

    public enum Accuracy
    {
        Fine = 1
    }

    public enum Power
    {
        Medium = 2
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }
}
