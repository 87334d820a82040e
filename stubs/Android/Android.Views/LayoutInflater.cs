// Stand-in of the Android platform (Android.Views.LayoutInflater): not the real Android API.
// Builds view trees from layout XML through the device's resource registry.
using Android.Content;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Device.Layouts.Inflate(Context, resource);
            if (root == null || !attachToRoot) return view;
            root.AddView(view);
            return root;
        }
    }
}
