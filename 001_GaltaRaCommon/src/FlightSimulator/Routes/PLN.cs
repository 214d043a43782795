/*
 * Gives a flight-plan file typed access and route geometry on top of PLNFile. It can load a plan
 * from a path, or build one from an AI route with its first and last points marked as airports and
 * each point's coordinates in sexagesimal form. getDistance sums the legs between consecutive
 * waypoints. PositionInFlightPlan recomputes those legs to turn a fraction of that total into a
 * fractional waypoint index. GetPath rebuilds the file path from the Directory and Name that the
 * path constructor sets.
 */
using GaltaRa.Common.Flightplans.AIGFP.LANVORARoute;
using GaltaRa.Common.Flightplans.Database;
using GaltaRa.Common.Flightplans.Enum;
using GaltaRa.Utilities.General;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace GaltaRa.Common.FlightSimulator.Routes
{
    public class PLN : PLNFile
    {
        /// <summary>
        /// IFR, VFR...
        /// </summary>
        public FlightRule FPType
        {
            // Any stored text other than exactly "VFR" reads as IFR, including null or lowercase
            // "vfr".
            get { if (base.FPType == "VFR") return FlightRule.VFR; else return FlightRule.IFR; }
            set
            {
                // Only VFR and IFR write the underlying string; any other FlightRule value leaves
                // it as it was.
                switch (value)
                {
                    case FlightRule.VFR: base.FPType = "VFR"; break;
                    case FlightRule.IFR: base.FPType = "IFR"; break;
                }
            }
        }

        public PLN() { }
        public PLN(string location)
        {
            // The name is kept without its extension, which GetPath puts back.
            base.Name = System.IO.Path.GetFileNameWithoutExtension(location);
            // Directory comes from the full path so GetPath can recombine it with Name, and both
            // are set before Read runs on the same location.
            base.Directory = new System.IO.FileInfo(location).DirectoryName;

            Read(location);
        }
        public PLN(LANVORARouteFile aigroute)
        {
            // For example, route R1 with a cruise altitude of 35000 gets the name "R1_35000".
            base.Name = aigroute.Name + "_" + aigroute.CruiseAlt.ToString();

            var fpType = aigroute.FlightRule;

            // A rule string other than exactly "IFR" or "VFR", such as lowercase "ifr", assigns
            // nothing and leaves FPType untouched.
            switch (fpType)
            {
                case "IFR": FPType = FlightRule.IFR; break;
                case "VFR": FPType = FlightRule.VFR; break;
            }
            CruisingAlt = aigroute.CruiseAlt;

            for (var i = 0; i < aigroute.Waypoints.Count; i++)
            {
                var wp = new ATCWaypoint();
                wp.ID = aigroute.Waypoints[i].ID;

                // Coordinates are formatted with the invariant culture so GeoPoint receives text
                // with a point as the decimal separator, whatever the machine's locale.
                var geo = new GeoPoint(
                   aigroute.Waypoints[i].Latitude.ToString(CultureInfo.InvariantCulture),
                   aigroute.Waypoints[i].Longitude.ToString(CultureInfo.InvariantCulture),
                   aigroute.Waypoints[i].Altitude.ToString(CultureInfo.InvariantCulture));

                wp.WorldPosition = new ATCWaypoint_Position()
                {
                    Elev = geo.getELEV(),
                    Lat = GaltaRa.Utilities.Converter.GeoConverter.LatitudeFromDecimalToSexagesimal(geo.getLAT()),
                    Lon = GaltaRa.Utilities.Converter.GeoConverter.LongitudeFromDecimalToSexagesimal(geo.getLON())
                };

                // The first and last points become airport waypoints with their ID as the ICAO
                // ident, and every point between becomes a user waypoint. A route with a single
                // point makes that point an airport.
                if (i == 0 || i == aigroute.Waypoints.Count - 1)
                {
                    wp.Type = ATCWaypointType.Airport;
                    wp.ICAO = new ATCWaypoint_ICAO() { Ident = aigroute.Waypoints[i].ID };
                }
                else
                {
                    wp.Type = ATCWaypointType.User;
                }
                this.Waypoints.Add(wp);
            }
        }

        /// <summary>
        /// Zero or one waypoint gives 0, and the result is in whatever unit GeoPoint.distance
        /// returns.
        /// </summary>
        public double getDistance()
        {
            List<GeoPoint> route = new List<GeoPoint>();
            double distance = 0;

            foreach (var item in this.Waypoints)
            {
                var point = new GeoPoint(item.WorldPosition.Lat, item.WorldPosition.Lon, item.WorldPosition.Elev.ToString());
                route.Add(point);
            }

            for (int i = 0; i < route.Count - 1; i++)
            {
                distance += route[i].distance(route[i + 1]);
            }
            return distance;
        }
        /// <summary>
        /// Example: legs of 10 and 30 with totalpercent 0.5 give a target of 20. Leg 0 is passed
        /// (sum 10), and leg 1 would reach 40, so the result is 1 + 10/30 ≈ 1.33. A fraction of 1.0
        /// reaches the total exactly on the last leg and returns Count - 1. A target beyond the
        /// total, or fewer than two waypoints, returns 0.
        /// </summary>
        public double PositionInFlightPlan(double totalpercent)
        {
            double distance = getDistance() * totalpercent;
            double result = 0;
            List<GeoPoint> route = new List<GeoPoint>();
            double sum = 0;

            foreach (var item in this.Waypoints)
            {
                var point = new GeoPoint(item.WorldPosition.Lat, item.WorldPosition.Lon, item.WorldPosition.Elev.ToString());
                route.Add(point);
            }
            for (int i = 0; i < route.Count - 1; i++)
            {
                double temp = route[i].distance(route[i + 1]);
                // The strict less-than means a target landing exactly on the end of leg i takes
                // the else branch and returns i + 1.
                if (sum + temp < distance)
                {
                    sum += temp;
                }
                else
                {
                    result += i;
                    double remaining = distance - sum;
                    result += (remaining / temp);
                    break;
                }
            }
            return result;
        }

        public string GetPath()
        {
            // Needs Directory to be set, as the path constructor does; a null Directory makes
            // Path.Combine throw ArgumentNullException.
            return System.IO.Path.Combine(Directory, Name + ".pln");
        }

        public override string ToString()
        {
            // For example, Name "R1_35000", a cruising altitude of 35000 and IFR give "R1_35000 -
            // Alt: 35000ft (IFR)".
            return this.Name + " - Alt: " + CruisingAlt.ToString() + "ft (" + FPType.ToString() + ")";
        }
    }
}
