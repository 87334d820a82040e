// Stand-in of the Android platform (Android.Provider.Settings): not the real Android API.
namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
        public const string ActionIgnoreBatteryOptimizationSettings = "android.settings.IGNORE_BATTERY_OPTIMIZATION_SETTINGS";
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";

        public class NameValueTable : Java.Lang.Object
        {
        }

        /// <summary>System settings; ANDROID_ID has moved to the secure settings, whose value Android returns for it.</summary>
        public sealed class System : NameValueTable
        {
            public const string AndroidId = "android_id";

            public static string GetString(Android.Content.ContentResolver resolver, string name) => name == AndroidId ? Device.State.AndroidId : null;
        }
    }
}
