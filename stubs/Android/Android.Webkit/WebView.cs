// Stand-in of the Android platform (Android.Webkit.WebView): not the real Android API. It loads
// nothing; the URL is kept for the device's screen.
using Android.Content;

namespace Android.Webkit
{
    public class WebView : Android.Widget.AbsoluteLayout
    {
        public WebView(Context context) : base(context)
        {
        }

        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            Device.Screen.Record("web", url);
        }
    }
}
