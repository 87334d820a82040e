/*
 * Records a pre-trip vehicle check as pass/fail flags, with comments, a confirmation code, driver,
 * vehicle and fleet, and the save time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class PreTripReview
    {
        public bool TransitLicence { get; set; }
        public bool SOAT { get; set; }
        public bool MechanicalTecReview { get; set; }
        public bool ForwardLights { get; set; }
        public bool BackLights { get; set; }
        public bool Claxon { get; set; }
        public bool ReverseClaxon { get; set; }
        public bool MainBreak { get; set; }
        public bool EmergencyBreak { get; set; }
        public bool Mirrors { get; set; }
        public bool MedicineKit { get; set; }
        /// <summary>
        /// The only nullable check, so it can also record "not checked" besides true and false.
        /// </summary>
        public bool? Estinguisher { get; set; }
        public string Comments { get; set; }
        public string ConfirmCode { get; set; }
        public int DriverId { get; set; }
        public string DriverName { get; set; }
        public int VehicleId { get; set; }
        public string VehicleName { get; set; }
        public int FleetId { get; set; }
        public string FleetName { get; set; }
        public DateTime SaveDate { get; set; }
    }
}
