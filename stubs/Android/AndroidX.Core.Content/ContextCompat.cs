// Stand-in of AndroidX (AndroidX.Core.Content.ContextCompat colours, FileProvider,
// AndroidX.Core.Graphics.Drawable.DrawableCompat): not the real library.
using Android.Content;

namespace AndroidX.Core.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        /// <summary>The colour resource's ARGB value, from the device's resource registry.</summary>
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>A content URI of the file: content://authority/absolute/path.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + file.AbsolutePath);
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public class DrawableCompat : Java.Lang.Object
    {
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.SetTint(tint);
    }
}
