// Stand-in of the Android platform (Android.App.Fragment, the platform fragments): not the real Android API.
// A <fragment> element of a layout creates its class and attaches it to the activity's FragmentManager.
using System.Collections.Generic;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object, Device.IHostedFragment
    {
        public Activity Activity { get; private set; }

        public View View { get; private set; }

        public bool IsAdded => Activity != null;

        public int Id { get; private set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroy()
        {
        }

        View Device.IHostedFragment.Create(Activity activity, int containerId, ViewGroup container)
        {
            Activity = activity;
            Id = containerId;
            OnCreate(null);
            return View = OnCreateView(LayoutInflater.From(activity), container, null);
        }

        void Device.IHostedFragment.Start()
        {
            OnStart();
            OnResume();
        }

        void Device.IHostedFragment.Destroy()
        {
            // Stops and destroys in one step, with none of the pause, view-destroy or detach
            // callbacks Android's fragments get.
            OnStop();
            OnDestroy();
            Activity = null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; }

        internal List<Fragment> Fragments { get; } = new List<Fragment>();

        public Fragment FindFragmentById(int id) => Fragments.Find(f => f.Id == id);

        public T FindFragmentById<T>(int id) where T : Fragment => FindFragmentById(id) as T;
    }
}
