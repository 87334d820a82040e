/*
 * Static helpers for location and heading: they choose a location provider by fine-accuracy,
 * medium-power criteria, register caller-owned listeners on LocationManager or SensorManager, read
 * the last known fix and the GPS state, and store or load a single checkpoint text file in the
 * app's private files directory. Nothing here keeps a reference to a listener registered by
 * RequestLocation, so the caller must pass that same listener to RemoveUpdates later. The save and
 * load methods share one file name, so each save replaces what the next load returns.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Hardware;
using System.Threading.Tasks;
using Android.Util;

using static System.Diagnostics.Stopwatch;
using System.IO;
using Java.Security;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    /// <summary>
    /// Ayudatoria clase estatica de funciones de utilidad comunes en android para llamadas 
    /// relacionadas con la geolocalización del dispositivo.
    /// </summary>
    public static class GeoInfoHelper
    {
        /// <summary>
        /// Relative file name, joined to Context.FilesDir and shared by the save and load methods.
        /// </summary>
        const string CHECK_POINT_JSON_PATH = "CheckPointJson.json";

        /// <summary>
        /// Inicia el flujo de llamada de request de locación 
        /// </summary>
        /// <param name="manager">Manejador de locación</param>
        /// <param name="minTime">Tiempo mínimo</param>
        /// <param name="minDistance">Distancia mínima</param>
        /// <param name="includeAltitude">Incluir la altitude en el cálculo</param>
        /// <param name="locationListener">Listener del evento de geolocalización</param>
        public static void RequestLocation(LocationManager manager,
                                           long minTime, float minDistance,
                                           bool includeAltitude, ILocationListener locationListener)
        {
            if (manager == null)
            {
                throw new System.ArgumentException("Manejador de localizacion no puede ser un valor nulo.", "manager");
            }

            if (locationListener == null)
            {
                throw new System.ArgumentException("Oyente de localizacion no puede ser un valor nulo.", "locationListener");
            }

            var criteria = new Criteria { Accuracy = Accuracy.Fine, PowerRequirement = Power.Medium, AltitudeRequired = includeAltitude };

            // Passing true restricts the choice to enabled providers, so the result is null when
            // no enabled provider fits the criteria.
            var locationProvider = manager.GetBestProvider(criteria, true);

            // Updates are registered only when the chosen provider is exactly the gps provider; if
            // the best enabled provider is network or none, the call returns without registering
            // anything and the listener never fires.
            if (locationProvider == "gps")
            {
                manager.RequestLocationUpdates(locationProvider, minTime, minDistance, locationListener);
            }
        }

        /// <summary>
        /// Inicia el flujo de llamada de un request de locación único.
        /// </summary>
        public static void RequestSingleLocation(LocationManager manager, bool includeAltitude, ILocationListener locationListener)
        {
            if (manager == null)
            {
                throw new System.ArgumentException("Manejador de localizacion no puede ser un valor nulo.", "manager");
            }

            if (locationListener == null)
            {
                throw new System.ArgumentException("Oyente de localizacion no puede ser un valor nulo.", "locationListener");
            }

            var criteria = new Criteria { Accuracy = Accuracy.Fine, PowerRequirement = Power.Medium, AltitudeRequired = includeAltitude };

            var locationProvider = manager.GetBestProvider(criteria, true);

            if (locationProvider != null)
            {
                // Unlike RequestLocation, any enabled provider is accepted here; the null Looper
                // makes the callback arrive on the calling thread's looper, so the caller must run
                // on a thread that has one.
                manager.RequestSingleUpdate(locationProvider, locationListener, (Looper)null);
            }
        }

        /// <summary>
        /// Obtiene la última ubicacion conocida
        /// </summary>
        public static Location GetLastLocation(LocationManager manager)
        {
            Location lastLocation = null;

            if (manager == null)
            {
                throw new System.ArgumentException("Manejador de localizacion no puede ser un valor nulo.", "manager");
            }

            // Altitude is always required here, which can narrow the provider choice; the result
            // stays null if no provider qualifies or the chosen provider has no stored fix.
            var criteria = new Criteria { Accuracy = Accuracy.Fine, PowerRequirement = Power.Medium, AltitudeRequired = true };

            var locationProvider = manager.GetBestProvider(criteria, true);

            if (locationProvider != null)
            {
                lastLocation = manager.GetLastKnownLocation(locationProvider);
            }

            return lastLocation;
        }

        public static void RequestHeading(SensorManager manager, ISensorEventListener listener)
        {
            if (manager == null)
            {
                throw new System.ArgumentException("Manejador de sensor de orientación no puede ser un valor nulo.", "manager");
            }

            if (listener == null)
            {
                throw new System.ArgumentException("Oyente de sensor de orientación no puede ser un valor nulo.", "listener");
            }

            var sensor = manager.GetDefaultSensor(SensorType.Orientation);
            // SensorDelay.Game asks for a fast update rate, and the listener stays registered
            // until the caller unregisters it from the same manager.
            manager.RegisterListener(listener, sensor, SensorDelay.Game);
        }

        public static string GetGPSState(LocationManager locationManager)
        {
            string gpsState = string.Empty;

            // Returns a user-facing message only when the GPS provider is disabled and an empty
            // string otherwise, so callers can test for empty to mean enabled.
            if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                gpsState = "El GPS se encuentra fuera de alcance";
            }
            else
            {
                gpsState = string.Empty;
            }
            return gpsState;
        }
        
        public static void RemoveUpdates(LocationManager locationManager, ILocationListener locationListener)
        {
            
            locationManager.RemoveUpdates(locationListener);
        }

        public async static Task SaveCheckPointsJson(Context context, string point)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            // StreamWriter on a path overwrites any existing file, so only the latest point text
            // is kept; the elapsed seconds are only logged.
            using (StreamWriter writer = new StreamWriter(System.IO.Path.Combine(context.FilesDir.Path, CHECK_POINT_JSON_PATH)))
            {
                await writer.WriteAsync(point);
            }

            sw.Stop();

            var timeLapse = sw.Elapsed.TotalSeconds;

            Log.Info("Routograme", $"SaveCheckPointsJson {timeLapse}");

        }

        public static string GetCheckPointJson(Context context)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            string content = string.Empty;

            // Throws if the file has not yet been written by SaveCheckPointsJson; otherwise it
            // returns the whole file as one string.
            using (StreamReader writer = new StreamReader(System.IO.Path.Combine(context.FilesDir.Path, CHECK_POINT_JSON_PATH)))
            {
                content = writer.ReadToEnd();
            }

            sw.Stop();

            var timeLapse = sw.Elapsed.TotalSeconds;

            Log.Info("Routegram", $"GetCheckPointJson {timeLapse}");

            return content;

        }

    }
}
