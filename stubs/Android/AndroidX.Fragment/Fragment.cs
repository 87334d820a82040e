// Stand-in of the Android platform (AndroidX.Fragment.App): not the real AndroidX API.
// A committed transaction runs on the main thread after the caller's work, as Android's: it attaches
// the fragment, calls OnCreate, OnCreateView and OnStart, and puts its view into the container.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object, Device.IHostedFragment
    {
        public FragmentActivity Activity { get; private set; }

        public Context Context => Activity;

        public Resources Resources => Activity.Resources;

        public View View { get; private set; }

        public bool IsAdded => Activity != null;

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        internal int ContainerId { get; private set; }

        public string GetString(int resId) => Resources.GetString(resId);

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

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        internal virtual View Create(Android.App.Activity activity, int containerId, ViewGroup container)
        {
            Activity = (FragmentActivity)activity;
            ContainerId = containerId;
            OnCreate(null);
            return View = OnCreateView(LayoutInflater.From(activity), container, null);
        }

        View Device.IHostedFragment.Create(Android.App.Activity activity, int containerId, ViewGroup container) => Create(activity, containerId, container);

        void Device.IHostedFragment.Start()
        {
            OnStart();
            OnResume();
        }

        void Device.IHostedFragment.Destroy()
        {
            OnStop();
            OnDestroy();
            Activity = null;
        }
    }

    /// <summary>A fragment that shows the dialog OnCreateDialog makes.</summary>
    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag)
        {
            Tag = tag;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        internal override View Create(Android.App.Activity activity, int containerId, ViewGroup container)
        {
            var view = base.Create(activity, containerId, container);
            Dialog = OnCreateDialog(null);
            // The dialog is shown as soon as the view is made, before OnStart; Android's
            // DialogFragment shows it in OnStart.
            Dialog.Show();
            return view;
        }

        /// <summary>
        /// Only the dialog is closed here, and the fragment stays in its manager's Fragments;
        /// Android's Dismiss also removes the fragment.
        /// </summary>
        public void Dismiss() => Dialog?.Dismiss();
    }

    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        FragmentManager supportFragmentManager;

        public FragmentManager SupportFragmentManager => supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this));
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(FragmentActivity activity)
        {
            Activity = activity;
        }

        internal FragmentActivity Activity { get; }

        public IList<Fragment> Fragments { get; } = new List<Fragment>();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => ((List<Fragment>)Fragments).Find(f => f.ContainerId == id);

        public Fragment FindFragmentByTag(string tag) => ((List<Fragment>)Fragments).Find(f => f.Tag == tag);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<System.Action> operations = new List<System.Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        /// <summary>Removes the fragments in the container, then adds this one there.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() =>
            {
                foreach (var old in new List<Fragment>(manager.Fragments))
                    if (old.ContainerId == containerViewId) Remove(old, true);
                Attach(containerViewId, fragment, tag);
            });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { operations.Add(() => Attach(containerViewId, fragment, null)); return this; }

        public FragmentTransaction Add(Fragment fragment, string tag) { operations.Add(() => Attach(0, fragment, tag)); return this; }

        public FragmentTransaction Remove(Fragment fragment) { operations.Add(() => Remove(fragment, true)); return this; }

        /// <summary>
        /// The name is ignored and nothing goes on a back stack, so Back never reverses the
        /// transaction, unlike Android.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        public int Commit()
        {
            Device.MainThread.Post(() => { foreach (var operation in operations) operation(); });
            // Always 0 here; Android returns the back-stack entry's id, or a negative number when
            // the transaction was not added to the back stack.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();

        void Attach(int containerViewId, Fragment fragment, string tag)
        {
            if (tag != null) fragment.Tag = tag;
            manager.Fragments.Add(fragment);
            Device.Fragments.Attach(fragment, manager.Activity, containerViewId);
        }

        void Remove(Fragment fragment, bool destroy)
        {
            manager.Fragments.Remove(fragment);
            Device.Fragments.Detach(fragment, fragment.View);
        }
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : AndroidX.Core.App.ComponentActivity
    {
    }
}

namespace AndroidX.Core.App
{
    public class ComponentActivity : Android.App.Activity
    {
    }
}
