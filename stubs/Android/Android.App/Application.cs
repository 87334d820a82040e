// Stand-in of the Android platform (Android.App.Application): not the real Android API.
namespace Android.App
{
    public partial class Application : Android.Content.ContextWrapper
    {
        string packageName;

        public Application(string packageName)
        {
            this.packageName = packageName;
        }

        /// <summary>The application context; the device installs it before the first activity starts.</summary>
        public static Android.Content.Context Context { get; set; }

        public override Android.Content.Context ApplicationContext => this;

        public override string PackageName => packageName;
    }
}
