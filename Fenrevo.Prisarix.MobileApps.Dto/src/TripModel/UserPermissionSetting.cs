/*
 * Names a module a user is permitted to use, by id, display name and controller name.
 */
using System.ComponentModel.DataAnnotations;

namespace Fenrevo.Prisarix.MobileApps.Dto.TripModel
{
    public class UserPermissionSetting
    {
        public int ModuleId { get; set; }

        public string ModuleName { get; set; }

        public string ControllerName { get; set; }
    }
}
