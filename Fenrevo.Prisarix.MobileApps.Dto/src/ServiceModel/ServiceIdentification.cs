/*
 * Integer ids 2020 to 2025 for six background job services, set up as primary and secondary pairs
 * for location, location buffer and tracking manager.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.ServiceModel
{
    public enum ServiceIdentification : int
    {
        JobServicePrimaryLocationId = 2020,
        JobServiceSecondaryLocationId = 2021,
        JobServicePrimaryLocationBufferId = 2022,
        JobServiceSecondaryLocationBufferId = 2023,
        JobServicePrimaryTrackingManager = 2024,
        JobServiceSecondaryTrackingManager = 2025
    }
}
