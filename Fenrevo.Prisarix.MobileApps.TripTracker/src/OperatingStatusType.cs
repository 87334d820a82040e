namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Operating status of a trip, with the ids JobServiceTrackingManager compares: 1 programmed,
    /// 2 executing, 3 canceled, 4 finished.
    /// </summary>
    public enum OperatingStatusType
    {
        Programmed = 1,
        Executing = 2,
        Canceled = 3,
        Finish = 4
    }
}
