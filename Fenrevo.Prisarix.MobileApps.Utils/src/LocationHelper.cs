/*
 * Wraps Xamarin.Essentials geolocation and distance calls so callers get a value instead of an
 * exception. Each method catches every exception, writes it to the Android error log under one
 * shared tag, and returns a fallback: null for a location, 0 for a distance. The class keeps no
 * state beyond that tag constant, so its methods can be called in any order on any instance.
 * Callers must check for null or zero rather than catch errors.
 */
using Android.Util;
using System;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public class LocationHelper
    {
        /// <summary>
        /// Tag shared by every error entry this class writes, so all of its failures can be
        /// filtered together in logcat.
        /// </summary>
        private const string TAG_LOG_LOCATION = "LocationService";

        /// <summary>
        /// Método que devuelve la ubicación actual del usuario.
        /// </summary>
        /// <returns>La ubicación actual del usuario.</returns>
        public async System.Threading.Tasks.Task<Location> GetCurrentLocationAsync()
        {
            string message = string.Empty;
            // Stays null unless the request completes, so every catch path below hands null back
            // to the caller.
            Location locationResult = null;

            try
            {
                // No timeout is passed, so the request uses the library's default timeout.
                GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.High);
                locationResult = await Geolocation.GetLocationAsync(request);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // The log entry holds the exception's text followed by its stack trace.
                message = $"{fnsEx.ToString()}, : {fnsEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                message = $"{fneEx.ToString()}, : {fneEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }
            catch (PermissionException pEx)
            {
                message = $"{pEx.ToString()}, : {pEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }
            catch (Exception ex)
            {
                message = $"{ex.ToString()}, : {ex.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }

            return locationResult;
        }

        /// <summary>
        /// Obtiene la última ubicación conocida del usuario.
        /// </summary>
        /// <returns>Última ubicación conocida del usuario.</returns>
        public async System.Threading.Tasks.Task<Location> GetLastKnownLocation()
        {
            string message = string.Empty;
            Location locationResult = null;

            try
            {
                // Reads the fix the platform already has cached instead of starting a new request;
                // the result can be null when there is no cached fix.
                locationResult = await Geolocation.GetLastKnownLocationAsync();
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                message = $"{fnsEx.ToString()}, : {fnsEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                message = $"{fneEx.ToString()}, : {fneEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }
            catch (PermissionException pEx)
            {
                message = $"{pEx.ToString()}, : {pEx.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }
            catch (Exception ex)
            {
                message = $"{ex.ToString()}, : {ex.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }

            return locationResult;
        }


        /// <summary>
        /// Método para calcular la deistancia entre dos coordenadas(latitud y longitud)
        /// </summary>
        /// <param name="initialPossition">Posición inicial en un objeto de tipo Location</param>
        /// <param name="finalPossition">Posición final en un objeto de tipo Location</param>
        /// <returns>Devuelve la distancia en kilómetro.</returns>
        public double DistanceBetweenTwoLocationsInKilometer(Location initialPossition, Location finalPossition)
        {
            string message = string.Empty;
            // On any failure this stays 0, so callers cannot tell an error from two identical
            // points.
            double kilometers = 0;

            try
            {
                // Only the exact point (0, 0) is refused; a position with just one coordinate at
                // zero passes. A null position throws on property access and is caught below, so
                // the result is 0.
                if (initialPossition.Latitude == 0 && initialPossition.Longitude == 0)
                {
                    throw new ArgumentException("Latitud o longitud de posición inicial no puede ser 0 o nula");
                }

                if (finalPossition.Latitude == 0 && finalPossition.Longitude == 0)
                {
                    throw new ArgumentException("Latitud o longitud de posición final no puede ser 0 o nula");
                }

                // With both positions accepted, the library computes the distance directly in
                // kilometres.
                kilometers = Location.CalculateDistance(initialPossition, finalPossition, DistanceUnits.Kilometers);
                return kilometers;
            }
            catch (Exception ex)
            {
                message = $"{ex.ToString()}, : {ex.StackTrace}";
                Log.Error(TAG_LOG_LOCATION, "Error encontrado {0}", message);
            }

            return kilometers;
        }
    }
}
