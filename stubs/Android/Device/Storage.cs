// Stand-in of the Android platform: the device's data folder (the app's private storage).
// Not part of the real Android API.
using System;
using System.IO;
using System.Runtime.InteropServices;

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
            PointHomeAtFiles();
        }

        /// <summary>
        /// Mono reads the home folder (SpecialFolder.Personal) once, when the process starts. A host
        /// started with HOME naming a link of its own (the tests' Device.runsettings) gets that link
        /// pointed at this device's files/ folder; a real folder (a user's home) is left alone.
        /// </summary>
        static void PointHomeAtFiles()
        {
            string home = Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            if (home == FilesDir) return;
            if (Directory.Exists(home) && (File.GetAttributes(home) & FileAttributes.ReparsePoint) == 0) return;
            unlink(home);
            if (symlink(FilesDir, home) != 0) throw new IOException("Cannot link " + home + " to " + FilesDir);
        }

        [DllImport("libc")]
        static extern int symlink(string target, string link);

        [DllImport("libc")]
        static extern int unlink(string path);

        static string Ensure(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
