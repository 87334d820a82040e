namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// State of a logistic event of the trip. These are int constants, not an enum, because they
    /// are compared with the int StatusCode through Equals.
    /// </summary>
    public static class LogisticEventTypeStatus
    {
        public const int NotTaken = 0;
        public const int Taken = 1;
        public const int Completed = 2;
    }
}
