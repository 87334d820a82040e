// Stand-in of the Android platform (Android.Content.Context): not the real Android API.
using System.Collections.Generic;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        static readonly Dictionary<string, ISharedPreferences> preferences = new Dictionary<string, ISharedPreferences>();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => Android.App.Application.Context?.PackageName;

        public virtual Java.IO.File FilesDir => new Java.IO.File(Device.Storage.FilesDir);

        public virtual Java.IO.File CacheDir => new Java.IO.File(Device.Storage.CacheDir);

        /// <summary>One store per name, kept in the device's data folder (shared_prefs/name.xml).</summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var store))
                    preferences[name] = store = new SharedPreferencesFile(System.IO.Path.Combine(Device.Storage.SharedPrefsDir, name + ".xml"));
                return store;
            }
        }

        /// <summary>Forgets the stores opened so far (the device starts again on another data folder).</summary>
        public static void ResetPreferences()
        {
            lock (preferences) preferences.Clear();
        }
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; protected set; }
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768
    }
}
