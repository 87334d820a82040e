using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using System.Linq;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Grid adapter that shows one thumbnail per file path; the path list is held by reference, so
    /// changes to it show only after the adapter is told to refresh.
    /// </summary>
    public class MaintenanceRegisterAdapter : BaseAdapter<string>
    {
        // Declare Variables
        private Context context;
        public List<string> Paths { get;  private set; }

        // Constructor
        public MaintenanceRegisterAdapter(Context context, List<string> paths)
        {
            this.context = context;
            this.Paths = paths;
        }

        // Overriden Method returning the Path, given a position
        public override string this[int position] => Paths[position];

        //Overriden method, Returns the number of Paths available
        public override int Count
        {
            get { return Paths.Count();}
        }

        //Overriden method, Returns the Index of the selected item
        public override long GetItemId(int position)
        {
            return position;
        }

        //Overriden method, Returns an View to be drawn on screen
        //Invoked when displaying/redisplaying the Views
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Recycled views keep the size, scale type and padding set when first created, so only
            // the image and tag are replaced here.
            ImageView imageView;
            // Reuse an old view if we can, otherwise create a new one.
            if (convertView == null)
            {
                imageView = new ImageView(context)
                {
                    LayoutParameters = new AbsListView.LayoutParams(200, 200)
                };
                imageView.SetScaleType(ImageView.ScaleType.FitXy);
                imageView.SetPadding(6, 6, 6, 6);
            }
            else
                imageView = (ImageView)convertView;
            // Decodes the full file on the UI thread every time the cell is drawn; a missing or
            // unreadable file yields a null bitmap and leaves the cell empty.
            Bitmap bitmap = BitmapFactory.DecodeFile(Paths[position]);
            // The tag holds the path so click handlers can find the file from the view alone.
            imageView.Tag = Paths[position];
            imageView.SetImageBitmap(bitmap);

            return imageView;
        }
    }
}
