// Stand-in of AndroidX (AndroidX.Core.App.ActivityCompat): not the real library. A permission
// request is recorded and shown on the screen's next print; the user grants or denies it with a
// device command (Device.State.SetPermission).
namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) =>
            Device.State.RequestPermissions(permissions, requestCode);
    }
}
