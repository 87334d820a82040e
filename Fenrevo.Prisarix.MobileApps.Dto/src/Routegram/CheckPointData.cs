/*
 * Pairs an array of icon images with a feature collection of points.
 */
namespace Fenrevo.Prisarix.MobileApps.Dto.Routegram
{
    public class CheckPointData
    {
        public Images[] images { get; set; }
        public FeatureCollection points { get; set; }
    }
}
