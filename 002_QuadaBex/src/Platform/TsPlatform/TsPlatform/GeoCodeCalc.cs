using System;

namespace TsPlatform
{
    /* Great-circle (haversine) distance between two latitude/longitude points */
    public static class GeoCodeCalc
    {
        private const double EarthRadiusInMiles = 3956.0;
        private const double EarthRadiusInKilometers = 6367.0;

        private static double ToRadian(double Degrees)
        {
            return Degrees * (Math.PI / 180);
        }

        public static double CalcDistance(double Lat1, double Lng1, double Lat2, double Lng2, GeoCodeCalcMeasurement Measurement)
        {
            double radius = Measurement == GeoCodeCalcMeasurement.Kilometers ? EarthRadiusInKilometers : EarthRadiusInMiles;
            double sinLat = Math.Sin(ToRadian(Lat2 - Lat1) / 2);
            double sinLng = Math.Sin(ToRadian(Lng2 - Lng1) / 2);
            return radius * 2 * Math.Asin(Math.Min(1, Math.Sqrt(sinLat * sinLat + Math.Cos(ToRadian(Lat1)) * Math.Cos(ToRadian(Lat2)) * sinLng * sinLng)));
        }
    }
}
