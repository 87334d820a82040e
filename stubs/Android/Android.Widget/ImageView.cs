// Stand-in of the Android platform (Android.Widget.ImageView): not the real Android API.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Widget
{
    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public ScaleType Scale { get; private set; }

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);

        /// <summary>
        /// Android's SetImageResource(0) leaves the view with no drawable, but this stub still sets
        /// a resource drawable for id 0.
        /// </summary>
        public void SetImageResource(int resId) => Drawable = new ResourceDrawable(resId);

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

        /// <summary>A Java enum bound as a class: each value is one instance, compared by reference.</summary>
        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");

            public override string ToString() => Name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Background = new ResourceDrawable(0);
        }
    }
}
