/*
 * Static wrappers that read device identity: telephony identifiers come from a TelephonyManager
 * the caller supplies, while model, maker, name, OS version, platform, idiom and
 * physical-or-virtual type come from Xamarin.Essentials DeviceInfo and are returned as strings.
 */
using System;
using Android.Content;
using Android.Telephony;
using Xamarin.Essentials;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public class DeviceHelper
    {
        public static string GetDeviceId(TelephonyManager deviceManager)
        {
            string deviceId = String.Empty;

            // Any exception from reading DeviceId, such as a permission refusal, is swallowed and
            // yields an empty string, and a null manager also yields an empty string.
            try
            {
                if (deviceManager != null)
                {
                    deviceId = deviceManager.DeviceId;
                }
            }
            catch 
            {
                deviceId = string.Empty;
            }

            return deviceId;
        }

        /// <summary>
        /// Obtener el serial del sim card.  
        /// https://developer.android.com/reference/android/telephony/TelephonyManager.html#getSimSerialNumber()
        /// </summary>
        public static string GetSimSerialNumber(TelephonyManager deviceManager)
        {
            string deviceId = String.Empty;

            // A null manager gives an empty string, but unlike GetDeviceId, exceptions from
            // SimSerialNumber are not caught here and reach the caller.
            if (deviceManager != null)
            {
                deviceId = deviceManager.SimSerialNumber;
            }

            return deviceId;
        }

        public static string GetDeviceModel()
        {
            var dModel = string.Empty;
            
            dModel = DeviceInfo.Model;

            return dModel;
        }


        public static string GetDeviceManufacturer()
        {
            var dManufacturer = string.Empty;

            dManufacturer = DeviceInfo.Manufacturer;

            return dManufacturer;
        }

        public static string GetDeviceName()
        {
            var dName = string.Empty;

            dName = DeviceInfo.Name;

            return dName;
        }

        public static string GetDeviceVersion()
        {
            var dVersion = string.Empty;

            dVersion = DeviceInfo.VersionString;

            return dVersion;
        }

        public static string GetDevicePlatform()
        {
            var dPlatform = string.Empty;

            // Platform, idiom and device type are turned into text with ToString, so callers get
            // names such as the device type's Physical or Virtual rather than typed values.
            dPlatform = DeviceInfo.Platform.ToString();

            return dPlatform;
        }

        public static string GetDeviceIdiom()
        {
            var dIdiom = string.Empty;

            dIdiom = DeviceInfo.Idiom.ToString();

            return dIdiom;
        }


        public static string GetDeviceType()
        {
            var dType = string.Empty;

            dType = DeviceInfo.DeviceType.ToString();

            return dType;
        }
    }
}
