/*
 * Numbers location and device event types. The values are explicit and unordered, and 8, 69 and 70
 * match the constants in SystemEventType.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    public enum LocationEventType : int
    {
        MonitoringStartedEventTypeId = 69,
        MonitoringFinishedEventTypeId = 70,
        PeriodicMonitoringEventTypeId = 3,
        LowBatteryEventTypeId = 19,
        EmergencyButtonEventTypeId = 8,
        ModemModelLocationId = 12,
        BatteryLowUmbralMinimum = 20,
        PowerDisconnect = 18,
        PowerConnection = 43,
        GPSDisabled = 118,
        OperationReportWithoutNews = 139
    }
}
