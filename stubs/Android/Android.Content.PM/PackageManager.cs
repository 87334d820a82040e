// Stand-in of the Android platform (Android.Content.PM, the UI side): not the real Android API.
// The app's version is the versionName of its manifest.
using System;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The installed app's package (from its manifest); another name is not installed.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Android.App.Application.Context?.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = Device.Resources.ManifestAttribute("versionName") };
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        Permissions = 4096
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message)
        {
        }
    }
}
