/*
 * Holds a position as decimal-degree latitude and longitude plus an elevation, and keeps two
 * derived views from them: degree, minute and second parts with their fractions, filled by
 * setupVals, and the grid indices QMID_U and QMID_V, filled by calcQMID at the current level.
 * Constructors take numbers, free-form text, or a start point with heading and distance. The
 * formatters read the parts of a rounded copy of the point, while distance, heading and the circle
 * and polygon tests use the raw LAT and LON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace GaltaRa.Utilities.General
{
    [Serializable]
    public class GeoPoint
    {
        /// <summary>
        /// Decimal degrees, positive north; every derived field below is computed from LAT and LON.
        /// </summary>
        private double LAT;
        private int DEG_LAT;
        private int MIN_LAT;
        private int SEC_LAT;
        /// <summary>
        /// The dec fields hold only the fraction left after the whole part, signed like the
        /// coordinate.
        /// </summary>
        private double decDEG_LAT;
        private double decMIN_LAT;
        private double decMIN_LON;

        private double LON;
        private int DEG_LON;
        private int MIN_LON;
        private int SEC_LON;
        private double decDEG_LON;
        private double decSEC_LAT;
        private double decSEC_LON;



        private double ELEV;
        /// <summary>
        /// Right shift used by calcQMID; setQMIDLevel keeps it within 0 to 15.
        /// </summary>
        private int QMID_Level = 9;
        private int QMID_U;
        private int QMID_V;

		private int DWORD_LAT;
		private int DWORD_LON;

        private static uint[][] Limits = {
        new uint[] { 0, 0, 2, 2 }, // 0
        new uint[] { 0, 0, 8, 8 }, // 1
        new uint[] { 2, 1, 32, 38 }, // 2
        new uint[] { 5, 3, 128, 155 }, // 3
        new uint[] { 11, 7, 512, 623 }, // 4
        new uint[] { 23, 15, 2048, 2495 }, // 5
        new uint[] { 47, 31, 8192, 9983 }, // 6
        new uint[] { 95, 63, 32768, 39935 }, // 7
        new uint[] { 191, 127, 131072, 159743 }, // 8
        new uint[] { 383, 255, 524288, 638975 }, // 9
        new uint[] { 767, 511, 2097152, 2555903 }, // 10
        new uint[] { 1535, 1023, 8388608, 10223615 }, // 11
        new uint[] { 3071, 2047, 33554432, 40894463 }, // 12
        new uint[] { 6143, 4095, 134217728, 163577855 }, // 13
        new uint[] { 12287, 8191, 536870912, 654311423 }, // 14
        new uint[] { 24575, 16383, 2147483648, 2617245695 } }; // 15

        /// <summary>
        /// Starts at 0,0 with elevation 0; the degree-part fields keep their default zero, which
        /// matches 0,0.
        /// </summary>
        public GeoPoint()
        {
            this.LAT = 0;
            this.LON = 0;
            this.ELEV = 0;
            this.DWORD_LAT = 0;
            this.DWORD_LON = 0;
            this.calcQMID();

        }
        /// <summary>
        /// CalculateCoordinates returns latitude then longitude; the elevation is copied from geo,
        /// but the QMID level starts at 9, not at geo's level.
        /// </summary>
        public GeoPoint(GeoPoint geo, double heading, double distance)
        {
            double[] points = Math.CalculateCoordinates(geo.LAT, geo.LON, distance, heading);
            this.LAT = points[0];
            this.LON = points[1];
            this.ELEV = geo.getELEV();
            this.calcQMID();
            setupVals();
        }
        /// <summary>
        /// Each string is read as up to three numbers, degrees, minutes and seconds, split by
        /// anything that is not a digit, dot or comma, so "47 30 36" gives 47.51.
        /// </summary>
        public GeoPoint(string Latitude, string Longitude, string Elevation)
        {

            // Group 1 captures hemisphere letters, + and - only when they open the string; groups
            // 2 to 4 are runs of digits, dots and commas, with a comma read as the decimal point.
            Regex latRegex = new Regex(@"^[^\d.,]*?([NS\+\-]*)[^\d.,]*([\d.,]+)[^\d.,]*([\d.,]+)?[^\d.,]*([\d.,]+)?[^\d.,]*$", RegexOptions.IgnoreCase);
            Regex lonRegex = new Regex(@"^[^\d.,]*?([EW\+\-]*)[^\d.,]*([\d.,]+)[^\d.,]*([\d.,]+)?[^\d.,]*([\d.,]+)?[^\d.,]*$", RegexOptions.IgnoreCase);
            Match m1 = latRegex.Match(Latitude);
            Match m2 = lonRegex.Match(Longitude);
            // Dots become the current culture's decimal separator before a culture-sensitive
            // parse, so "12.5" reads as 12.5 in both dot and comma cultures; non-numeric text
            // throws FormatException.
            ELEV = Double.Parse(Elevation.Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            // A run with two separators, such as 1.2.3, makes Double.Parse throw; if the pattern
            // does not match at all, LAT stays 0.
            if (m1.Groups[2].Success)
            {
                LAT = Double.Parse(m1.Groups[2].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            if (m1.Groups[3].Success)
            {
                LAT += (Double.Parse(m1.Groups[3].Value.Replace(',', '.'), CultureInfo.InvariantCulture) / 60.0);
            }
            if (m1.Groups[4].Success)
            {
                LAT += (Double.Parse(m1.Groups[4].Value.Replace(',', '.'), CultureInfo.InvariantCulture) / 3600.0);
            }
            // Group 1 succeeds even when empty, giving a factor of 1; an S or a minus in it
            // negates the sum, so "S47 30" becomes -47.5.
            if (m1.Groups[1].Success)
            {
                LAT *= ((m1.Groups[1].Value.ToUpperInvariant().Contains("S") || m1.Groups[1].Value.Contains("-")) ? -1 : 1);
            }

            if (m2.Groups[2].Success)
            {
                LON = Double.Parse(m2.Groups[2].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            if (m2.Groups[3].Success)
            {
                LON += (Double.Parse(m2.Groups[3].Value.Replace(',', '.'), CultureInfo.InvariantCulture) / 60.0);
            }
            if (m2.Groups[4].Success)
            {
                LON += (Double.Parse(m2.Groups[4].Value.Replace(',', '.'), CultureInfo.InvariantCulture) / 3600.0);
            }
            if (m2.Groups[1].Success)
            {
                LON *= ((m2.Groups[1].Value.ToUpperInvariant().Contains("W") || m2.Groups[1].Value.Contains("-")) ? -1 : 1);
            }

            // Only the degree parts are computed here; the QMID fields are filled later by getLON,
            // setLAT or setQMIDLevel.
            setupVals();
        }
        public GeoPoint(double lat, double lon)
        {
            this.LAT = lat;
            this.LON = lon;
            this.calcQMID();
            setupVals();
        }

        /// <summary>
        /// Splits each absolute value into whole degrees, minutes and seconds, then puts the sign
        /// back on every part. For example 47.51 gives 47°, 30.6′ → 30, 36″ → 36. The parts are
        /// taken from the number of seconds rounded to a millionth, so floating point cannot
        /// leave a minute or second one short.
        /// </summary>
        private void setupVals()
        {
            int dirlat = (LAT < 0 ? -1 : 1);
            int dirlon = (LON < 0 ? -1 : 1);

            double latsec = System.Math.Round(System.Math.Abs(this.LAT) * 3600, 6);
            double lonsec = System.Math.Round(System.Math.Abs(this.LON) * 3600, 6);

            this.DEG_LAT = (int)(latsec / 3600);
            this.decMIN_LAT = latsec % 3600 / 60;
            this.MIN_LAT = (int)decMIN_LAT;
            this.decSEC_LAT = latsec % 60;
            this.SEC_LAT = (int)decSEC_LAT;
            this.decDEG_LAT = latsec / 3600 - DEG_LAT;
            // These two lines drop the whole parts, so for 47.51 decMIN becomes 0.6 and decSEC 0;
            // getLatParam turns such fractions into the digits of "m" and "s" fields.
            decMIN_LAT -= MIN_LAT;
            decSEC_LAT -= SEC_LAT;

            this.DEG_LON = (int)(lonsec / 3600);
            this.decMIN_LON = lonsec % 3600 / 60;
            this.MIN_LON = (int)decMIN_LON;
            this.decSEC_LON = lonsec % 60;
            this.SEC_LON = (int)decSEC_LON;
            this.decDEG_LON = lonsec / 3600 - DEG_LON;
            this.decMIN_LON -= MIN_LON;
            this.decSEC_LON -= SEC_LON;

            // The sign goes on after the split so the parts are computed on magnitudes; for -0.5,
            // DEG_LAT ends up 0 and carries no sign, which is why the formatters take the
            // hemisphere from LAT itself.
            this.DEG_LAT *= dirlat;
            this.decMIN_LAT *= dirlat;
            this.MIN_LAT *= dirlat;
            this.decSEC_LAT *= dirlat;
            this.SEC_LAT *= dirlat;

            this.DEG_LON *= dirlon;
            this.decMIN_LON *= dirlon;
            this.MIN_LON *= dirlon;
            this.decSEC_LON *= dirlon;
            this.SEC_LON *= dirlon;

        }
        public double getLAT()
        {
            return this.LAT;
        }
        public double getLON()
        {
            // Recomputing here keeps QMID_U and QMID_V in step with the current LAT and LON.
            this.calcQMID();
            return this.LON;
        }
        public double getELEV()
        {
            return this.ELEV;
        }

        /// <summary>
        /// These return the values from the last calcQMID run, so read the longitude or call a
        /// setter first when LAT or LON may have changed.
        /// </summary>
        public int getQMID_U()
        {
            return QMID_U;
        }

        public int getQMID_V()
        {
            return QMID_V;
        }
        /// <summary>
        /// Refreshes both derived views and returns this for chaining, e.g. p.setLAT(1).setLON(2).
        /// </summary>
        public GeoPoint setLAT(double LAT)
        {
            this.LAT = LAT;
            this.setupVals();
            this.calcQMID();
            return this;
        }

        /// <summary>
        /// An out-of-range level throws a plain Exception and leaves the level unchanged; each
        /// level up shifts one more bit away, halving the cells per axis.
        /// </summary>
        public GeoPoint setQMIDLevel(int i)
        {
            if (i > 15 || i < 0)
            {
                throw (new Exception("QMID level must be between 0 and 15. The current input is " + i.ToString()));
            }
            this.QMID_Level = i;
            this.calcQMID();
            return this;
        }
        /// <summary>
        /// Updates the degree parts only; the QMID indices follow on the next getLON, setLAT or
        /// setQMIDLevel.
        /// </summary>
        public GeoPoint setLON(double LON)
        {
            this.LON = LON;
            this.setupVals();
            return this;
        }
        public GeoPoint setELEV(double ELEV)
        {
            this.ELEV = ELEV;
            return this;
        }
        /// <summary>
        /// DWORD_LAT is scaled from longitude and DWORD_LON from latitude. At 0,0 they are
        /// 402653160 and 268435440, which at level 9 give U = 524287 and V = 786431. A value past
        /// its own bound (805306368 for DWORD_LAT, 536870912 for DWORD_LON) or below zero is
        /// shifted by that bound once.
        /// </summary>
        private void calcQMID()
        {
            // 360 times 2236962 is 805306320 and 180 times 2982616 is 536870880, so in-range
            // coordinates stay just under the bounds below; the added 0.5 makes the cast round to
            // nearest for non-negative values.
            this.DWORD_LAT = (int)(0.5 + (180 + this.LON) * 2236962.0);
            this.DWORD_LON = (int)(0.5 + (90 - this.LAT) * 2982616.0);
                // Reached only by a latitude outside -90..90 or a longitude outside -180..180.
                if (this.DWORD_LON > 536870912)
                {
                    this.DWORD_LON -= 536870912;
                }
                else if (this.DWORD_LON < 0)
                {
                    this.DWORD_LON += 536870912;
                }
                if (this.DWORD_LAT > 805306368)
                {
                    this.DWORD_LAT -= 805306368;
                }
                else if (this.DWORD_LAT < 0)
                {
                    this.DWORD_LAT += 805306368;
                }
            // Shifting by the level divides by 2^level and rounds down: at level 9 each index step
            // spans 512 scaled units.
            this.QMID_U = DWORD_LON >> QMID_Level;
            this.QMID_V = DWORD_LAT >> QMID_Level;
        }
        /// <summary>
        /// IsInCircle compares this result against a radius named in nautical miles.
        /// </summary>
        public double distance(GeoPoint geo)
        {
            return Math.Distance(this.LAT, this.LON, geo.LAT, geo.LON);
        }
        public double heading(GeoPoint geo)
        {
            return Math.Heading(this.LAT, this.LON, geo.LAT, geo.LON);
        }



        /// <summary>
        /// The new point has elevation 0 and QMID level 9, whatever this point holds.
        /// </summary>
        public GeoPoint IntermediatePoint(GeoPoint geoPoint, double distance)
        {
            double[] points = Math.CalculateIntermediatePoint(this.getLAT( ), this.getLON( ), geoPoint.getLAT( ), geoPoint.getLON( ), distance);
            return new GeoPoint(points[0], points[1]);
        }

        /// <summary>
        /// Case-sensitive tally used by the formatters: "DD MM.mm" gives D 2, space 1, M 2, "." 1,
        /// m 2; a null string throws.
        /// </summary>
        public static Dictionary<string, int> countEach(string str)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>();
            foreach (char c in str.ToCharArray())
            {
                string s = c.ToString();
                if (counts.ContainsKey(s))
                {
                    counts[s]++;
                }
                else
                {
                    counts.Add(s, 1);
                }
            }

            return counts;
        }

        public string getFormattedLatitude(string input)
        {
            Dictionary<string, int> counts = countEach(input);
            // The parts come from the value rounded to the format's finest fraction, so a
            // fraction that rounds up to a whole carries into the minutes or degrees.
            GeoPoint rounded = new GeoPoint(roundToFormat(LAT, counts), LON);
            string[] charToCheck = { "D", "M", "S", "d", "m", "s" };
            string desc = input;
            for (int i = 0; i < charToCheck.Length; i++)
            {
                if (counts.ContainsKey(charToCheck[i]))
                {
                    int times = counts[charToCheck[i]];
                    // Each letter must form one contiguous run, because only the run of exactly
                    // its count is replaced: in "D D" the count is 2, "DD" is not found, and both
                    // letters stay as text.
                    desc = desc.Replace(rept(charToCheck[i], times), rounded.getLatParam(charToCheck[i], times));
                }
            }
            // Hemisphere symbols are substituted after the fields, so an inserted S is never read
            // as a seconds field; a latitude of exactly 0 counts as north.
            bool north = LAT >= 0;
            desc = desc.Replace("@", north ? "N" : "S").Replace("#", (north ? "" : "-")).Replace("+", (north ? "+" : "-"));
            return desc;
        }
        public string getFormattedLongitude(string input)
        {
            Dictionary<string, int> counts = countEach(input);
            // Mirrors getFormattedLatitude on the longitude parts, with E or W for @ and 0
            // counting as east.
            GeoPoint rounded = new GeoPoint(LAT, roundToFormat(LON, counts));
            string[] charToCheck = { "D", "M", "S", "d", "m", "s" };
            string desc = input;
            for (int i = 0; i < charToCheck.Length; i++)
            {
                if (counts.ContainsKey(charToCheck[i]))
                {
                    int times = counts[charToCheck[i]];
                    desc = desc.Replace(rept(charToCheck[i], times), rounded.getLonParam(charToCheck[i], times));
                }
            }

            bool east = LON >= 0;
            desc = desc.Replace("@", east ? "E" : "W").Replace("#", (east ? "" : "-")).Replace("+", (east ? "+" : "-"));
            return desc;
        }

        /// <summary>
        /// Rounds to the format's finest fraction field ("s", "m" or "d", to as many places as it
        /// has letters). A format of whole fields only leaves the value as it is.
        /// </summary>
        private static double roundToFormat(double value, Dictionary<string, int> counts)
        {
            // The finest field decides, s before m before d, so "DD MM SS.ss" rounds to 1/360000
            // of a degree; with "DD.dd", 47.999 rounds to 48, printing DD as 48 and dd as 00.
            double perDegree = counts.ContainsKey("s") ? 3600 * System.Math.Pow(10, counts["s"])
                : counts.ContainsKey("m") ? 60 * System.Math.Pow(10, counts["m"])
                : counts.ContainsKey("d") ? System.Math.Pow(10, counts["d"]) : 0;
            return perDegree == 0 ? value : System.Math.Round(value * perDegree) / perDegree;
        }

        /// <summary>
        /// D, M and S are printed as absolute values, so the sign comes only from @, # or +. For
        /// "m" with count 2, decMIN 0.6 gives Round(0.6, 2) * 100 = 60, and 0.05 gives 5, padded to
        /// "05".
        /// </summary>
        private string getLatParam(string s, int count)
        {
            string str = "";
            switch (s)
            {
                case "D":
                    str = System.Math.Abs(DEG_LAT).ToString().PadLeft(count, '0');
                    break;
                case "M":
                    str = System.Math.Abs(MIN_LAT).ToString().PadLeft(count, '0');
                    break;
                case "S":
                    str = System.Math.Abs(SEC_LAT).ToString().PadLeft(count, '0');
                    break;
                case "d":
                    str = ((int)System.Math.Round(System.Math.Abs(System.Math.Round(this.decDEG_LAT, count)) * System.Math.Pow(10, count))).ToString().PadLeft(count, '0');
                    break;
                case "m":
                    str = ((int)System.Math.Round(System.Math.Abs(System.Math.Round(this.decMIN_LAT, count)) * System.Math.Pow(10, count))).ToString().PadLeft(count, '0');
                    break;
                case "s":
                    str = ((int)System.Math.Round(System.Math.Abs(System.Math.Round(this.decSEC_LAT, count)) * System.Math.Pow(10, count))).ToString().PadLeft(count, '0');
                    break;
            }
            return str;
        }
        /// <summary>
        /// Same mapping as getLatParam, read from the longitude fields.
        /// </summary>
        private string getLonParam(string s, int count)
        {
            string str = "";
            switch (s)
            {
                case "D":
                    str = System.Math.Abs(DEG_LON).ToString().PadLeft(count, '0');
                    break;
                case "M":
                    str = System.Math.Abs(MIN_LON).ToString().PadLeft(count, '0');
                    break;
                case "S":
                    str = System.Math.Abs(SEC_LON).ToString().PadLeft(count, '0');
                    break;
                case "d":
                    str = ((int)System.Math.Round(System.Math.Abs(System.Math.Round(this.decDEG_LON, count)) * System.Math.Pow(10, count))).ToString().PadLeft(count, '0');
                    break;
                case "m":
                    str = ((int)System.Math.Round(System.Math.Abs(System.Math.Round(this.decMIN_LON, count)) * System.Math.Pow(10, count))).ToString().PadLeft(count, '0');
                    break;
                case "s":
                    str = ((int)System.Math.Round(System.Math.Abs(System.Math.Round(this.decSEC_LON, count)) * System.Math.Pow(10, count))).ToString().PadLeft(count, '0');
                    break;
            }
            return str;
        }
        /// <summary>
        /// Builds the run a field is replaced as, e.g. "m" twice gives "mm".
        /// </summary>
        private string rept(string str, int times)
        {
            string repeated = "";
            for (int i = 0; i < times; i++)
            {
                repeated += str;
            }
            return repeated;
        }



        /// <summary>
        /// A point exactly on the radius counts as inside, since only a greater distance returns
        /// false.
        /// </summary>
        public bool IsInCircle(GeoPoint center, double radiusinNM)
        {
            if (this.distance(center) > radiusinNM)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Even-odd ray test on plain latitude and longitude: each edge crossed toggles the result,
        /// and the polygon is closed from the last vertex back to the first. Fewer than three
        /// vertices return false.
        /// </summary>
        public bool IsInPolygon(List<GeoPoint> polygon)
        {
            if (polygon.Count < 3)
            {
                return false;
            }
            bool result = false;
            int j = 0;
            // i starts at the last vertex and j at the first, so the first edge tested is the
            // closing one; after each pass i takes j's old index.
            int i = polygon.Count - 1;

            double lonOffsetFromDateLine = calculateLonOffsetFromDateLine(polygon);
            // The point gets the same offset as the vertices, so all stay on one side of the date
            // line.
            double pLon = this.LON < 0 ? this.LON + lonOffsetFromDateLine : this.LON;
            foreach (var polyPoint in polygon)
            {
                double iLat = polyPoint.getLAT();
                double iLon = polyPoint.getLON();
                double jLat = polygon[i].getLAT();
                double jLon = polygon[i].getLON();

                iLon = iLon < 0 ? iLon + lonOffsetFromDateLine : iLon;
                jLon = jLon < 0 ? jLon + lonOffsetFromDateLine : jLon;

                // The latitude test runs first and needs the edge's two latitudes to differ, which
                // keeps the division in isPointRightFromPolyLine off zero; its half-open range
                // counts a vertex on the point's latitude once, not twice.
                if (isPointLatitudeBetweenPolyLine(jLat, iLat, this.LAT)
                && isPointRightFromPolyLine(jLat, jLon, iLat, iLon, LAT, pLon))
                {
                    result = !result;
                }
                i = j;
                j++;
            }

            return result;
        }

        /// <summary>
        /// A longitude span over 180 degrees is taken as crossing the date line, and negative
        /// longitudes then get +360: vertices 170 and -170 become 170 and 190, and a point at -175
        /// becomes 185, between them.
        /// </summary>
        private double calculateLonOffsetFromDateLine(List<GeoPoint> polygon)
        {
            double lonOffsetFromDateLine = 0;
            double maxLon = polygon.Max(x => x.getLON());
            if (System.Math.Abs(polygon.Min(x => x.getLON()) - maxLon) > 180)
            {
                lonOffsetFromDateLine = 360;
            }

            return lonOffsetFromDateLine;
        }

        private bool isPointLatitudeBetweenPolyLine(double polyLinePoint1Lat, double polyLinePoint2Lat, double poiLat)
        {
            // For ends 10 and 20 in either order, 10 passes and 20 fails.
            return (polyLinePoint2Lat <= poiLat && poiLat < polyLinePoint1Lat) || (polyLinePoint1Lat <= poiLat && poiLat < polyLinePoint2Lat);
        }

        private bool isPointRightFromPolyLine(double polyLinePoint1Lat, double polyLinePoint1Lon, double polyLinePoint2Lat, double polyLinePoint2Lon, double poiLat, double poiLon)
        {
            // Interpolates the edge's longitude at poiLat and is true when the point lies at a
            // smaller longitude: for an edge from (0, 10) to (10, 20), poiLat 5 gives 15, so
            // poiLon 12 returns true.
            return poiLon < (polyLinePoint1Lon - polyLinePoint2Lon) * (poiLat - polyLinePoint2Lat) / (polyLinePoint1Lat - polyLinePoint2Lat) + polyLinePoint2Lon;
        }

        public override string ToString()
        {
            // Uses the current culture's number format, so the decimal separator can be a comma
            // beside the " , " separator.
            return this.LAT.ToString()+" , "+this.LON.ToString();
        }
    }
}
