// Stand-in of the Android platform (Android.OS.Environment): not the real Android API.
// The device's shared storage is the external/ folder of its data folder.
namespace Android.OS
{
    public class Environment : Java.Lang.Object
    {
        public static string DirectoryDcim => "DCIM";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.Storage.ExternalDir);

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var dir = System.IO.Path.Combine(Device.Storage.ExternalDir, type);
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}
