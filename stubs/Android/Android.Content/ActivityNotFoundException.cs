// Stand-in of the Android platform (Android.Content.ActivityNotFoundException): not the real Android API.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
