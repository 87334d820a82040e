/*
 * Holds a second, shorter vehicle checklist as plain auto-properties with no serializer
 * attributes, methods or validation. Apart from SaveDate (DateTime) and Mileage (int), every
 * member is a string. Unset checks stay null, while those two fall back to DateTime.MinValue and
 * 0.
 */
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class PreOperationalFormT2
    {
        /// <summary>
        /// Driver name and identification are two free strings. Nothing here checks that both are
        /// present or that they match each other.
        /// </summary>
        public string DriverFullName { get; set; }

        public string DriverIdentification { get; set; }

        public DateTime SaveDate { get; set; }

        public string VehiclePlate { get; set; }
        /// <summary>
        /// Unlike the strings around it, this is an int: an unset form carries 0, which cannot be
        /// told apart from a real zero reading.
        /// </summary>
        public int Mileage { get; set; }

        public string EngineOilLeaks { get; set; }

        public string BeltTension { get; set; }

        public string RadiatorCover { get; set; }
        public string FuelCaps { get; set; }
        public string HydraulicTankCover { get; set; }
        public string EngineOilLevel { get; set; }
        public string TransmissionLeaks { get; set; }
        public string DirectionLeaks { get; set; }
        public string BrakesLeaks { get; set; }
        public string WiperWaterLevel { get; set; }
        public string CoolantLevel { get; set; }
        public string OilFilterInspection { get; set; }
        public string FuelFilterInspection { get; set; }
        public string AirFilterInspection { get; set; }
        public string BatteriesTerminalsAndSulfation { get; set; }
        public string FuelTank { get; set; }
        public string BumpsAndScratches { get; set; }
        /// <summary>
        /// Only seven wheel slots, declared in numeric order, against twenty-four in
        /// PreOperationalFormT1. Positions beyond Wheel7 have no field here.
        /// </summary>
        public string Wheel1 { get; set; }
        public string Wheel2 { get; set; }
        public string Wheel3 { get; set; }
        public string Wheel4 { get; set; }
        public string Wheel5 { get; set; }
        public string Wheel6 { get; set; }
        public string Wheel7 { get; set; }
        public string RoadEquipment { get; set; }
        public string FirstAidKit { get; set; }
        public string ReverseWhistle { get; set; }

        public string Panoramic { get; set; }

        public string WiperBlades { get; set; }

        public string CockpitInstruments { get; set; }
        public string RearViewMirrors { get; set; }
        public string Whistle { get; set; }
        public string SeatBelt { get; set; }
        public string ReverseLight { get; set; }
        public string LeftAndRightBrakeLight { get; set; }
        public string HighMediumAndLowLights { get; set; }
        public string FrontDirectionalLeftAndRight { get; set; }
        public string MechanicalTechnicalReview { get; set; }
        public string Soat { get; set; }
        public string TruckTrafficLicense { get; set; }
        public string DrivingLicense { get; set; }
        public string AluminumBodyCurtains { get; set; }
        public string SliderTent { get; set; }
        public string Palletized { get; set; }
        public string FoodTransportationNotice { get; set; }
        public string CartSupport { get; set; }
        public string ExternalCabinCleaning { get; set; }
        public string CabinFloorCleaning { get; set; }
        public string CabinDashboardCleaning { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// Comments and SummaryFilterField1 share names with members of PreOperationalFormT1, but
        /// the two classes share no base type. Nothing here copies values between them, so each
        /// must be assigned explicitly.
        /// </summary>
        public string SummaryFilterField1 { get; set; }
    }
}
