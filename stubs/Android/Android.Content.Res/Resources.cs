// Stand-in of the Android platform (Android.Content.Res): not the real Android API.
// Strings and colours come from the device's resource registry (the app's values first).
using Android.Graphics;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public string GetString(int id) => Device.Resources.GetString(id);

        /// <summary>
        /// Fills in .NET composite placeholders such as {0}. Android's getString(id, args) uses
        /// Java format specifiers such as %s or %1$d, and this stub leaves those as written.
        /// </summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => string.Format(Device.Resources.GetString(id), formatArgs);

        public int GetColor(int id) => Device.Resources.GetColor(id);

        public class NotFoundException : Android.Util.AndroidException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(int color)
        {
            DefaultColor = color;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
    }
}

namespace Android.Util
{
    /// <summary>The device's screen: 1080 x 1920 pixels at 420 dpi.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi => DisplayMetricsDensity.D420;

        public float Density => 420 / 160f;

        public int WidthPixels => Android.Views.Display.WidthPixels;

        public int HeightPixels => Android.Views.Display.HeightPixels;
    }

    public enum DisplayMetricsDensity
    {
        Low = 120,
        Medium = 160,
        High = 240,
        Xhigh = 320,
        D420 = 420,
        Xxhigh = 480
    }
}
