/*
 * Describes one tank's inspection: milk color, odor and flavor checks, temperature, rejection and
 * its reason, and a measure with its unit and leftover.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class Tank
    {
        public int TankId { get; set; }

        public string TankName { get; set; }

        public bool MilkColor { get; set; }

        public bool MilkOdor { get; set; }

        public bool MilkFlavor { get; set; }

        public double MilkTemperature { get; set; }

        public bool IsRejection { get; set; }

        public string ReasonRejection { get; set; }

        public string MeasureUnit { get; set; }

        /// <summary>
        /// Measure and Leftover are nullable, so "not taken" stays distinct from zero.
        /// </summary>
        public double? Measure { get; set; }

        public double? Leftover { get; set; }
    }
}
