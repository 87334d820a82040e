// Stand-in of the Android platform (Android.Provider.MediaStore): not the real Android API.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
