// Stand-in of the Android platform (Android.Content.ActivityNotFoundException): not the real
// Android API. Only named by the code that catches it; the device records intents for other apps.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }

        public ActivityNotFoundException(string message) : base(message) { }
    }
}
