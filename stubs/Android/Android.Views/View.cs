// Stand-in of the Android platform (Android.Views.View): not the real Android API.
namespace Android.Views
{
    public class View
    {
    }
}
