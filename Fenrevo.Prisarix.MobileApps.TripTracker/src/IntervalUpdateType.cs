namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Seconds between location updates when the vehicle has no settings of its own; the job
    /// services use the same 60.
    /// </summary>
    public enum IntervalUpdateType
    {
        UpdateMediumLocation = 60
    }
}
