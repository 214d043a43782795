namespace GaltaRa.Utilities.General
{
    /// <summary>
    /// Great-circle navigation on a sphere: latitudes and longitudes in signed decimal degrees,
    /// headings in degrees true, distances in nautical miles.
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// The point reached from lat/lon after distance nm on the initial heading; returns {lat, lon}.
        /// </summary>
        public static double[] CalculateCoordinates(double lat, double lon, double distance, double heading)
        {
            double phi1 = lat * Constants.DEG_2_RAD;
            double delta = distance * Constants.DIST_2_RAD;
            double theta = heading * Constants.DEG_2_RAD;
            double phi2 = System.Math.Asin(System.Math.Sin(phi1) * System.Math.Cos(delta) + System.Math.Cos(phi1) * System.Math.Sin(delta) * System.Math.Cos(theta));
            double dLambda = System.Math.Atan2(System.Math.Sin(theta) * System.Math.Sin(delta) * System.Math.Cos(phi1), System.Math.Cos(delta) - System.Math.Sin(phi1) * System.Math.Sin(phi2));
            double lon2 = (lon + dLambda * Constants.RAD_2_DEG + 540) % 360 - 180;
            return new double[] { phi2 * Constants.RAD_2_DEG, lon2 };
        }

        /// <summary>
        /// Great-circle distance in nautical miles (haversine).
        /// </summary>
        public static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double phi1 = lat1 * Constants.DEG_2_RAD;
            double phi2 = lat2 * Constants.DEG_2_RAD;
            double sinHalfPhi = System.Math.Sin((phi2 - phi1) / 2);
            double sinHalfLambda = System.Math.Sin((lon2 - lon1) * Constants.DEG_2_RAD / 2);
            double a = sinHalfPhi * sinHalfPhi + System.Math.Cos(phi1) * System.Math.Cos(phi2) * sinHalfLambda * sinHalfLambda;
            return 2 * System.Math.Asin(System.Math.Min(1, System.Math.Sqrt(a))) * Constants.RAD_2_DIST;
        }

        /// <summary>
        /// Initial true course from the first point to the second, from 0 up to 360 degrees.
        /// </summary>
        public static double Heading(double lat1, double lon1, double lat2, double lon2)
        {
            double phi1 = lat1 * Constants.DEG_2_RAD;
            double phi2 = lat2 * Constants.DEG_2_RAD;
            double dLambda = (lon2 - lon1) * Constants.DEG_2_RAD;
            double y = System.Math.Sin(dLambda) * System.Math.Cos(phi2);
            double x = System.Math.Cos(phi1) * System.Math.Sin(phi2) - System.Math.Sin(phi1) * System.Math.Cos(phi2) * System.Math.Cos(dLambda);
            return (System.Math.Atan2(y, x) * Constants.RAD_2_DEG + 360) % 360;
        }

        /// <summary>
        /// The point distance nm from the first point along the great circle to the second; returns
        /// {lat, lon}.
        /// </summary>
        public static double[] CalculateIntermediatePoint(double lat1, double lon1, double lat2, double lon2, double distance)
        {
            return CalculateCoordinates(lat1, lon1, distance, Heading(lat1, lon1, lat2, lon2));
        }

        /// <summary>
        /// The remainder of a / b with the sign of b, so Mod(-1, 7) is 6.
        /// </summary>
        public static int Mod(int a, int b)
        {
            return ((a % b) + b) % b;
        }
    }
}
