/*
 * A geometry type with coordinates held as object, since their nesting depends on the type.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Routegram
{
    public class Geometry
    {
        public string type { get; set; }
        public object coordinates { get; set; }
    }
}
