/*
 * Numbers the custom data forms with explicit, non-consecutive integer ids, so each entry's value
 * must be kept as is when entries are added or reordered.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public enum CustomDataForm : int
    {
        MilkRecollection = 1,
        VehicleCheck = 7,
        PickingMilk = 9,
        WzPickingMilk = 10,
        PreOperationalVehicle = 11,
        PreOperationalCheck = 15,
        ServiceTest = 16,
        PreOperationalCheckT2 = 17,
        VehicleAssignment = 19,
        PreOperationalCheckT3 = 21,
        DriverWorkTime = 22,
        MaintenanceRegister = 23
    }
}
