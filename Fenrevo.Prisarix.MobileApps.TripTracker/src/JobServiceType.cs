using Fenrevo.Prisarix.MobileApps.Dto.ServiceModel;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    /// <summary>
    /// Ids of the scheduled jobs under the names the receivers use; the values are the primary ids
    /// of ServiceIdentification, so both names give the same job.
    /// </summary>
    public enum JobServiceType
    {
        JobServiceLocationId = (int)ServiceIdentification.JobServicePrimaryLocationId,
        JobServiceLocationBufferId = (int)ServiceIdentification.JobServicePrimaryLocationBufferId,
        JobServiceTrackingManagerId = (int)ServiceIdentification.JobServicePrimaryTrackingManager
    }
}
