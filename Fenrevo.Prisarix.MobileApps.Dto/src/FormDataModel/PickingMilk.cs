/*
 * Records one milk pickup at a trip's scale point: the quantity, temperature and rule measure, the
 * agitator and quality-sample flags, the driver, the vehicle, the position and the save time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class PickingMilk
    {
        public int TripScalePointId { get; set; }

        public string TripScaleName { get; set; }

        /// <summary>
        /// Quantity, temperature and rule measure are decimal, so they keep exact decimal digits.
        /// </summary>
        public decimal MilkQuantity { get; set; }

        public bool AgitatorOn { get; set; }

        public decimal MilkTemperature { get; set; }

        public decimal RuleMeasure { get; set; }

        public DateTime SaveDate { get; set; }

        public int DriverId { get; set; }

        public string DriverName { get; set; }

        /// <summary>
        /// An int, so a document number with leading zeros or letters cannot be held.
        /// </summary>
        public int DriverDocument { get; set; }

        public int VehicleId { get; set; }

        public string VehicleName { get; set; }

        public bool QualitySampleMilk { get; set; }

        /// <summary>
        /// Position is double here, while the other form records in this namespace use float.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
