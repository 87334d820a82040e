/*
 * Describes a named route with its color, length and the list of points that trace it; RoutePoints
 * is not initialized and stays null until set.
 */
using System.Collections.Generic;
using Fenrevo.Prisarix.MobileApps.Dto.GeoReferenceModel;

namespace Fenrevo.Prisarix.MobileApps.Dto.GeoReferenceModel
{
    public class Route
    {
        public int RouteId { get; set; }
        public string RouteName { get; set; }
        public string RouteDescription { get; set; }
        public string RouteColor { get; set; }
        public double Lenght { get; set; }
        public List<LocationPoint> RoutePoints { get; set; }
    }
}
