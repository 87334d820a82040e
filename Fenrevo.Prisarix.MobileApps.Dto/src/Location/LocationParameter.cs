using System;
using System.Runtime.Serialization;

namespace Fenrevo.Prisarix.MobileApps.Dto.Location
{
    /// <summary>
    /// Holds the user credentials and token along with the timing values used for location updates.
    /// </summary>
    public class LocationParameter
    {
        public string UserToken { get; set; }
        public string UserName { get; set; }
        /// <summary>Left out of the JSON kept in the preferences, so the password is not stored in plain text.</summary>
        [IgnoreDataMember]
        public string UserPassword { get; set; }
        public int ElapseTime { get; set; }
        public int VehicleId { get; set; }
        public string VehicleName { get; set; }
        public int ApplicationId { get; set; }
        public int IconId { get; set; }
        public int IntervalUpdates { get; set; }
        public int IdLogIn { get; set; }
    }
}
