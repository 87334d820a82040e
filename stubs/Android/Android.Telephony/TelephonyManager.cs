// Stand-in of the Android platform (Android.Telephony.TelephonyManager): not the real Android API.
// As on Android, the phone's identifiers are refused from Android 10 on, and below it without the
// phone-state permission.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager()
        {
        }

        static string Identifier(string value)
        {
            if (Device.State.SdkInt >= 29)
                throw new Java.Lang.SecurityException("The user does not meet the requirements to access device identifiers.");
            if (!Device.State.IsGranted(Manifest.Permission.ReadPhoneState))
                throw new Java.Lang.SecurityException("getDeviceId: The user does not have the READ_PHONE_STATE permission.");
            return value;
        }

        public string DeviceId => Identifier(Device.State.Imei);

        public string SimSerialNumber => Identifier(Device.State.SimSerialNumber);
    }
}
