// Stand-in of the Android platform (Android.OS.Bundle): not the real Android API.
namespace Android.OS
{
    public class Bundle
    {
    }
}
