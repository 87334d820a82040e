// Stand-in of the Android platform: the device's data folder (the app's private storage).
// Not part of the real Android API.
using System;
using System.IO;

namespace Device
{
    public static class Storage
    {
        static string dataFolder;

        /// <summary>The app's data folder; files/, cache/ and shared_prefs/ live below it.</summary>
        public static string DataFolder
        {
            get
            {
                if (dataFolder == null) Init(Path.Combine(Path.GetTempPath(), "device-data"));
                return dataFolder;
            }
        }

        public static string FilesDir => Ensure(Path.Combine(DataFolder, "files"));

        public static string CacheDir => Ensure(Path.Combine(DataFolder, "cache"));

        public static string SharedPrefsDir => Ensure(Path.Combine(DataFolder, "shared_prefs"));

        public static string ExternalDir => Ensure(Path.Combine(DataFolder, "external"));

        /// <summary>Chooses the data folder; Environment.SpecialFolder.Personal then points at its files/ folder, as on Android.</summary>
        public static void Init(string folder)
        {
            dataFolder = Path.GetFullPath(folder);
            Directory.CreateDirectory(dataFolder);
            System.Environment.SetEnvironmentVariable("HOME", FilesDir);
        }

        static string Ensure(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
