/*
 * Records one maintenance visit: the device and its float position, start and end times, a photo
 * reference, the user, the scale point, the outcome of each cleaning and refill task, comments and
 * the save time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class MaintenanceRegister
    {
        /// <summary>
        /// A string here, unlike the integer ids used elsewhere in these models.
        /// </summary>
        public string DeviceId { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public float Altitude { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// A single string, so several photos have to be packed into it by the caller.
        /// </summary>
        public string PhotosFileUrl { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public int ScaleId { get; set; }

        public string ScaleName { get; set; }

        /// <summary>
        /// Task results are strings rather than booleans, so the allowed values are set by whatever
        /// fills the form.
        /// </summary>
        public string MachineCleaning { get; set; }

        public string InternalWallCleaning { get; set; }

        public string RobotCleaning { get; set; }

        public string WaterContainerCleaning { get; set; }

        public string WaterRefill { get; set; }

        public string SuggarRefill { get; set; }

        public string Comments { get; set; }

        public DateTime SaveDate { get; set; }
    }
}
