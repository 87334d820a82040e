/*
 * Names an icon and holds its data as an untyped object.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Routegram
{
    public class Images
    {
        public string iconName { get; set; }
        public object iconData { get; set; }
    }
}
