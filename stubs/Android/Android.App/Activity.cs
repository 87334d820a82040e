// Stand-in of the Android platform (Android.App.Activity): not the real Android API.
// The device's activity manager (Device.Activities) creates activities and runs their lifecycle.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        FragmentManager fragmentManager;

        public Activity() : base(Application.Context, 0)
        {
            Content = new Android.Widget.FrameLayout(this) { Id = Android.Resource.Id.Content };
        }

        /// <summary>The window's content: the view set with SetContentView lives below it.</summary>
        internal ViewGroup Content { get; }

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public Application Application => Application.Context as Application;

        public IWindowManager WindowManager { get; } = new Android.Views.WindowManager();

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));

        /// <summary>
        /// Setting this only stores the value in this stub; on Android it also turns the activity
        /// to the requested orientation.
        /// </summary>
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public View CurrentFocus => Device.Screen.Focused != null && Device.Screen.RootOf(Device.Screen.Focused) == Content ? Device.Screen.Focused : null;

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed { get; internal set; }

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        /// <summary>
        /// In this stub the call always returns true and changes nothing, whereas Android's enables
        /// the feature on the window and reports whether it is supported.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public virtual void SetContentView(int layoutResID) => SetContentView(Device.Layouts.Inflate(this, layoutResID));

        public virtual void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public View FindViewById(int id) => Content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public override void StartActivity(Intent intent) => Device.Activities.Start(this, intent, -1);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Device.Activities.Start(this, intent, requestCode);

        public virtual void Finish() => Device.Activities.Finish(this);

        public void SetResult([GeneratedEnum] Result resultCode) => SetResult(resultCode, null);

        public void SetResult([GeneratedEnum] Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void RunOnUiThread(Action action)
        {
            if (Device.MainThread.IsCurrent) action();
            else Device.MainThread.Post(action);
        }

        /// <summary>
        /// Android throws if an override of a lifecycle method does not call the base method; this
        /// stub makes no such check, so a missing base call goes unnoticed here.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>The back key: finishes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        // The activity manager drives the lifecycle through these.
        internal void PerformCreate() => OnCreate(null);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }
}
