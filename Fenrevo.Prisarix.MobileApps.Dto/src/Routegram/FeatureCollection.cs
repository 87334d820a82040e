/*
 * A GeoJSON-style collection: a type string and a list of features.
 */
using System.Collections.Generic;

namespace Fenrevo.Prisarix.MobileApps.Dto.Routegram
{
    public class FeatureCollection
    {
        public string type { get; set; }
        public List<Feature> features { get; set; }
    }
}
