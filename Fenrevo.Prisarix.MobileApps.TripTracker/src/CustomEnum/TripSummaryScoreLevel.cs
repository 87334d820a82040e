/*
 * Ranks a trip summary score on four levels, from 1 Bad to 4 Excellent.
 */
namespace Fenrevo.Prisarix.MobileApps.TripTracker.CustomEnum
{
    public enum TripSummaryScoreLevel
    {
        Bad = 1,
        Regular = 2,
        Good = 3,
        Excellent = 4
    }
}
