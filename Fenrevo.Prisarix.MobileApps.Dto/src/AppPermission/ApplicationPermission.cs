/*
 * Gives each runtime permission request its own integer code, numbered upward from 100.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.AppPermission
{
    public enum ApplicationPermission : int
    {
        PermissionsRequestStorage = 100,
        PermissionsRequestPhone = 101,
        PermissionsRequestCamera = 102,
        PermissionsRequestLocation = 103,
        PermissionsRequestLocationBackground = 104
    }
}
