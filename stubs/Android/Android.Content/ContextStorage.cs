// Stand-in of the Android platform (Android.Content.Context, app-specific external storage): not the real Android API.
namespace Android.Content
{
    public abstract partial class Context
    {
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = System.IO.Path.Combine(Device.Storage.ExternalDir, "Android", "data", PackageName ?? "app", "files", type ?? "");
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}
