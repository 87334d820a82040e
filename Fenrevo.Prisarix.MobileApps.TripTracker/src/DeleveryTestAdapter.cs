/*
 * Feeds a list view one image per file path, decoding the file into a bitmap each time its row is
 * drawn. GetView reuses a recycled ImageView when one is passed in and otherwise builds a new one.
 * It then loads the bitmap for that position and tags the view with the path.
 */
using Android.Content;
using Android.Widget;
using Java.Lang;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public class DeleveryTestAdapter : BaseAdapter<string>
    {
        private Context context;

        public List<string> Paths { get; private set; }

        public DeleveryTestAdapter(Context context, List<string> paths)
        {
            this.context = context;
            Paths = paths;
        }

        public override string this[int position] => Paths[position];

        public override int Count => Paths.Count();

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            ImageView imageView;

            if (convertView == null)
            {
                imageView = new ImageView(context);

                // Width and height are in pixels, not density-independent units.
                imageView.LayoutParameters = new AbsListView.LayoutParams(200, 200);

                imageView.SetScaleType(ImageView.ScaleType.FitXy);

                imageView.SetPadding(6, 6, 6, 6);
            }
            else
            {
                imageView = (ImageView)convertView;
            }

            // Decoded on every call, including for reused views, whose previous bitmap is
            // replaced.
            Bitmap bmp = BitmapFactory.DecodeFile(Paths[position]);

            // Tag takes a Java object, so the .NET string is wrapped in Java.Lang.String.
            imageView.Tag = new String(Paths[position]);
            imageView.SetImageBitmap(bmp);

            return imageView;
        }
    }
}
