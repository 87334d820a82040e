// Stand-in of the Android platform (Android.Graphics bitmaps and drawables): not the real Android API.
// A bitmap is an opaque picture with a size; nothing is drawn.
using System.IO;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, string source)
        {
            Width = width;
            Height = height;
            Source = source;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>Where it came from (a file, a resource, bytes), for the device's screen.</summary>
        internal string Source { get; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.Source);
    }

    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>Null when the file is missing or holds no image, as Android's.</summary>
        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName)) return null;
            var data = File.ReadAllBytes(pathName);
            return Decode(data, 0, data.Length, pathName);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Decode(data, offset, length, "bytes");

        /// <summary>A bitmap of the resource's image (null when no drawable has that id).</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var data = Device.Resources.Drawable(id);
            return data == null ? null : Decode(data, 0, data.Length, "drawable " + id);
        }

        static Bitmap Decode(byte[] data, int offset, int length, string source)
        {
            var size = ImageSize(data, offset, length);
            return size == null ? null : new Bitmap(size.Value.w, size.Value.h, source);
        }

        /// <summary>The size a PNG, GIF or JPEG header gives; null for anything else.</summary>
        static (int w, int h)? ImageSize(byte[] d, int o, int n)
        {
            if (n >= 24 && d[o] == 0x89 && d[o + 1] == 'P' && d[o + 2] == 'N' && d[o + 3] == 'G')
                return (Be(d, o + 16), Be(d, o + 20));
            if (n >= 10 && d[o] == 'G' && d[o + 1] == 'I' && d[o + 2] == 'F')
                return (d[o + 6] | d[o + 7] << 8, d[o + 8] | d[o + 9] << 8);
            if (n >= 4 && d[o] == 0xFF && d[o + 1] == 0xD8)
            {
                int i = o + 2;
                while (i + 9 < o + n && d[i] == 0xFF)
                {
                    int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) return (d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
                    i += 2 + len;
                }
                return (1, 1);
            }
            return null;
        }

        static int Be(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        /// <summary>The tint set last (0 while none).</summary>
        public int Tint { get; private set; }

        public virtual void SetTint(int tintColor) => Tint = tintColor;
    }

    /// <summary>A drawable of the app's resources (0: the theme's default background).</summary>
    sealed class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
