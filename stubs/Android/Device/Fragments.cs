// Stand-in of the Android platform: hosting of fragments (AndroidX and platform) in an activity's
// views. Not part of the real Android API.
using System.Linq;
using Android.Views;

namespace Device
{
    internal interface IHostedFragment
    {
        View Create(Android.App.Activity activity, int containerId, ViewGroup container);
        void Start();
        void Destroy();
    }

    public static class Fragments
    {
        /// <summary>Attaches the fragment, creates its view and puts it into the container (id 0: no view), then starts it.</summary>
        internal static void Attach(IHostedFragment fragment, Android.App.Activity activity, int containerId, ViewGroup container = null)
        {
            container = container ?? (containerId == 0 ? null : activity.FindViewById(containerId) as ViewGroup);
            var view = fragment.Create(activity, containerId, container);
            if (view != null && container != null) container.AddView(view);
            fragment.Start();
        }

        internal static void Detach(IHostedFragment fragment, View view)
        {
            fragment.Destroy();
            view?.Parent?.RemoveView(view);
        }

        /// <summary>The fragments of an activity that is destroyed go with it (they are no longer added).</summary>
        internal static void DestroyAll(Android.App.Activity activity)
        {
            var support = (activity as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Fragments;
            var all = activity.FragmentManager.Fragments.Cast<IHostedFragment>().Concat(support?.Cast<IHostedFragment>() ?? Enumerable.Empty<IHostedFragment>()).ToList();
            activity.FragmentManager.Fragments.Clear();
            support?.Clear();
            foreach (var fragment in all) fragment.Destroy();
        }
    }
}
