/*
 * A geographic point with latitude, longitude and an optional name, plus a parser that builds one
 * from point text.
 */
using System;
using System.Linq;
using System.Globalization;

namespace Fenrevo.Prisarix.MobileApps.Dto.GeoReferenceModel
{
    public class LocationPoint
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Name { get; set; }

        public LocationPoint()
        {
        }

        public LocationPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Splits on parentheses and spaces, then reads the third token as latitude and the second
        /// as longitude, so "POINT (-74.08 4.61)" gives latitude 4.61, longitude -74.08. Null or
        /// empty text, or fewer than three tokens, returns null; a token that fails to parse leaves
        /// its coordinate at 0.
        /// </summary>
        public static LocationPoint Parse(string geoText)
        {
            LocationPoint point = null;

            if (!string.IsNullOrEmpty(geoText))
            {
                char[] delimiters = new char[]{
                    '(',
                    ')',
                    ' '
                };

                string[] split = geoText.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                if (split.Length > 2)
                {
                    double doubleValue = 0;
                    double doubleValue2 = 0;
                    // Invariant culture makes the decimal separator a period whatever the device
                    // culture.
                    double.TryParse(split[2], NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue);
                    double.TryParse(split[1], NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue2);

                    point = new LocationPoint(doubleValue, doubleValue2);
                }
            }

            return point;
        }
    }
}
