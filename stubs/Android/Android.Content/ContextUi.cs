// Stand-in of the Android platform (Android.Content.Context, its UI side: activities, strings,
// resources, package): not the real Android API.
namespace Android.Content
{
    public abstract partial class Context
    {
        static readonly Android.Content.Res.Resources resources = new Android.Content.Res.Resources();
        static readonly Android.Content.PM.PackageManager packageManager = new Android.Content.PM.PackageManager();

        /// <summary>Starts the activity the intent names (on the main thread, after the caller's work), or records an intent for another app.</summary>
        public virtual void StartActivity(Intent intent) => Device.Activities.Start(this, intent, -1);

        public virtual string GetString(int resId) => Resources.GetString(resId);

        public virtual string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual Android.Content.Res.Resources Resources => resources;

        public virtual Android.Content.PM.PackageManager PackageManager => packageManager;
    }
}
