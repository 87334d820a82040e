/*
 * One GeoJSON-style feature: a type, a geometry and its properties.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Routegram
{
    public class Feature
    {
        public string type { get; set; }
        public Geometry geometry { get; set; }
        public Properties properties { get; set; }
    }
}
