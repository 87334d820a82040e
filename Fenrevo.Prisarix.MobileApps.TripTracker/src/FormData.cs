namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// States of a stored form record; the dispatcher sends the records still pending (0) and marks
    /// them sent (1).
    /// </summary>
    public static class FormData
    {
        public static class StatusCode
        {
            public const int Pending = 0;
        }
    }
}
