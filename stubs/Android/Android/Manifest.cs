// Stand-in of the Android platform (Android.Manifest.Permission): not the real Android API.
namespace Android
{
    public sealed class Manifest : Java.Lang.Object
    {
        public sealed class Permission : Java.Lang.Object
        {
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string Camera = "android.permission.CAMERA";
            public const string Internet = "android.permission.INTERNET";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string RequestIgnoreBatteryOptimizations = "android.permission.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
