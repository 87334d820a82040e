// Stand-in of the Android platform (Android.Graphics.Drawables.Drawable): not the real Android API.
namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}
