/*
 * Carries milk collection data. MilkCollection holds one collection reading at a trip stop,
 * together with its driver, vehicle, fleet and trip details. MilkCollectLog is a short row of
 * name, quantity, save date and state.
 */
using System;


namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class MilkCollection
    {
        /// <summary>
        /// Id de punto de recogida
        /// </summary>
        public int TripScalePointId { get; set; }
        /// <summary>
        /// nombre de punto de recogida
        /// </summary>
        public string TripScaleName { get; set; }
        public int TemplateId { get; set; }
        /// <summary>
        /// Nombre de plantilla de formulario
        /// </summary>
        public string TemplateName { get; set; }
        public double MilkTemperature { get; set; }
        public double MilkQuantity { get; set; }
        public bool EbullitionTest { get; set; }
        public bool AlcoholTest { get; set; }
        public bool MilkPaymentSample { get; set; }
        public double RuleMeasure { get; set; }
        public string Comments { get; set; }
        public DateTime SaveDate { get; set; }

        public int DriverId { get; set; }
        public string DriverDocument { get; set; }
        public string DriverName { get; set; }

        public int VehicleId { get; set; }
        public string VehicleName { get; set; }

        public int FleetId { get; set; }
        public string FleetName { get; set; }

        public int TripId { get; set; }
        
        public int TripDepartureId { get; set; }
        public string TripDepartureName { get; set; }
        public int TripArrivalId { get; set; }
        public string TripArrivalName { get; set; }

        public DateTime TripPTD { get; set; }
        public DateTime TripPTA { get; set; }

        /// <summary>
        /// These stop times are nullable, so a stop may lack them. TripPTD and TripPTA always carry
        /// a value, DateTime.MinValue when unset.
        /// </summary>
        public DateTime? TripScalePTD { get; set; }
        public DateTime? TripScalePTA { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string RuleMeasureUnit { get; set; }
        public double FarmMilkQuantityAvg { get; set; }
    }

    public class MilkCollectLog
    {
        public string TripScaleName { get; set; }
        /// <summary>
        /// Here MilkQuantity is a string, while MilkCollection.MilkQuantity is a double, so copying
        /// between them needs an explicit conversion. That conversion depends on culture: 1234.5
        /// prints as "1234,5" under a culture that uses a decimal comma.
        /// </summary>
        public string MilkQuantity { get; set; }
        public DateTime SaveDate { get; set; }
        public string LogState { get; set; }
    }
}
