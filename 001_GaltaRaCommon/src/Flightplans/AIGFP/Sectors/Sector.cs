/*
 * Divides the globe into a 256 by 384 grid of latitude and longitude sectors and maps flight legs
 * onto it. The static ID functions turn a coordinate into grid indices, and BuildSectors builds
 * the matching bounding boxes indexed [latitude ID, longitude ID]. The leg methods walk each route
 * segment, bisecting along it to find where it passes into the next sector. BuildSectorCrossings
 * turns those points into timed SectorCrossing entries, while the BuildSectorCrossingPoints
 * overloads return the points themselves. Per-sector crossings are collected with AddCrossing and
 * then frozen into the Crossings array by convertListToArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GaltaRa.Common.FlightSimulator.Flightplans;
using GaltaRa.Databases.Airports;
using GaltaRa.Utilities.General;
using GaltaRa.Common.Logger;

namespace GaltaRa.Common.Flightplans.AIGFP.Sectors
{
    public class Sector
    {
        public double North;
        public double South;
        public double West;
        public double East;
        public int LatitudeID;
        public int LongitudeID;
        public SectorCrossing[] Crossings;
        /// <summary>
        /// Holds crossings only until convertListToArray runs, which sets it to null; calling
        /// AddCrossing after that throws a NullReferenceException.
        /// </summary>
        List<SectorCrossing> CrossingsList = new List<SectorCrossing>();

        /// <summary>
        /// Calculates sector ID relative to the latitude
        /// </summary>
        /// <param name="latitude"></param>
        /// <returns></returns>
        public static UInt16 CalculateLatID(double latitude)
        {
            // Equivalent to (90 - latitude) * 256 / 180, so each band is 0.703125 degrees and ID 0
            // starts at the North Pole. Latitude 51.5 gives 38.5 / 0.703125 = 54.76, truncated to
            // 54. Latitude 0 gives 128, and -90 gives 256, which the modulo wraps to 0.
            return (UInt16)(((Math.PI / 2.0) - (latitude * (Math.PI / 180.0))) * 256 / Math.PI % 256);
        }

        /// <summary>
        /// Calculates sector ID relative to the longitude
        /// </summary>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public static UInt16 CalculateLonID(double longitude)
        {
            // Equivalent to (180 + longitude) * 384 / 360, so each band is 0.9375 degrees starting
            // at -180. Longitude 10 gives 190 / 0.9375 = 202.67, truncated to 202, and +180 wraps
            // to 0 like -180.
            return (UInt16)((Math.PI + (longitude * (Math.PI / 180.0))) * 384.0 / (Math.PI * 2.0) % 384);
        }

        /// <summary>
        /// Returns the amount of Latitude sections available
        /// </summary>
        /// <returns></returns>
        public static int Count_LatSectors()
        {
            // Must match the 256 used in CalculateLatID and the LatSize in BuildSectors (180 / 256
            // = 0.703125).
            return 256;
        }

        /// <summary>
        /// Returns the amount of Longitude sections available
        /// </summary>
        /// <returns></returns>
        public static int Count_LonSectors()
        {
            // Must match the 384 used in CalculateLonID and the LonSize in BuildSectors (360 / 384
            // = 0.9375).
            return 384;
        }

        /// <summary>
        /// Build array of all sectors availbe
        /// </summary>
        /// <returns></returns>
        public static Sector[,] BuildSectors()
        {
            // These sizes make each box line up with the IDs from CalculateLatID and
            // CalculateLonID: latitude ID 54 spans 52.03125 down to 51.328125, which contains
            // 51.5, and longitude ID 202 spans 9.375 to 10.3125, which contains 10.
            double LonSize = 0.9375;
            double LatSize = 0.703125;

            Sector[,] bSectors = new Sector[Count_LatSectors(), Count_LonSectors()];

            for (int lon = 0; lon < Count_LonSectors(); ++lon)
            {
                double West = -180 + (lon * LonSize);
                
                for (int lat = 0; lat < Count_LatSectors(); ++lat)
                {
                    // Rows run north to south, so row 0 has North = 90 and the last row, 255, ends
                    // at South = -90.
                    double North = 90 - (lat * LatSize);

                    // Edges come from integer multiples of sizes that are exact in binary, so the
                    // South of one row equals the North of the next exactly.
                    Sector s = new Sector
                    {
                        North = North,
                        South = North - LatSize,
                        West = West,
                        East = West + LonSize,
                        LatitudeID = lat,
                        LongitudeID = lon
                    };

                    // Stored as [lat, lon], latitude first, even though the loops run with
                    // longitude outermost.
                    bSectors[lat, lon] = s;
                }
            }

            return bSectors;
        }


        /// <summary>
        /// Build Sector Crossings by leg
        /// </summary>
        /// <param name="leg"></param>
        /// <returns></returns>
        public static List<SectorCrossing> BuildSectorCrossings(Leg leg)
        {
            List<Location> Locations = new List<Location>();
            List<SectorCrossing> BSCs = new List<SectorCrossing>();

            double distance = leg.Route.getDistance();

            int leg_kts = 250;
            try
            {
                // Gives the average speed in distance units per hour over the whole leg: a
                // distance of 600 over 120 minutes gives 300. A zero flight time makes the
                // quotient infinite or NaN, Convert.ToInt32 then throws, and the catch keeps the
                // default of 250.
                leg_kts = Convert.ToInt32(Math.Floor(distance / (leg.Flighttime_Total_Minutes / 60.0)));
            }
            catch
            {
                leg_kts = 250;
            }

            try
            {
                // Each pair of consecutive waypoints forms a segment, and only a segment's start
                // point is added. The route's final waypoint itself is therefore never added, and
                // a route with fewer than two waypoints yields no points.
                for (int i = 0; i < leg.Route.Waypoints.Count - 1; i++)
                {
                    GeoPoint P1 = leg.Route.Waypoints[i].Location;
                    GeoPoint P2 = leg.Route.Waypoints[i + 1].Location;

                    Location l1 = Location.LocationBuilder(P1.getLAT(), P1.getLON(), P1.getELEV());
                    Location l2 = Location.LocationBuilder(P2.getLAT(), P2.getLON(), P2.getELEV());


                    int L1_LatID = Sector.CalculateLatID(l1.Latitude);
                    int L1_LonID = Sector.CalculateLonID(l1.Longitude);

                    int L2_LatID = Sector.CalculateLatID(l2.Latitude);
                    int L2_LonID = Sector.CalculateLonID(l2.Longitude);

                    // A segment lying inside one sector contributes just its start point (the else
                    // branch); otherwise the walk below adds the start and then one point just
                    // past each boundary it crosses.
                    if (L1_LatID != L2_LatID || L1_LonID != L2_LonID)
                    {
                        Location P1_2 = l1;

                        L1_LatID = Sector.CalculateLatID(P1_2.Latitude);
                        L1_LonID = Sector.CalculateLonID(P1_2.Longitude);

                        L2_LatID = Sector.CalculateLatID(l2.Latitude);
                        L2_LonID = Sector.CalculateLonID(l2.Longitude);

                        double minDistance = 0;
                        double maxDistance = 80;
                        double intermediateDistance = 0;

                        int tLatID = -1;
                        int tLonID = -1;

                        bool loop = true;

                        // The segment's start is recorded before any boundary point, which is what
                        // makes the first point of the first segment the departure.
                        Locations.Add(P1_2);
                        while (loop)
                        {
                            minDistance = 0;
                            maxDistance = P1_2.Distance(l2);

                            // Bisection keeps minDistance inside the current sector and
                            // maxDistance outside it, halving the gap until it is at most 0.1 in
                            // the units Distance returns. For a 40-unit remainder, this takes nine
                            // halvings.
                            while (minDistance < maxDistance - 0.1)
                            {
                                intermediateDistance = (minDistance + maxDistance) / 2.0;

                                Location T = P1_2.IntermediateLocation(l2, intermediateDistance);

                                tLatID = Sector.CalculateLatID(T.Latitude);
                                tLonID = Sector.CalculateLonID(T.Longitude);

                                if (tLatID == L1_LatID && tLonID == L1_LonID)
                                {
                                    minDistance = intermediateDistance;
                                }
                                else
                                {
                                    maxDistance = intermediateDistance;
                                }
                            }

                            // Stepping to maxDistance rather than minDistance lands just over the
                            // boundary, so the new point's IDs belong to the next sector and the
                            // next pass starts from there.
                            P1_2 = P1_2.IntermediateLocation(l2, maxDistance);

                            L1_LatID = Sector.CalculateLatID(P1_2.Latitude);
                            L1_LonID = Sector.CalculateLonID(P1_2.Longitude);
                            Locations.Add(P1_2);

                            UInt16 tLatID2 = Sector.CalculateLatID(Locations.Last().Latitude);
                            UInt16 tLonID2 = Sector.CalculateLonID(Locations.Last().Longitude);

                            // The walk stops once it reaches the end waypoint's sector, or when
                            // the step just taken was shorter than 0.1.
                            if (L2_LatID == L1_LatID && L2_LonID == L1_LonID)
                            {
                                loop = false;
                            }
                            else if (maxDistance < 0.1)
                            {
                                loop = false;
                            }
                        }
                    }
                    else
                    {
                        Locations.Add(l1);

                    }

                }

                // localInbound is the running clock in minutes; it starts at the scheduled
                // departure and is advanced to each crossing's Outbound.
                int localInbound = leg.STD.MinutesTotal;

                for (int i = 0; i < Locations.Count; i++)
                {
                    SectorCrossing BSC = new SectorCrossing()
                    {
                        Leg = leg
                    };

                    #region Inbound & Outbound
                    // The first point, the departure, is entered at the previous flight's
                    // scheduled arrival. This needs Flight_Prevoius; if reading it fails, the
                    // catch below runs before any crossing is added, and the list comes back
                    // empty.
                    if (i == 0)
                        // First Crossing
                        BSC.Inbound = leg.Flight_Prevoius.STA.MinutesTotal;
                    else
                        BSC.Inbound = localInbound;

                    // The last point's Outbound is the later of the leg's STA and the running
                    // clock, so when STA falls before the computed time, the computed time is
                    // kept.
                    if (i == Locations.Count - 1)
                    {
                        // Last Crossing
                        if (leg.STA.MinutesTotal < localInbound)
                        {
                            BSC.Outbound = localInbound;
                        }
                        else
                            BSC.Outbound = leg.STA.MinutesTotal;
                    }
                    else
                    {
                        // Adds the travel time to the next point (distance / leg_kts hours, times
                        // 60) and wraps the sum by the schedule's Rotation. With an inbound of
                        // 1435, 50 units at 300 per hour (10 minutes) and a Rotation of 1440, the
                        // sum 1445 wraps to 5.
                        BSC.Outbound = Convert.ToInt32(TimeSpan.FromMinutes(Convert.ToInt32((localInbound + ((Locations[i].Distance(Locations[i + 1])) / leg_kts) * 60) % leg.STD.Rotation)).TotalMinutes);

                        localInbound = BSC.Outbound;
                    }

                    #endregion

                    // Each entry takes the sector of its own point; because every point after the
                    // start lies just past a boundary, consecutive entries name consecutive
                    // sectors.
                    BSC.LatID = CalculateLatID(Locations[i].Latitude);
                    BSC.LonID = CalculateLonID(Locations[i].Longitude);

                    BSCs.Add(BSC);
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged, and the crossings built before it are still returned, so
                // callers can receive a partial or empty list rather than an exception.
                CommonLogger.logStackTrace("Unable to create SecorScrossing for: " + leg + " (" + leg.Aircraft.Registration + ")");
                CommonLogger.logStackTrace(ex.Message);
                CommonLogger.logStackTrace(ex.StackTrace);
            }

            return BSCs;
        }

        /// <summary>
        /// Returns a list of Locations at which the Leg "leg" will cross sector boundaries.
        /// If the Array is not empty, the first Location is always the location of destination A
        /// </summary>
        /// <param name="leg"></param>
        /// <returns></returns>
        public static List<Location> BuildSectorCrossingPoints(Leg leg)
        {
            List<Location> Locations = new List<Location>();
            List<SectorCrossing> BSCs = new List<SectorCrossing>();

            double distance = leg.Route.getDistance();

            int leg_kts = 250;
            try
            {
                // Uses the same speed estimate and the same fallback of 250 as
                // BuildSectorCrossings.
                leg_kts = Convert.ToInt32(Math.Floor(distance / (leg.Flighttime_Total_Minutes / 60.0)));
            }
            catch
            {
                leg_kts = 250;
            }

            try
            {
                // The boundary walk matches BuildSectorCrossings, so the returned points line up
                // one to one with the crossings that method produces for the same leg.
                for (int i = 0; i < leg.Route.Waypoints.Count - 1; i++)
                {
                    GeoPoint P1 = leg.Route.Waypoints[i].Location;
                    GeoPoint P2 = leg.Route.Waypoints[i + 1].Location;

                    Location l1 = Location.LocationBuilder(P1.getLAT(), P1.getLON(), P1.getELEV());
                    Location l2 = Location.LocationBuilder(P2.getLAT(), P2.getLON(), P2.getELEV());


                    int L1_LatID = Sector.CalculateLatID(l1.Latitude);
                    int L1_LonID = Sector.CalculateLonID(l1.Longitude);

                    int L2_LatID = Sector.CalculateLatID(l2.Latitude);
                    int L2_LonID = Sector.CalculateLonID(l2.Longitude);

                    if (L1_LatID != L2_LatID || L1_LonID != L2_LonID)
                    {
                        Location P1_2 = l1;

                        L1_LatID = Sector.CalculateLatID(P1_2.Latitude);
                        L1_LonID = Sector.CalculateLonID(P1_2.Longitude);

                        L2_LatID = Sector.CalculateLatID(l2.Latitude);
                        L2_LonID = Sector.CalculateLonID(l2.Longitude);

                        double minDistance = 0;
                        double maxDistance = 80;
                        double intermediateDistance = 0;

                        int tLatID = -1;
                        int tLonID = -1;

                        bool loop = true;

                        Locations.Add(P1_2);
                        while (loop)
                        {
                            minDistance = 0;
                            // Each pass measures from the current point, so the search range
                            // shrinks as the walk moves toward l2.
                            maxDistance = P1_2.Distance(l2);

                            while (minDistance < maxDistance - 0.1)
                            {
                                intermediateDistance = (minDistance + maxDistance) / 2.0;

                                Location T = P1_2.IntermediateLocation(l2, intermediateDistance);

                                tLatID = Sector.CalculateLatID(T.Latitude);
                                tLonID = Sector.CalculateLonID(T.Longitude);

                                if (tLatID == L1_LatID && tLonID == L1_LonID)
                                {
                                    minDistance = intermediateDistance;
                                }
                                else
                                {
                                    maxDistance = intermediateDistance;
                                }
                            }

                            P1_2 = P1_2.IntermediateLocation(l2, maxDistance);

                            L1_LatID = Sector.CalculateLatID(P1_2.Latitude);
                            L1_LonID = Sector.CalculateLonID(P1_2.Longitude);
                            // Each added point lies within 0.1 units past the boundary it crossed.
                            Locations.Add(P1_2);

                            UInt16 tLatID2 = Sector.CalculateLatID(Locations.Last().Latitude);
                            UInt16 tLonID2 = Sector.CalculateLonID(Locations.Last().Longitude);

                            if (L2_LatID == L1_LatID && L2_LonID == L1_LonID)
                            {
                                loop = false;
                            }
                            else if (maxDistance < 0.1)
                            {
                                loop = false;
                            }
                        }
                    }
                    else
                    {
                        Locations.Add(l1);

                    }

                }

                int localInbound = leg.STD.MinutesTotal;

                for (int i = 0; i < Locations.Count; i++)
                {
                    SectorCrossing BSC = new SectorCrossing()
                    {
                        Leg = leg
                    };

                    #region Inbound & Outbound
                    // If the previous flight cannot be read, this line fails, but the points are
                    // already complete, so the catch logs the failure and the full point list is
                    // still returned.
                    if (i == 0)
                        // First Crossing
                        BSC.Inbound = leg.Flight_Prevoius.STA.MinutesTotal;
                    else
                        BSC.Inbound = localInbound;

                    if (i == Locations.Count - 1)
                    {
                        // Last Crossing
                        if (leg.STA.MinutesTotal < localInbound)
                        {
                            BSC.Outbound = localInbound;
                        }
                        else
                            BSC.Outbound = leg.STA.MinutesTotal;
                    }
                    else
                    {
                        BSC.Outbound = Convert.ToInt32(TimeSpan.FromMinutes(Convert.ToInt32((localInbound + ((Locations[i].Distance(Locations[i + 1])) / leg_kts) * 60) % leg.STD.Rotation)).TotalMinutes);

                        localInbound = BSC.Outbound;
                    }

                    #endregion

                    BSC.LatID = CalculateLatID(Locations[i].Latitude);
                    BSC.LonID = CalculateLonID(Locations[i].Longitude);

                    BSCs.Add(BSC);
                }

            }
            catch (Exception ex)
            {
                CommonLogger.logStackTrace("Unable to create SecorScrossing for: " + leg + " (" + leg.Aircraft.Registration + ")");
                CommonLogger.logStackTrace(ex.Message);
                CommonLogger.logStackTrace(ex.StackTrace);
            }

            // Returns the points, not the crossings; the first point is the departure because each
            // segment adds its start before any boundary point.
            return Locations;
        }

        /// <summary>
        /// Returns a list of Locations at which the Leg "leg" will cross sector boundaries.
        /// If the Array is not empty, the first Location is always the location of destination A
        /// The starting time is set by "entryTime", only limited by the speed associated with the leg as well as routing distance
        /// </summary>
        /// <param name="leg"></param>
        /// <param name="entryTime">time of arrival (in minutes total)</param>
        /// <returns></returns>
        public static List<Location> BuildSectorCrossingPoints(Leg leg, int entryTime)
        {
            List<Location> Locations = new List<Location>();
            List<SectorCrossing> BSCs = new List<SectorCrossing>();

            double distance = leg.Route.getDistance();

            int leg_kts = 250;
            try
            {
                // The leg's average speed is still computed here, so entryTime shifts the first
                // inbound time but not the pace between points.
                leg_kts = Convert.ToInt32(Math.Floor(distance / (leg.Flighttime_Total_Minutes / 60.0)));
            }
            catch
            {
                leg_kts = 250;
            }

            try
            {
                for (int i = 0; i < leg.Route.Waypoints.Count - 1; i++)
                {
                    GeoPoint P1 = leg.Route.Waypoints[i].Location;
                    GeoPoint P2 = leg.Route.Waypoints[i + 1].Location;

                    Location l1 = Location.LocationBuilder(P1.getLAT(), P1.getLON(), P1.getELEV());
                    Location l2 = Location.LocationBuilder(P2.getLAT(), P2.getLON(), P2.getELEV());


                    int L1_LatID = Sector.CalculateLatID(l1.Latitude);
                    int L1_LonID = Sector.CalculateLonID(l1.Longitude);

                    int L2_LatID = Sector.CalculateLatID(l2.Latitude);
                    int L2_LonID = Sector.CalculateLonID(l2.Longitude);

                    if (L1_LatID != L2_LatID || L1_LonID != L2_LonID)
                    {
                        Location P1_2 = l1;

                        L1_LatID = Sector.CalculateLatID(P1_2.Latitude);
                        L1_LonID = Sector.CalculateLonID(P1_2.Longitude);

                        L2_LatID = Sector.CalculateLatID(l2.Latitude);
                        L2_LonID = Sector.CalculateLonID(l2.Longitude);

                        double minDistance = 0;
                        double maxDistance = 80;
                        double intermediateDistance = 0;

                        int tLatID = -1;
                        int tLonID = -1;

                        bool loop = true;

                        Locations.Add(P1_2);
                        while (loop)
                        {
                            minDistance = 0;
                            maxDistance = P1_2.Distance(l2);

                            while (minDistance < maxDistance - 0.1)
                            {
                                intermediateDistance = (minDistance + maxDistance) / 2.0;

                                Location T = P1_2.IntermediateLocation(l2, intermediateDistance);

                                tLatID = Sector.CalculateLatID(T.Latitude);
                                tLonID = Sector.CalculateLonID(T.Longitude);

                                if (tLatID == L1_LatID && tLonID == L1_LonID)
                                {
                                    minDistance = intermediateDistance;
                                }
                                else
                                {
                                    maxDistance = intermediateDistance;
                                }
                            }

                            P1_2 = P1_2.IntermediateLocation(l2, maxDistance);

                            L1_LatID = Sector.CalculateLatID(P1_2.Latitude);
                            L1_LonID = Sector.CalculateLonID(P1_2.Longitude);
                            Locations.Add(P1_2);

                            UInt16 tLatID2 = Sector.CalculateLatID(Locations.Last().Latitude);
                            UInt16 tLonID2 = Sector.CalculateLonID(Locations.Last().Longitude);

                            if (L2_LatID == L1_LatID && L2_LonID == L1_LonID)
                            {
                                loop = false;
                            }
                            else if (maxDistance < 0.1)
                            {
                                loop = false;
                            }
                        }
                    }
                    else
                    {
                        Locations.Add(l1);

                    }

                }

                // Later points are timed from the leg's STD, not from entryTime; entryTime only
                // sets the first entry's Inbound.
                int localInbound = leg.STD.MinutesTotal;

                for (int i = 0; i < Locations.Count; i++)
                {
                    SectorCrossing BSC = new SectorCrossing()
                    {
                        Leg = leg
                    };

                    #region Inbound & Outbound
                    // Unlike the other two methods, the first entry uses the caller's entryTime,
                    // so no previous flight is needed.
                    if (i == 0)
                        BSC.Inbound = entryTime;
                    else
                        BSC.Inbound = localInbound;

                    if (i == Locations.Count - 1)
                    {
                        // Last Crossing
                        if (leg.STA.MinutesTotal < localInbound)
                        {
                            BSC.Outbound = localInbound;
                        }
                        else
                            BSC.Outbound = leg.STA.MinutesTotal;
                    }
                    else
                    {
                        // Wraps by leg.STD.Rotation as elsewhere. A Rotation of zero makes the
                        // modulo NaN, Convert.ToInt32 then throws, and the catch below logs the
                        // failure.
                        BSC.Outbound = Convert.ToInt32(TimeSpan.FromMinutes(Convert.ToInt32((localInbound + ((Locations[i].Distance(Locations[i + 1])) / leg_kts) * 60) % leg.STD.Rotation)).TotalMinutes);

                        localInbound = BSC.Outbound;
                    }

                    #endregion

                    BSC.LatID = CalculateLatID(Locations[i].Latitude);
                    BSC.LonID = CalculateLonID(Locations[i].Longitude);

                    BSCs.Add(BSC);
                }

            }
            catch (Exception ex)
            {
                CommonLogger.logStackTrace("Unable to create SecorScrossing for: " + leg + " (" + leg.Aircraft.Registration + ")");
                CommonLogger.logStackTrace(ex.Message);
                CommonLogger.logStackTrace(ex.StackTrace);
            }

            // Returns the boundary points even when timing failed, because the walk completes
            // before any timing is done.
            return Locations;
        }

        /// <summary>
        /// Appends without checking for duplicates, so adding the same crossing twice lists it
        /// twice in Crossings.
        /// </summary>
        public void AddCrossing(SectorCrossing sc)
        {
            CrossingsList.Add(sc);
        }

        /// <summary>
        /// Copies the collected crossings into Crossings and then nulls the list; a second call
        /// throws, because CrossingsList is then null.
        /// </summary>
        public void convertListToArray()
        {
            Crossings = CrossingsList.ToArray();

            CrossingsList.Clear();
            CrossingsList = null;
        }


        public override string ToString()
        {
            // Crossings stays null until convertListToArray has run, so calling this earlier
            // throws a NullReferenceException.
            return "Sector (Lat:" + LatitudeID.ToString() + " Lon:" + LongitudeID.ToString() + ") Crossings:" + Crossings.Length.ToString();
        }
    }
}
