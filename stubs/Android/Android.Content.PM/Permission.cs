// Stand-in of the Android platform (Android.Content.PM.Permission, ForegroundService): not the real Android API.
using System;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    /// <summary>Foreground service types; Xamarin spells them both with and without the Type prefix.</summary>
    [Flags]
    public enum ForegroundService
    {
        TypeDataSync = 1,
        TypeLocation = 8,
        DataSync = TypeDataSync,
        Location = TypeLocation
    }
}
