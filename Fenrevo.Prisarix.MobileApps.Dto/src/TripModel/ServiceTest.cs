/*
 * Records the outcome of one service on a trip as flat properties. Many bool flags, such as
 * ServiceWaited or CashReceived, are followed by the number or text that goes with them, and trip
 * identifiers come at the end.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class ServiceTest
    {
        public string DriverFullName { get; set; }
        public string VehiclePlate { get; set; }
        public string ServiceType { get; set; }
        public string CustomerTripScale { get; set; }
        public bool ServicePerformed { get; set; }
        public double RealWeight { get; set; }
        public bool NightService { get; set; }
        public bool WeekendService { get; set; }
        public bool LoadedVehicle { get; set; }
        /// <summary>
        /// Nothing ties a flag to its amount: ServiceWaited can be false while ServiceWaitedTime
        /// holds 30, so readers check the flag first. Unset numbers are 0 and unset flags are
        /// false.
        /// </summary>
        public bool ServiceWaited { get; set; }
        public double ServiceWaitedTime { get; set; }
        public bool ServiceWithStairs { get; set; }
        public int ServiceStairsNumber { get; set; }
        public bool CashReceived { get; set; }
        public double CashQuantity { get; set; }
        public bool ForkliftContracted { get; set; }
        public double ForkliftCost { get; set; }
        public bool UseWrap { get; set; }
        public double UseWrapQuantity { get; set; }
        public bool ServiceWithAuxiliars { get; set; }
        public int AuxiliarsQuantity { get; set; }
        public bool ExternalAuxiliarsPayed { get; set; }
        public int ExternalAuxiliarsNumber { get; set; }
        public int ExternalAuxiliarsQuantity { get; set; }
        public double ExternalAuxiliarsCost { get; set; }
        public bool ToolsAndTeamsUsed { get; set; }
        public string ToolsAndTeamsUsedDetail { get; set; }
        public bool AdditionalCosts { get; set; }
        public string AdditionalCostsDetails { get; set; }
        public double AdditionalCostsValue { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// TripId, TripExternalCode and TripScaleId are set independently, and nothing checks that
        /// they refer to the same trip.
        /// </summary>
        public int TripId { get; set; }
        public string TripExternalCode { get; set; }
        public int TripScaleId { get; set; }
        public string OperationalNews { get; set; }
    }
}
