// Stand-in of AndroidX (AndroidX.Core.Content.ContextCompat, permissions): not the real library.
// Permissions are the device's (Device.State).
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            Device.State.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }
}
