using System;
using System.Linq;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.IO;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Text;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    /// <summary>
    /// Ayudatoria clase estatica de funciones de utilidad comunes en android
    /// </summary>
    public static class AndroidHelper
    {
        #region Metodos Publicos

        /// <summary>
        /// Borra los ficheros dentro de la carpeta cache/
        /// </summary>
        /// <param name="context">Contexto de la aplicacion</param>
        public static void DeleteCache(Context context)
        {
            // Any failure during the cache deletion is swallowed, so callers get no signal.
            try
            {
                Java.IO.File dir = context.CacheDir;

                DeleteContentDir(dir);
            }
            catch (System.Exception x)
            {

            }
        }

        /// <summary>
        /// Borrar los ficheros dentro de un directorio
        /// </summary>
        /// <param name="dir">Directorio en el que se desea realizar la operacion de borrado</param>
        /// <returns>True si la operacion termina con exito, False si ha ocurrido un error.</returns>
        public static bool DeleteContentDir(Java.IO.File dir)
        {
            // Depth-first recursion: children are deleted before their parent, because File.Delete
            // only removes an empty directory.
            if (dir.IsDirectory)
            {
                var children = dir.List();

                for (int i = 0; i < children.Length; i++)
                {
                    var success = DeleteContentDir(new Java.IO.File(dir, children[i]));

                    // Stops at the first failure, leaving the rest of the tree in place.
                    if (!success)
                    {
                        return false;
                    }
                }
            }

            // The directory passed in is deleted too, so DeleteCache removes the cache folder
            // itself, not only its contents.
            return dir.Delete();
        }

        /// <summary>
        /// Obtiene el sdk de android
        /// </summary>
        /// <returns>Sdk de android</returns>
        public static int GetSdkVersion()
        {
            // Build.VERSION.Sdk is a numeric string such as "28"; invariant culture keeps parsing
            // independent of device locale.
            int sdkVersion = Convert.ToInt32(global::Android.OS.Build.VERSION.Sdk, CultureInfo.InvariantCulture);

            return sdkVersion;
        }

        /// <summary>
        /// Obtiene la version de android
        /// </summary>
        /// <returns>Android Version Release.</returns>
        public static string GetAndroidVersion()
        {
            var androidVersion = Build.VERSION.Release;

            // Returns "sdk,release", for example "28,9".
            var currentSdk = global::Android.OS.Build.VERSION.Sdk + "," + androidVersion;

            return currentSdk;
        }

        /// <summary>
        /// Informa si la aplicacion corre con un API superior a 15.
        /// </summary>
        /// <returns>True|False</returns>
        public static Boolean IsGreaterAPI_15()
        {
            int sdkVersion = AndroidHelper.GetSdkVersion();

            return sdkVersion > 15;
        }

        /// <summary>
        /// Informa si la aplicacion corre con un API superior a 22.
        /// </summary>
        /// <returns>True|False.</returns>
        public static Boolean IsGreaterAPI_22()
        {
            int sdkVersion = AndroidHelper.GetSdkVersion();

            // Despite the name, this is true from API 23 upward, which is the same as greater than
            // 22.
            return sdkVersion >= 23;
        }

        public static Boolean ClickedtheBackButtonTwiceToExit(Context contex, DateTime lastPressTime)
        {
            Boolean result = false;

            // The toast is shown on every press, including the second one that exits.
            LayoutHelper.ShowToast(contex, "Presione dos veces para salir", ToastLength.Short);

            var currentTime = DateTime.Now;

            // The second press counts only within doublePressInterval_ms (900 ms) of the first.
            if ((currentTime - lastPressTime).TotalMilliseconds <= doublePressInterval_ms)
            {
                result = true;
            }

            // lastPressTime is passed by value, so the caller must store the new time itself for
            // the next press to compare against.
            lastPressTime = currentTime;

            return result;
        }

        /// <summary>
        /// Compares as versions when both strings parse, so "1.10" sorts above "1.9"; otherwise
        /// falls back to an ordinal, case-insensitive string comparison.
        /// </summary>
        public static int CompareVersions(string installedVersion, string storeVersion)
        {
            return Version.TryParse(installedVersion, out Version installed) && Version.TryParse(storeVersion, out Version store)
                ? installed.CompareTo(store)
                : string.Compare(installedVersion, storeVersion, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Informa si el dispositivo tiene un origen de red disponible
        /// </summary>
        /// <param name="conMgr">Instancia de connetividad</param>
        /// <returns>True si hay una fuente de internet | False si no hay una fuente</returns>
        public static Boolean IsAvailableNetwork(ConnectivityManager conMgr)
        {
            Boolean available = false;

            try
            {
                // The active connection is read but not used; only the mobile and wifi states
                // decide the result.
                var activeConnection = conMgr.ActiveNetworkInfo;

                // GetNetworkInfo returns null on devices without that network type, which is
                // treated as not connected.
                var mobileState = conMgr.GetNetworkInfo(ConnectivityType.Mobile)?.GetState();

                var wifiState = conMgr.GetNetworkInfo(ConnectivityType.Wifi)?.GetState();

                if (mobileState == NetworkInfo.State.Connected || wifiState == NetworkInfo.State.Connected)
                {
                    available = true;
                }
                else
                {
                    available = false;
                }
            }
            catch (Exception x)
            {
                // Any failure while reading state is reported as available.
                available = true;
            }

            return available;
        }
    

        /// <summary>
        /// Determina si un permiso está activo.
        /// </summary>
        /// <param name="permission">Permiso para determinar si está activo o no</param>
        /// <param name="context">Instancia del contexto</param>
        /// <returns>True: El permiso está activo | False: El permiso está desactivado</returns>
        public static bool IsEnabled(string permission, Context context)
        {

            // Null or empty permission names are rejected before reaching ContextCompat.
            if (string.IsNullOrEmpty(permission))
            {
                throw new ArgumentException("El alias del permiso no puede ser un valor nulo", "permission");
            }

            if (context == null)
            {
                throw new ArgumentException("El contexto no puede ser un valor nulo", "context");
            }

            var grantResult = ContextCompat.CheckSelfPermission(context, permission);

            // Granted is the only result treated as enabled; denied or any other value yields
            // false.
            return grantResult.Equals(Permission.Granted);
        }

        /// <summary>
        /// Desplega una alerta para habilitar un permiso.
        /// </summary>
        /// <param name="permission">Permiso a habilitar</param>
        /// <param name="permissionID">Codigo del permiso</param>
        /// <param name="activity">Instancia que determina el contexto</param>
        public static void SetEnabled(string permission, int permissionID, Activity activity)
        {
            if (string.IsNullOrEmpty(permission))
            {
                throw new ArgumentException("El alias del permiso no puede ser un valor nulo", "permission");
            }

            if (activity == null)
            {
                throw new ArgumentException("Instacia de activity no puede ser un valor nulo", "activity");
            }

            ActivityCompat.RequestPermissions(activity, new[] { permission }, permissionID);
        }

        /// <summary>
        /// Valida que los permisos necesarios para que la aplicación funcione estén activos.
        /// </summary>
        /// <param name="permissions">Colección de permisos a activar</param>
        /// <param name="activity">Instancia de la activity desde la cual se hace la llamada</param>
        public static void ValidatedPermission(IEnumerable<string> permissions, Activity activity)
        {
            if (permissions == null)
            {
                throw new ArgumentException("La lista de permisos nu puede ser un valor nulo", "permissions");
            }

            if (!permissions.Any())
            {
                throw new ArgumentException("La lista de permisos nu puede ser vacia", "permissions");
            }

            if (activity == null)
            {
                throw new ArgumentException("Instacia de activity no puede ser un valor nulo", "activity");
            }
            //Seleccionar primero los permisos que están desactivados
            var deniedPermissions = permissions.Where(p => !IsEnabled(p, activity)).ToList();


            if (deniedPermissions.Any())
            {
                //Habilitamos la selección de permisos
                ActivityCompat.RequestPermissions(activity, deniedPermissions.ToArray(), 0);
            }
        }

        #endregion

        /// <summary>
        /// Permite invocar a la aplicación de Waze con la ruta que se desee.
        /// </summary>
        /// <param name="context">Instancia de la actividad que desea invocar a waze</param>
        /// <param name="latitude">Latitud del destino</param>
        /// <param name="longitude">Longitud del destino</param>
        /// <param name="navigation">Determina si la ruta se debe calcular con navegación. Default:true</param>
        ///<param name="zoom">Nivel de zoom del destino. Default:12</param>
        public static void GoToWaze(Activity context, double latitude, double longitude, bool navigation = true, double zoom = 12)
        {
            // Waze expects the words "yes" or "no" for the navigation flag.
            string strNavigation = (navigation) ? "yes" : "no";
            string urlDestionation = String.Empty;
            try
            {
                // Invariant culture keeps the decimal point; a comma locale would turn 10.5 into
                // "10,5" and break the ll pair.
                var externalLatitude = latitude.ToString(CultureInfo.InvariantCulture);
                var ExternalLongitude = longitude.ToString(CultureInfo.InvariantCulture);
                StringBuilder url = new StringBuilder();

                url.AppendFormat("https://www.waze.com/ul?ll={0},{1}&navigation={2}&zoom={3}", externalLatitude, ExternalLongitude, strNavigation, zoom);
                urlDestionation = url.ToString();
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(urlDestionation));
                context. StartActivity(intent);
            }
            catch (System.Exception)
            {
                //Redirect to playstore
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=com.waze"));
                context.StartActivity(intent);
            }


        }

        #region Extended Information

        /// <summary>
        /// Construye la información extendida relevante para la actividad.
        /// Estructura:
        ///     AV=1.0;
        ///     AP=1.1.1.1;;BO=1;
        ///     AS=1.1;
        /// </summary>
        /// <param name="context">Contexto de la aplicación. Se obtiene con ActiityInstance.BaseContext</param>
        /// <returns>Información extendida de los servicios, servicios y permisos androidd de la aplicación</returns>
        public static string BuildExtendedInfo(Context context)
        {

            StringBuilder extendedInfo = new StringBuilder();

            // VersionName from the manifest, for example "1.0".
            var appVersion = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;

            //Versión de la App
            extendedInfo.AppendFormat("AV={0}{1}", appVersion, ";");

            //Lista de permisos
            extendedInfo.AppendFormat(BuildAndroidPermissionInfo(context));

            extendedInfo.AppendFormat(BuildAndroidServiceInfo());

            return extendedInfo.ToString();
        }

        /// <summary>
        /// Contruye la información extendida de los permisos de servicios android
        /// </summary>
        /// <param name="context">Instancia del contexto</param>
        /// <returns>Lista de permisos</returns>
        public static string BuildAndroidPermissionInfo(Context context)
        {
            var permissionInfo = "AP=";

            if (!AndroidHelper.IsEnabled(global::Android.Manifest.Permission.WriteExternalStorage, context))
            {
                permissionInfo += "0.";
            }
            else
            {
                permissionInfo += "1.";
            }

            if (!AndroidHelper.IsEnabled(global::Android.Manifest.Permission.ReadPhoneState, context))
            {
                permissionInfo += "0.";
            }
            else
            {
                permissionInfo += "1.";
            }

            if (!AndroidHelper.IsEnabled(global::Android.Manifest.Permission.AccessCoarseLocation, context))
            {
                permissionInfo += "0.";
            }
            else
            {
                permissionInfo += "1.";
            }

            if (!AndroidHelper.IsEnabled(global::Android.Manifest.Permission.Camera, context))
            {
                permissionInfo += "0;";
            }
            else
            {
                permissionInfo += "1;";
            }

            PowerManager powerManager = (PowerManager)context.GetSystemService(Context.PowerService);
            string packageName = context.PackageName;

            if (powerManager.IsIgnoringBatteryOptimizations(packageName))
            {
                permissionInfo += ";BO=1;";
            }
            else
            {
                permissionInfo += ";BO=0;";
            }

            return permissionInfo;
        }

        /// <summary>
        /// Construye la información de los servicios android del dispositivo.
        /// </summary>
        /// <returns>Estado de los servicios android</returns>
        static string BuildAndroidServiceInfo()
        {
            // Two flags: internet access, then GPS provider enabled, for example "AS=1.0;".
            var serviceInfo = "AS=";

            //Internet
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                serviceInfo += "1.";
            }
            else
            {
                serviceInfo += "0.";
            }

            //GPS
            if (((LocationManager)Application.Context.GetSystemService(Android.Content.Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider))
            {
                serviceInfo += "1;";
            }
            else
            {
                serviceInfo += "0;";
            }

            return serviceInfo;
        }
        #endregion
        #region Constantes
        /// <summary>
        /// Window in milliseconds for the double back-press exit.
        /// </summary>
        static long doublePressInterval_ms = 900;
        #endregion
    }
}
