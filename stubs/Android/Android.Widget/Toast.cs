// Stand-in of the Android platform (Android.Widget.Toast): not the real Android API. Shown
// toasts are recorded for the device's screen.
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId), duration);

        public void Show() => Device.Screen.Record("toast", Text);
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }
}
