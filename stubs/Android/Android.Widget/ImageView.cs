// Stand-in of the Android platform (Android.Widget.ImageView): not the real Android API.
namespace Android.Widget
{
    public class ImageView : Android.Views.View
    {
    }
}
