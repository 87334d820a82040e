// Stand-in of the Android platform (Android.OS.Build): not the real Android API.
// The version is the device's (Device.State.SdkInt).
namespace Android.OS
{
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Device.State.SdkInt;

            public static string Sdk => Device.State.SdkInt.ToString(System.Globalization.CultureInfo.InvariantCulture);

            /// <summary>The Android release of the SDK level, as a device reports it ("13" for 33).</summary>
            public static string Release
            {
                get
                {
                    int sdk = Device.State.SdkInt;
                    if (sdk >= 29) return (sdk - 19 - (sdk >= 32 ? 1 : 0)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    switch (sdk)
                    {
                        case 28: return "9";
                        case 27: return "8.1.0";
                        case 26: return "8.0.0";
                        case 25: return "7.1.1";
                        case 24: return "7.0";
                        case 23: return "6.0";
                        default: return "5.1";
                    }
                }
            }
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        O = 26,
        Q = 29,
        Tiramisu = 33
    }
}
