/*
 * Records one driver work-time entry: the driver's id, name and identification, the moment of the
 * action, a boolean action flag, a float latitude, longitude and altitude, a comment and the save
 * time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.FormDataModel
{
    public class DriverWorkTime
    {
        public int DriverId { get; set; }
        public string DriverFullName { get; set; }
        public string Identification { get; set; }
        public DateTime WorkDateTime { get; set; }
        /// <summary>
        /// A boolean, so only two kinds of action can be told apart.
        /// </summary>
        public bool ActionType { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public float Altitude { get; set; }
        public string Comment { get; set; }
        public DateTime SaveDate { get; set; }
    }
}
