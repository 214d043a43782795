/*
 * Builds a one-week rotation of legs for every aircraft registration in a flight plan, drawing on
 * pools of candidate flights attached to each registration. Both Generate overloads copy each
 * variation into a fresh plan and pass it to GenerateRegistrations. For each registration, that
 * method walks seven days: it samples candidate flights by their Possibility, filters them by
 * distance from the aircraft's current airport, picks one, builds or reuses its route, and times
 * it with calculateLocalDepartureTime. One registration's state carries across the days: current
 * airport, last local landing time, whether it sits at its home base, and progress through a
 * multi-stop trip. Accepted legs are chained, and the last leg is linked back to the first so the
 * week repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRa.Common.Aviation;
using GaltaRa.Common.Aviation.ATC;
using GaltaRa.Common.Aviation.Airports;
using GaltaRa.Common.Flightplans.AIGFP.LANVORARoute;
using GaltaRa.Common.Flightplans.AIGFP.Sectors;
using GaltaRa.Utilities.General;
using GaltaRa.Utilities.FlightSimulator;
using GaltaRa.Common.FlightSimulator.Flightplans;
using GaltaRa.Common.FlightSimulator.Times;
using GaltaRa.TrafficTools.Aviation.FlightSimulator;

namespace GaltaRa.Common.Flightplans.AIGFP
{
    /// <summary>
    /// The class holds no state. All randomness comes from the Random passed in, so a Random with a
    /// fixed seed repeats the same draws for the same input.
    /// </summary>
    public static class DynFP2FlightplanGenerator
    {
        /// <summary>
        /// Only variations that survive the title filter are copied into the new plan, each with
        /// its title, database entry, fltsim and category, and their registrations are regenerated.
        /// A failure inside one variation is logged with its message and stack trace and the loop
        /// moves on, so one bad variation does not stop the others.
        /// </summary>
        public static Flightplan_Installed Generate(Flightplan_Installed source, Random random)
        {
            Flightplan_Installed fp = new Flightplan_Installed();
            // Week bounds from today's date, used only by the special-event filter below.
            DateTime now = DateTime.Today;
            DateTime monday = now.AddDays(-1 * (((int)now.DayOfWeek) - 1));
            DateTime sunday = monday.AddDays(6);
            List<DynFP_SpecialEvent> list_specialEvents = new List<DynFP_SpecialEvent>();
            if (source.DBEntry != null)
            {
                list_specialEvents = list_specialEvents.Where(n => n.IsInWeek(monday, sunday) && n.FPTypes.Contains(source.DBEntry.Type)).ToList();
            }
            // A variation whose title contains "NO PAINT" or "NO MODEL" anywhere (case-sensitive)
            // gets no counterpart in the returned plan. The Cast throws if any variation is not a
            // Variation_Installed.
            foreach (Variation_Installed v_source in source.Schedule.Variations.Cast<Variation_Installed>().Where(n => !n.Title.Contains("NO PAINT") && !n.Title.Contains("NO MODEL")))
            {
                // The target is created against fp.Schedule, the plan this method returns, and
                // GenerateRegistrations fills its registrations from v_source.
                Variation_Installed v_target = new Variation_Installed(v_source.Title, v_source.DBEntry, v_source.Fltsim, fp.Schedule) { Category = v_source.Category };
                try
                {
                    DynFP2FlightplanGenerator.GenerateRegistrations(v_source, v_target, random, list_specialEvents);
                }
                catch (Exception e)
                {
                    // Logging here and continuing is what keeps the other variations; nothing is
                    // rethrown.
                    Logger.CommonLogger.logStackTrace("Unable to generate DynFP for: " + v_target);
                    Logger.CommonLogger.logStackTrace(e.Message);
                    Logger.CommonLogger.logStackTrace(e.StackTrace);
                }
            }
            return fp;
        }

        /// <summary>
        /// The same conversion for setup plans, built on a fresh FlightplanConfiguration. No
        /// variation is skipped and nothing is caught here, so an exception that escapes
        /// GenerateRegistrations ends the whole call.
        /// </summary>
        public static Flightplan_Setup Generate(Flightplan_Setup source, Random random)
        {
            Flightplan_Setup Target = new Flightplan_Setup(new Configuration.FlightplanConfiguration());
            foreach (Variation_Setup v_source in source.Schedule.Variations.Cast<Variation_Setup>())
            {
                // Each target variation gets its own AircraftSet, titled like the source variation
                // and tied to the new configuration; the category is copied.
                Variation_Setup v_target = new Variation_Setup(v_source.Title, v_source.DBEntry, new Configuration.AircraftSet(v_source.Title, Target.FlightplanConfiguration), Target.Schedule) { Category = v_source.Category };
                // Setup plans always pass an empty special-event list.
                GenerateRegistrations(v_source, v_target, random, new List<DynFP_SpecialEvent>());
            }
            return Target;
        }

        /// <summary>
        /// Fills a new Registration_Schedule under variation with up to a week of legs for each
        /// registration of source. Days run 0 to 6. Within a day, legs are added one per pass until
        /// the day ends by: no candidate left, a leg crossing into the next day, a late landing,
        /// more than ten rejected departure times, or an exception. AP_HomeBase starts as the
        /// registration's home base but moves to each leg's arrival, so in the loop it is the
        /// airport the aircraft stands at; reg.Homebase stays the real base.
        /// </summary>
        static void GenerateRegistrations(Variation source, Variation variation, Random random, List<DynFP_SpecialEvent> events)
        {
            // The roaming range defaults to 500, in whatever unit GeoPoint.distance returns; a
            // non-zero Range on the source's title entry replaces it. The empty catch keeps the
            // default when DBEntry or Title is null.
            int defaultRoamingRange = 500;
            try
            {
                if (source.DBEntry.Title.Range != 0)
                {
                    defaultRoamingRange = source.DBEntry.Title.Range;
                }
            }
            catch { }
            // Every registration must be a Registration_DynamicFP. The Cast throws otherwise, and
            // that exception is not caught in this method.
            foreach (Registration_DynamicFP reg in source.Registrations.Cast<Registration_DynamicFP>())
            {
                // 7*24*60 = 10080 minutes, one week. This matches the seven-day loop and the
                // modulus applied to every time below.
                Registration_Schedule r = new Registration_Schedule(reg.Registration, variation) { Rotation = 7 * 24 * 60, Category = source.Category };
                Airport AP_HomeBase = reg.Homebase;
                Airport AP_CurrentLocation = null;
                // The last accepted landing, in local minutes since the start of the week, kept
                // across days. Starting at 0 means any first departure after week minute 0 is
                // accepted.
                int LastLocalLandingTime = 0;
                // True means the aircraft stands at reg.Homebase; it starts true because
                // AP_HomeBase starts there.
                bool EmergencyExit = true;


                Flight_DynamicFP last_flight = null;

                // Trip state: while AwaitTurnaround is true, tripFlight is the multi-stop flight
                // being flown and tripFlightID the index of its next stop or route. These live
                // outside the day loop, so a trip begun late one day continues the next.
                bool AwaitTurnaround = false;
                TripFlight_DynamicFP tripFlight = null;
                int tripFlightID = 0;
                for (int day = 0; day < 7; day++)
                {
                    // The day's pool holds all five flight kinds whose DaysOfOperation include the
                    // day index 0 to 6.
                    List<Flight_DynamicFP> avaiableFlights = new List<Flight_DynamicFP>();
                    avaiableFlights.AddRange(reg.POIFlights.Where(n => n.DaysOfOperation.Contains(day)));
                    avaiableFlights.AddRange(reg.AirportFlights.Where(n => n.DaysOfOperation.Contains(day)));
                    avaiableFlights.AddRange(reg.RouteFlights.Where(n => n.DaysOfOperation.Contains(day)));
                    avaiableFlights.AddRange(reg.AirportTripFlights.Where(n => n.DaysOfOperation.Contains(day)));
                    avaiableFlights.AddRange(reg.RouteTripFlights.Where(n => n.DaysOfOperation.Contains(day)));

                    // Despite its name, this is the minute offset of this day's midnight from the
                    // start of the week; for example, day 3 gives 3*1440 = 4320.
                    int oneDayInMinutes = day * 24 * 60;

                    // Each flight survives with probability Possibility. NextDouble lies in [0,1),
                    // so 1 always keeps a flight and 0.25 keeps it about one time in four. Every
                    // call draws afresh per flight.
                    List<Flight_DynamicFP> availableFlightsThatDay = avaiableFlights.Where(n => n.Possibility >= random.NextDouble()).ToList();
                    List<Flight_DynamicFP> ConsideredFlights = new List<Flight_DynamicFP>();
                    // Filters by the aircraft's current airport. POI and single-airport flights
                    // must lie within half the roaming range (integer division, so 500 gives 250).
                    // An airport trip's first stop must lie within the full range. Route flights
                    // and route trips must start at the current airport's ID. This first pass only
                    // decides whether the day starts; the loop repeats the sampling and filter.
                    foreach (Flight_DynamicFP currentFlight in availableFlightsThatDay)
                    {
                        if (currentFlight is POIFlight_DynamicFP && AP_HomeBase.Location.distance(new GeoPoint((currentFlight as POIFlight_DynamicFP).POI.Latitude, (currentFlight as POIFlight_DynamicFP).POI.Longitude)) < defaultRoamingRange / 2)
                        {
                            ConsideredFlights.Add(currentFlight);
                        }
                        else if (currentFlight is AirportFlight_DynamicFP && AP_HomeBase.Location.distance(new GeoPoint((currentFlight as AirportFlight_DynamicFP).Airport.Location.getLAT(), (currentFlight as AirportFlight_DynamicFP).Airport.Location.getLON())) < defaultRoamingRange / 2)
                        {
                            ConsideredFlights.Add(currentFlight);
                        }
                        else if (currentFlight is RouteFlight_DynamicFP && (currentFlight as RouteFlight_DynamicFP).LANVORARoute.Waypoints[0].ID == AP_HomeBase.ID)
                        {
                            ConsideredFlights.Add(currentFlight);
                        }
                        else if (currentFlight is AirportTripFlight_DynamicFP && (currentFlight as AirportTripFlight_DynamicFP).DaysOfOperation.Contains(day) && AP_HomeBase.Location.distance(new GeoPoint((currentFlight as AirportTripFlight_DynamicFP).Airports[0].Location.getLAT(), (currentFlight as AirportTripFlight_DynamicFP).Airports[0].Location.getLON())) < defaultRoamingRange)
                        {
                            ConsideredFlights.Add(currentFlight);
                        }
                        else if (currentFlight is RouteTripFlight_DynamicFP && (currentFlight as RouteTripFlight_DynamicFP).Routes[0].Waypoints.First().ID == AP_HomeBase.ID)
                        {
                            ConsideredFlights.Add(currentFlight);
                        }
                    }

                    bool newRound = true;
                    // With nothing to fly at home, the day is skipped. Away from home, a synthetic
                    // flight back to reg.Homebase with the last flight's type joins the day's
                    // pool, so a later pass can bring the aircraft home. last_flight is set
                    // whenever EmergencyExit is false, since both change only on an accepted leg.
                    if (ConsideredFlights.Count == 0)
                    {
                        if (EmergencyExit)
                        {
                            newRound = false;
                        }
                        else
                        {
                            avaiableFlights.Add(new AirportFlight_DynamicFP() { Airport = reg.Homebase, DaysOfOperation = new System.Collections.ObjectModel.ObservableCollection<int>() { day }, Flighttype = last_flight.Flighttype });
                        }
                    }
                    // These reset each day: the count of rejected attempts, and a forced
                    // turnaround. A forced turnaround makes the next departure the last landing
                    // plus a set number of minutes instead of a sampled hour.
                    int turnAroundMinTransfer = 0;
                    bool turnAroundForcedByFlighttype = false;
                    int turnAroundForcedByFlighttypeTime = 10;
                    // Each pass tries to add one leg.
                    while (newRound)
                    {
                        Flight_DynamicFP predictedFollowingFlight = null;
                        try
                        {
                            // Mid-trip, the next leg is simply the trip's next stop; no new choice
                            // is made.
                            if (AwaitTurnaround)
                            {
                                predictedFollowingFlight = tripFlight;
                            }
                            else
                            {

                                //try find open flights that start at homebase
                                availableFlightsThatDay = avaiableFlights.Where(n => n.Possibility >= random.NextDouble()).ToList();
                                // This pass redoes the day's sampling and filter, so each leg is
                                // chosen from a freshly drawn candidate set measured from wherever
                                // the aircraft now stands.
                                ConsideredFlights = new List<Flight_DynamicFP>();
                                foreach (Flight_DynamicFP currentFlight in availableFlightsThatDay)
                                {
                                    if (currentFlight is POIFlight_DynamicFP && AP_HomeBase.Location.distance(new GeoPoint((currentFlight as POIFlight_DynamicFP).POI.Latitude, (currentFlight as POIFlight_DynamicFP).POI.Longitude)) < defaultRoamingRange / 2)
                                    {
                                        ConsideredFlights.Add(currentFlight);
                                    }
                                    else if (currentFlight is AirportFlight_DynamicFP && AP_HomeBase.Location.distance(new GeoPoint((currentFlight as AirportFlight_DynamicFP).Airport.Location.getLAT(), (currentFlight as AirportFlight_DynamicFP).Airport.Location.getLON())) < defaultRoamingRange / 2)
                                    {
                                        ConsideredFlights.Add(currentFlight);
                                    }
                                    else if (currentFlight is RouteFlight_DynamicFP && (currentFlight as RouteFlight_DynamicFP).LANVORARoute.Waypoints[0].ID == AP_HomeBase.ID)
                                    {
                                        ConsideredFlights.Add(currentFlight);
                                    }
                                    else if (currentFlight is AirportTripFlight_DynamicFP && (currentFlight as AirportTripFlight_DynamicFP).DaysOfOperation.Contains(day) && AP_HomeBase.Location.distance(new GeoPoint((currentFlight as AirportTripFlight_DynamicFP).Airports[0].Location.getLAT(), (currentFlight as AirportTripFlight_DynamicFP).Airports[0].Location.getLON())) < defaultRoamingRange)
                                    {
                                        ConsideredFlights.Add(currentFlight);
                                    }
                                    else if (currentFlight is RouteTripFlight_DynamicFP && (currentFlight as RouteTripFlight_DynamicFP).Routes[0].Waypoints.First().ID == AP_HomeBase.ID)
                                    {
                                        ConsideredFlights.Add(currentFlight);
                                    }
                                }
                                // Applies away from base when no airport flight targeting
                                // reg.Homebase is among the candidates (compared by reference
                                // here, by ID in the branches below). A synthetic return flight is
                                // added next to the others, so it competes in the random pick
                                // rather than being forced.
                                if (!EmergencyExit && last_flight != null && ConsideredFlights.Where(n => (n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport == reg.Homebase)).Count() == 0)
                                {
                                    ConsideredFlights.Add(new AirportFlight_DynamicFP() { Airport = reg.Homebase, DaysOfOperation = new System.Collections.ObjectModel.ObservableCollection<int>() { day }, Flighttype = last_flight.Flighttype });
                                }
                                else if (!EmergencyExit && last_flight != null
                                    && (last_flight.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA ||//GA
                                        last_flight.Flighttype == AIGFP_FLIGHTTYPE.SMALL_HELICOPTER)//Helicopter
                                    && ConsideredFlights.Where(n => ((n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID) || (n is RouteFlight_DynamicFP && (n as RouteFlight_DynamicFP).ArrivalAirport.ID == reg.Homebase.ID)) && ((n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA) || (n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_HELICOPTER))).Count() >= 1)
                                {
                                    // Reached away from base after a GA or helicopter leg, when a
                                    // GA or helicopter flight home (an airport flight to it or a
                                    // route arriving there) is among the candidates. The
                                    // candidates then become every such flight in the unsampled
                                    // pool, so the aircraft heads home.
                                    List<Flight_DynamicFP> possibleFlights = avaiableFlights.Where(n => ((n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID) || (n is RouteFlight_DynamicFP && (n as RouteFlight_DynamicFP).ArrivalAirport.ID == reg.Homebase.ID))
      && (n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA || n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_HELICOPTER)).ToList();
                                    ConsideredFlights = new List<Flight_DynamicFP>();
                                    ConsideredFlights.AddRange(possibleFlights);
                                    // On a 20% draw, and only when exactly one GA airport flight
                                    // targets home, that flight is forced with a 5-minute
                                    // turnaround.
                                    if (random.NextDouble() < 0.2 && avaiableFlights.Where(n => n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID && n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA).Count() == 1)
                                    {//Possibility of a Private pilot flight
                                        // Single cannot throw here, because the condition just
                                        // counted exactly one match.
                                        predictedFollowingFlight = avaiableFlights.Where(n => n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID && n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA).Single();
                                        turnAroundForcedByFlighttype = true;
                                        turnAroundForcedByFlighttypeTime = 5;
                                    }
                                }
                                else if (!EmergencyExit && last_flight != null && last_flight.Flighttype == AIGFP_FLIGHTTYPE.BUSINESS_GA)
                                {
                                    // Reached away from base after a business leg: only business
                                    // flights back to home remain as candidates. If there are
                                    // none, the day ends below.
                                    List<Flight_DynamicFP> possibleFlights = avaiableFlights.Where(n => ((n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID) || (n is RouteFlight_DynamicFP && (n as RouteFlight_DynamicFP).ArrivalAirport.ID == reg.Homebase.ID)) && n.Flighttype == AIGFP_FLIGHTTYPE.BUSINESS_GA).ToList();
                                    ConsideredFlights.Clear();
                                    ConsideredFlights.AddRange(possibleFlights);
                                    // With 80% probability, the next departure is forced 10 to 60
                                    // minutes after landing; Next's upper bound of 61 is
                                    // exclusive.
                                    if (random.NextDouble() > 0.2)
                                    {
                                        turnAroundForcedByFlighttype = true;
                                        turnAroundForcedByFlighttypeTime = random.Next(10, 61);
                                    }
                                }
                                else if (EmergencyExit && last_flight != null && last_flight.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA && random.NextDouble() < 0.8)
                                {//Possibility private pilot instruction
                                    // Reached at home after a GA leg, on an 80% draw. If GA
                                    // flights to home exist, they replace the candidates.
                                    if (avaiableFlights.Where(n => ((n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID) || (n is RouteFlight_DynamicFP && (n as RouteFlight_DynamicFP).ArrivalAirport.ID == reg.Homebase.ID)) && n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA).Count() >= 1)
                                    {
                                        List<Flight_DynamicFP> possibleFlights = avaiableFlights.Where(n => ((n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID) || (n is RouteFlight_DynamicFP && (n as RouteFlight_DynamicFP).ArrivalAirport.ID == reg.Homebase.ID)) && n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA).ToList();
                                        ConsideredFlights.Clear();
                                        ConsideredFlights.AddRange(possibleFlights);
                                        // A further 30% draw, with exactly one GA airport flight
                                        // to home, forces that flight with a 5-minute turnaround.
                                        // Given that single flight, the combined chance is 0.8 *
                                        // 0.3 = 0.24.
                                        if (random.NextDouble() < 0.3)
                                        {
                                            if (avaiableFlights.Where(n => n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID && n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA).Count() == 1)
                                            {//Possibility of a airplane instruction flight
                                                predictedFollowingFlight = avaiableFlights.Where(n => n is AirportFlight_DynamicFP && (n as AirportFlight_DynamicFP).Airport.ID == reg.Homebase.ID && n.Flighttype == AIGFP_FLIGHTTYPE.SMALL_GA).Single();
                                                turnAroundForcedByFlighttype = true;
                                                turnAroundForcedByFlighttypeTime = 5;
                                            }
                                        }
                                    }
                                }
                                // No candidate left ends the day; break leaves the while loop at
                                // once.
                                if (ConsideredFlights.Count() == 0)
                                {
                                    newRound = false;
                                    break;
                                }
                                if (predictedFollowingFlight == null)
                                {
                                    // A uniform pick among the candidates, used when no branch
                                    // above forced a flight.
                                    int x = random.Next(ConsideredFlights.Count);
                                    predictedFollowingFlight = ConsideredFlights[x];
                                }
                            }
                            AIGFP.LANVORARoute.LANVORARouteFile route = null;
                            Route_LANVORA ATCroute = null;
                            // The registration's flight number is written onto the chosen flight
                            // object only when that object has none. The change stays on that
                            // shared object, so later picks of the same flight keep it.
                            if (reg.Flightnumber != "" && predictedFollowingFlight.Flightnumber == null)
                            {
                                predictedFollowingFlight.Flightnumber = reg.Flightnumber;
                            }
                            // POI flights are loops that return to the airport they left, so
                            // AP_CurrentLocation equals the departure. The route is VFR at the
                            // POI's overfly altitude, and every waypoint is an overfly.
                            if (predictedFollowingFlight is POIFlight_DynamicFP)
                            {
                                AP_CurrentLocation = AP_HomeBase;
                                route = new LANVORARouteFile() { FlightRule = "VFR" };
                                POI_DynamicFP poi = (predictedFollowingFlight as POIFlight_DynamicFP).POI;
                                route.CruiseAlt = poi.OverflyAltitude;
                                // A short home → POI → home loop is used when the variation lacks
                                // a title entry. It is also used when the title has no range and,
                                // on a 30% draw, only one POI flight is in the pool; that draw is
                                // consumed only when Range is 0.
                                if (variation.DBEntry == null || variation.DBEntry.Title == null || (variation.DBEntry.Title.Range == 0 && random.NextDouble() < 0.3 && avaiableFlights.Where(n => n is POIFlight_DynamicFP).Count() == 1))
                                {
                                    route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_HomeBase.ID, Latitude = AP_HomeBase.Location.getLAT(), Longitude = AP_HomeBase.Location.getLON(), Altitude = Convert.ToInt32(AP_HomeBase.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                    route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = poi.ID, Latitude = poi.Latitude, Longitude = poi.Longitude, Altitude = poi.OverflyAltitude, WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                    route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_CurrentLocation.ID, Latitude = AP_HomeBase.Location.getLAT(), Longitude = AP_CurrentLocation.Location.getLON(), Altitude = Convert.ToInt32(AP_CurrentLocation.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                }
                                else
                                {
                                    // Otherwise a multi-POI tour is built, with distance holding
                                    // the outbound leg to the first POI.
                                    int distance = 0;
                                    bool quitFlag = false;
                                    List<POIFlight_DynamicFP> listWaypointPotentials = avaiableFlights.Where(n => n is POIFlight_DynamicFP).Cast<POIFlight_DynamicFP>().ToList();
                                    route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_HomeBase.ID, Latitude = AP_HomeBase.Location.getLAT(), Longitude = AP_HomeBase.Location.getLON(), Altitude = Convert.ToInt32(AP_HomeBase.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                    // The first POI is drawn uniformly from every POI flight in
                                    // the day's pool, not from the chosen flight alone.
                                    POIFlight_DynamicFP newPOI = listWaypointPotentials[random.Next(listWaypointPotentials.Count)];
                                    route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = newPOI.POI.ID, Latitude = newPOI.POI.Latitude, Longitude = newPOI.POI.Longitude, Altitude = newPOI.POI.OverflyAltitude, WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                    distance += (int)AP_HomeBase.Location.distance(new GeoPoint(newPOI.POI.Latitude, newPOI.POI.Longitude));
                                    listWaypointPotentials.Remove(newPOI);
                                    while (!quitFlag && listWaypointPotentials.Count() > 0)
                                    {
                                        // Each further POI is a randomised nearest neighbour: the
                                        // remaining POIs are ordered by distance from the last
                                        // waypoint times a fresh random factor, so near POIs
                                        // usually, but not always, come first.
                                        listWaypointPotentials = listWaypointPotentials.OrderBy(n => new GeoPoint(n.POI.Latitude, n.POI.Longitude).distance(new GeoPoint(route.Waypoints.Last().Latitude, route.Waypoints.Last().Longitude)) * random.NextDouble()).ToList();
                                        POIFlight_DynamicFP nextWaypoint = listWaypointPotentials.First();
                                        // The tour stops when distance, plus the hop to the
                                        // candidate, plus its way back to the start exceeds the
                                        // roaming range, or on a 70% draw. Example: range 500,
                                        // distance 120, hop 80, back 150 gives 350, which fits, so
                                        // the POI is added only if the draw is at most 0.3. Each
                                        // extra POI needs that 30% draw.
                                        if (distance + new GeoPoint(nextWaypoint.POI.Latitude, nextWaypoint.POI.Longitude).distance(new GeoPoint(route.Waypoints.Last().Latitude, route.Waypoints.Last().Longitude)) + new GeoPoint(nextWaypoint.POI.Latitude, nextWaypoint.POI.Longitude).distance(new GeoPoint(route.Waypoints.First().Latitude, route.Waypoints.First().Longitude)) > defaultRoamingRange || random.NextDouble() > 0.3)
                                        {
                                            quitFlag = true;
                                            break;
                                        }
                                        else
                                        {
                                            route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = nextWaypoint.POI.ID, Latitude = nextWaypoint.POI.Latitude, Longitude = nextWaypoint.POI.Longitude, Altitude = nextWaypoint.POI.OverflyAltitude, WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                            listWaypointPotentials.Remove(nextWaypoint);
                                        }
                                    }
                                    // The tour closes at the airport it started from.
                                    route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_CurrentLocation.ID, Latitude = AP_CurrentLocation.Location.getLAT(), Longitude = AP_CurrentLocation.Location.getLON(), Altitude = Convert.ToInt32(AP_CurrentLocation.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                }
                            }
                            else if (predictedFollowingFlight is AirportFlight_DynamicFP)
                            {
                                // A single-airport flight moves the aircraft to the target
                                // airport.
                                AP_CurrentLocation = (predictedFollowingFlight as AirportFlight_DynamicFP).Airport;
                                // The cruise altitude is random from 1500 to 7000 in steps of 100,
                                // since Next(15, 71) yields 15 to 70.
                                route = new LANVORARouteFile() { FlightRule = "VFR", CruiseAlt = random.Next(15, 71) * 100 };
                                route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_HomeBase.ID, Latitude = AP_HomeBase.Location.getLAT(), Longitude = AP_HomeBase.Location.getLON(), Altitude = Convert.ToInt32(AP_HomeBase.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_CurrentLocation.ID, Latitude = AP_CurrentLocation.Location.getLAT(), Longitude = AP_CurrentLocation.Location.getLON(), Altitude = Convert.ToInt32(AP_CurrentLocation.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                            }
                            else if (predictedFollowingFlight is RouteFlight_DynamicFP)
                            {
                                // A route flight reuses the stored route object itself and ends at
                                // that route's arrival airport.
                                route = (predictedFollowingFlight as RouteFlight_DynamicFP).LANVORARoute;
                                AP_CurrentLocation = (predictedFollowingFlight as RouteFlight_DynamicFP).ArrivalAirport;
                            }
                            else if (predictedFollowingFlight is AirportTripFlight_DynamicFP)
                            {
                                // For each later stop of a trip, the ground time is drawn from
                                // MinGroundTime up to MaxGroundTime minus one. The first leg,
                                // chosen while AwaitTurnaround is false, gets a sampled hour
                                // instead. Next throws when Min exceeds Max, and the catch below
                                // then ends the day.
                                if (AwaitTurnaround)
                                {
                                    turnAroundForcedByFlighttype = true;
                                    turnAroundForcedByFlighttypeTime = random.Next(tripFlight.MinGroundTime, tripFlight.MaxGroundTime);
                                }
                                // tripFlightID is 0 on the first leg, so that leg flies to
                                // Airports[0], which the filter required to lie within the roaming
                                // range.
                                AP_CurrentLocation = (predictedFollowingFlight as AirportTripFlight_DynamicFP).Airports[tripFlightID];
                                route = new LANVORARouteFile() { FlightRule = "VFR", CruiseAlt = random.Next(15, 71) * 100 };
                                route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_HomeBase.ID, Latitude = AP_HomeBase.Location.getLAT(), Longitude = AP_HomeBase.Location.getLON(), Altitude = Convert.ToInt32(AP_HomeBase.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                                route.Waypoints.Add(new LANVORARoute_Waypoint() { ID = AP_CurrentLocation.ID, Latitude = AP_CurrentLocation.Location.getLAT(), Longitude = AP_CurrentLocation.Location.getLON(), Altitude = Convert.ToInt32(AP_CurrentLocation.Location.getELEV()), WaypointOption = new LANVORARoute_Waypoint_Option() { Operation = LANVORARoute_Waypoint_Operation.OverFly } });
                            }
                            else if (predictedFollowingFlight is RouteTripFlight_DynamicFP)
                            {
                                if (AwaitTurnaround)
                                {
                                    turnAroundForcedByFlighttype = true;
                                    turnAroundForcedByFlighttypeTime = random.Next(tripFlight.MinGroundTime, tripFlight.MaxGroundTime);
                                }
                                // A route trip flies its Routes in order, one per leg.
                                route = (predictedFollowingFlight as RouteTripFlight_DynamicFP).Routes[tripFlightID];
                                AP_CurrentLocation = (predictedFollowingFlight as RouteFlight_DynamicFP).ArrivalAirport;
                            }


                            AIGFP_FLIGHTTYPE FP_FlightType = predictedFollowingFlight.Flighttype;
                            ATCroute = new Route_LANVORA(route);
                            // Block time in minutes is the route distance over 150 per hour, or
                            // over the vehicle entry's Speed when the source has one. Example: 75
                            // at 150 gives 30 minutes, plus the 5 added below makes 35.
                            int travelDuration = (int)((float)ATCroute.getDistance() / 150f * 60);
                            if (source.DBEntry != null && source.DBEntry.AviationDBEntry != null)
                            {
                                travelDuration = (int)((float)ATCroute.getDistance() / ((GaltaRa.Databases.Vehicle.VehicleDBEntry)source.DBEntry.AviationDBEntry).Speed * 60);
                            }
                            travelDuration += 5; //Default departure time..

                            int localDeparture_inMinutes = oneDayInMinutes;


                            // A forced turnaround departs at LastLocalLandingTime plus the forced
                            // minutes, while a zero time falls back to a sampled hour. Clearing
                            // the flag afterwards limits it to this one leg.
                            if (turnAroundForcedByFlighttype)
                            {
                                if (turnAroundForcedByFlighttypeTime == 0)
                                {
                                    localDeparture_inMinutes = calculateLocalDepartureTime(FP_FlightType, day, oneDayInMinutes, random, false, 0, 0);
                                }
                                else
                                {
                                    localDeparture_inMinutes = calculateLocalDepartureTime(FP_FlightType, day, oneDayInMinutes, random, turnAroundForcedByFlighttype, LastLocalLandingTime, turnAroundForcedByFlighttypeTime);
                                }
                                turnAroundForcedByFlighttype = false;
                            }
                            else
                            {
                                // The flag is false here, so the departure is an hour sampled for
                                // FP_FlightType on this day.
                                localDeparture_inMinutes = calculateLocalDepartureTime(FP_FlightType, day, oneDayInMinutes, random, turnAroundForcedByFlighttype, 0, 0);
                            }


                            // The offset converts local time to universal time, in minutes.
                            // Without a database entry, it is estimated at 15 degrees per hour.
                            // Example: longitude 30.4 rounds to 30, giving -30 / 15 * 60 = -120,
                            // so 10:00 local is stored as 08:00. West longitudes give positive
                            // offsets.
                            double offset_ut_local = 0;
                            if (AP_HomeBase.DBEntry != null)
                            {
                                offset_ut_local = ((AP_HomeBase.DBEntry.ZuluOffset / 60) * -1);
                            }
                            else
                            {
                                offset_ut_local = (System.Math.Round(AP_HomeBase.Location.getLON()) * -1 / 15) * 60;
                            }
                            // Mod brings the shifted time back into the 10080-minute week when the
                            // offset pushes it outside, and the arrival is wrapped the same way.
                            int depatureTime = GaltaRa.Utilities.General.Math.Mod((localDeparture_inMinutes + offset_ut_local), 7 * 24 * 60);
                            int arrivalTime = GaltaRa.Utilities.General.Math.Mod(depatureTime + travelDuration, 7 * 24 * 60);
                            // A leg is accepted only if it departs, in local week minutes, after
                            // the last landing; this keeps a registration's legs in time order.
                            // Otherwise the attempt is counted below and the next pass tries
                            // again.
                            if (localDeparture_inMinutes > LastLocalLandingTime)
                            {
                                // Remembering the flight drives the type-based choices on the next
                                // pass. The first leg of a trip switches trip mode on, with
                                // tripFlight holding that trip.
                                last_flight = predictedFollowingFlight;
                                if (predictedFollowingFlight is RouteTripFlight_DynamicFP && !AwaitTurnaround)
                                {
                                    AwaitTurnaround = true;
                                    tripFlight = predictedFollowingFlight as RouteTripFlight_DynamicFP;
                                }
                                else if (predictedFollowingFlight is AirportTripFlight_DynamicFP && !AwaitTurnaround)
                                {
                                    AwaitTurnaround = true;
                                    tripFlight = predictedFollowingFlight as AirportTripFlight_DynamicFP;
                                }


                                // The leg departs from AP_HomeBase, the aircraft's current
                                // airport, and uses the registration as its callsign unless a
                                // flight number follows.
                                Leg newFlight = new Leg(r) { STD = new FSTime(depatureTime, 7 * 24 * 60, FSType.SECONDS), STA = new FSTime(arrivalTime, 7 * 24 * 60, FSType.SECONDS), LANVORARoute = route, DepartureAirport = AP_HomeBase, ArrivalAirport = AP_CurrentLocation, CallsignType = CALLSIGN_TYPE.REGISTRATION };
                                // A flight number switches the callsign to the flight number and
                                // is stored in its alphanumeric form.
                                if (predictedFollowingFlight.Flightnumber != "" && predictedFollowingFlight.Flightnumber != null)
                                {
                                    newFlight.Flightnumber_AlphaNumeric = predictedFollowingFlight.Flightnumber;
                                    try
                                    {
                                        // The numeric field is set only when the whole string
                                        // parses as an int; "0123" becomes "123", while "AB123"
                                        // leaves it unset by this code.
                                        newFlight.Flightnumber = int.Parse(predictedFollowingFlight.Flightnumber).ToString();
                                    }
                                    catch { }
                                    newFlight.CallsignType = CALLSIGN_TYPE.FLIGHTNUMBER;
                                }
                                // The landing time in local week minutes, used by the acceptance
                                // test, by forced turnarounds and by the late-landing check below.
                                LastLocalLandingTime = GaltaRa.Utilities.General.Math.Mod((localDeparture_inMinutes + travelDuration), 7 * 24 * 60);
                                // The aircraft now stands at the arrival airport, and every later
                                // filter and route measures from there.
                                AP_HomeBase = AP_CurrentLocation;
                                // The flag records whether the aircraft ends this leg back at its
                                // home base; the option filtering above depends on it. It is set
                                // only for a leg that is flown.
                                if (AP_CurrentLocation != reg.Homebase)
                                {
                                    EmergencyExit = false;
                                }
                                else
                                {
                                    EmergencyExit = true;
                                }
                                // A leg whose departure and arrival fall on different days, as
                                // FSTime reports them, ends the day's sequence.
                                if (newFlight.STD.Day != newFlight.STA.Day)
                                {
                                    newRound = false;
                                }
                                // The code reads the new leg as the last entry of r.Flights, so
                                // the entry before it becomes its predecessor. The link after the
                                // week closes the chain.
                                if (r.Flights.Count > 1)
                                {
                                    Leg follow = r.Flights[r.Flights.Count - 2];
                                    newFlight.Flight_Prevoius = follow;
                                    follow.Flight_Following = newFlight;
                                }
                                // Only generated routes (POI and single-airport) are checked
                                // against terrain.
                                if (predictedFollowingFlight is POIFlight_DynamicFP || predictedFollowingFlight is AirportFlight_DynamicFP)
                                {
                                    List<GaltaRa.Databases.Airports.Location> crossPoints = new List<GaltaRa.Databases.Airports.Location>();
                                    crossPoints.AddRange(Sector.BuildSectorCrossingPoints(newFlight, 0));
                                    int maxSectorAltitude = 0;

                                    // The highest MSA at departure, at arrival and at every sector
                                    // crossing point, in hundreds of feet, as the multiplication
                                    // by 100 shows.
                                    maxSectorAltitude = System.Math.Max(TrafficFile.CalculateMSA(newFlight.DepartureAirport.Location.getLAT(), newFlight.DepartureAirport.Location.getLON()), TrafficFile.CalculateMSA(newFlight.ArrivalAirport.Location.getLAT(), newFlight.ArrivalAirport.Location.getLON()));
                                    foreach (GaltaRa.Databases.Airports.Location point in crossPoints)
                                    {
                                        maxSectorAltitude = System.Math.Max(maxSectorAltitude, TrafficFile.CalculateMSA(point.Latitude, point.Longitude));
                                    }
                                    // Example: MSA 45 against a cruise of 3000 sets FlightLevel to
                                    // 45 and the cruise to 4500.
                                    if (maxSectorAltitude * 100 > newFlight.LANVORARoute.CruiseAlt)
                                    {
                                        newFlight.FlightLevel = maxSectorAltitude;
                                        maxSectorAltitude = maxSectorAltitude * 100;
                                        newFlight.LANVORARoute.CruiseAlt = maxSectorAltitude;
                                        // Every waypoint except the first and last is raised,
                                        // leaving the airport elevations as they were.
                                        for (int i = 1; i < newFlight.LANVORARoute.Waypoints.Count - 1; i++)
                                        {
                                            newFlight.LANVORARoute.Waypoints[i].Altitude = maxSectorAltitude;
                                        }
                                    }
                                }
                                // A landing after 21:00 local (1260 minutes into its day) ends the
                                // day with 90% probability. Example: week minute 4170 gives 4170 %
                                // 1440 = 1290, which is 21:30.
                                if (LastLocalLandingTime % (24 * 60) > (21 * 60) && random.NextDouble() < 0.9)
                                {
                                    newRound = false;
                                }
                                // Each trip leg advances the index. After the last stop or route
                                // (index equals count), trip mode ends and normal selection
                                // resumes.
                                if (AwaitTurnaround)
                                {
                                    tripFlightID++;
                                    if (tripFlight is AirportTripFlight_DynamicFP)
                                    {
                                        if ((tripFlight as AirportTripFlight_DynamicFP).Airports.Count == tripFlightID)
                                        {
                                            AwaitTurnaround = false;
                                            tripFlight = null;
                                            tripFlightID = 0;
                                        }
                                    }
                                    else if (tripFlight is RouteTripFlight_DynamicFP)
                                    {
                                        if ((tripFlight as RouteTripFlight_DynamicFP).Routes.Count == tripFlightID)
                                        {
                                            AwaitTurnaround = false;
                                            tripFlight = null;
                                            tripFlightID = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The 11th rejected attempt in a day ends the day, which bounds
                                // the loop when no departure can come after the last landing.
                                turnAroundMinTransfer++;
                                if (turnAroundMinTransfer > 10)
                                {
                                    newRound = false;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.ToString());
                            // A failed leg ends the day, so an error that repeats on every try
                            // cannot keep the loop going.
                            newRound = false;
                        }
                    }
                }
                // The last leg links back to the first so the weekly rotation repeats; with a
                // single leg, it links to itself.
                if (r.Flights.Count > 0)
                {
                    r.Flights.Last().Flight_Following = r.Flights.First();
                    r.Flights.First().Flight_Prevoius = r.Flights.Last();
                }
            }
        }

        

    /// <summary>
    /// Returns a departure in minutes from the same origin as local0000. A forced turnaround
    /// returns locallastlanding plus turnaroundTimeForNextFlight, ignoring day and local0000.
    /// Otherwise one draw rndD picks a band from a table chosen by flight type and by weekday (day
    /// 0 to 4) or weekend (5 and 6), then maps linearly into that band. The table thus acts as a
    /// piecewise-linear inverse of a cumulative distribution: y1 to y2 is a band's share of
    /// departures, and x1 to x2 its hours.
    /// </summary>
    public static int calculateLocalDepartureTime(AIGFP_FLIGHTTYPE flighttype, int day, int local0000, Random random, bool minimumTurnaroundForNextFlight, int locallastlanding, int turnaroundTimeForNextFlight)
        {
            double finalTime = 0;
            double rndD = random.NextDouble();
            double x1 = 0;
            double x2 = 0;
            double y1 = 0;
            double y2 = 0.02;
            double m = 0;
            double b = 0;
            // rndD is drawn before this check, so a forced call still consumes one draw from
            // random.
            if (minimumTurnaroundForNextFlight)
            {
                return locallastlanding + turnaroundTimeForNextFlight;
            }
            // Private pilots: 10% 06 to 08, 35% 08 to 12, 5% 12 to 14, 35% 14 to 18 and 15% 18 to
            // 22, with no night departures.
            if (flighttype == AIGFP_FLIGHTTYPE.SMALL_GA)
            {
                //Private pilots
                if (rndD < 0.1)
                {//06:00-08:00
                    x1 = 6;
                    x2 = 8;
                    y1 = 0;
                    y2 = 0.1;
                }
                else if (rndD < 0.45)
                {//08:00-12:00
                    x1 = 8;
                    x2 = 12;
                    y1 = 0.1;
                    y2 = 0.45;
                }
                else if (rndD < 0.5)
                {//12:00-14:00
                    x1 = 12;
                    x2 = 14;
                    y1 = 0.45;
                    y2 = 0.5;
                }
                else if (rndD < 0.85)
                {//14:00-18:00
                    x1 = 14;
                    x2 = 18;
                    y1 = 0.5;
                    y2 = 0.85;
                }
                else
                {//18:00-22:00
                    x1 = 18;
                    x2 = 22;
                    y1 = 0.85;
                    y2 = 1;
                }

            }
            else if (flighttype == AIGFP_FLIGHTTYPE.INSTRUCTION_GA_CARRIER || flighttype == AIGFP_FLIGHTTYPE.BUSINESS_GA)
            {
                //Weekdays
                if (day < 5)
                {
                    // Business and instruction carriers on weekdays: 2% 00 to 06, 6% 06 to 08, 25%
                    // 08 to 12, 15% 12 to 14, 50% 14 to 18 and 2% 18 to 23:59.
                    if (rndD < 0.02)
                    {//00-06:00
                        x1 = 0;
                        x2 = 6;
                        y1 = 0;
                        y2 = 0.02;
                    }
                    else if (rndD < 0.08)
                    {//06:00-08:00
                        x1 = 6;
                        x2 = 8;
                        y1 = 0.02;
                        y2 = 0.08;
                    }
                    else if (rndD < 0.33)
                    {//08:00-12:00
                        x1 = 08;
                        x2 = 12;
                        y1 = 0.08;
                        y2 = 0.33;
                    }
                    else if (rndD < 0.48)
                    {//12-14:00
                        x1 = 12;
                        x2 = 14;
                        y1 = 0.33;
                        y2 = 0.48;
                    }
                    else if (rndD < 0.98)
                    {//14:00-18:00
                        x1 = 14;
                        x2 = 18;
                        y1 = 0.48;
                        y2 = 0.98;
                    }
                    else
                    {//18:00-23:59
                        x1 = 18;
                        x2 = 23.99;
                        y1 = 0.98;
                        y2 = 1;
                    }
                }
                //Weekend
                else
                {
                    // The weekend shifts traffic: 10% 06 to 08, 35% 08 to 12, 16% 12 to 14, 35% 14
                    // to 18, with the night bands unchanged at 2% each.
                    if (rndD < 0.02)
                    {//00-06:00
                        x1 = 0;
                        x2 = 6;
                        y1 = 0;
                        y2 = 0.02;
                    }
                    else if (rndD < 0.12)
                    {//06:00-08:00
                        x1 = 6;
                        x2 = 8;
                        y1 = 0.02;
                        y2 = 0.12;
                    }
                    else if (rndD < 0.47)
                    {//08:00-12:00
                        x1 = 8;
                        x2 = 12;
                        y1 = 0.12;
                        y2 = 0.47;
                    }
                    else if (rndD < 0.63)
                    {//12-14:00
                        x1 = 12;
                        x2 = 14;
                        y1 = 0.47;
                        y2 = 0.63;
                    }
                    else if (rndD < 0.98)
                    {//14:00-18:00
                        x1 = 14;
                        x2 = 18;
                        y1 = 0.63;
                        y2 = 0.98;
                    }
                    else
                    {//18:00-23:59
                        x1 = 18;
                        x2 = 23.99;
                        y1 = 0.98;
                        y2 = 1;
                    }
                }
            }
            else if (flighttype == AIGFP_FLIGHTTYPE.MILITARY || flighttype == AIGFP_FLIGHTTYPE.SMALL_HELICOPTER || flighttype == AIGFP_FLIGHTTYPE.LANDINGONLY)
            {
                // Military, helicopter and landing-only flights share the business weekday table.
                if (day < 5)
                { //days non weekend
                    if (rndD < 0.02)
                    {//00-06:00
                        x1 = 0;
                        x2 = 6;
                        y1 = 0;
                        y2 = 0.02;
                    }
                    else if (rndD < 0.08)
                    {//06:00-08:00
                        x1 = 6;
                        x2 = 8;
                        y1 = 0.02;
                        y2 = 0.08;
                    }
                    else if (rndD < 0.33)
                    {//08:00-12:00
                        x1 = 08;
                        x2 = 12;
                        y1 = 0.08;
                        y2 = 0.33;
                    }
                    else if (rndD < 0.48)
                    {//12:00-14:00
                        x1 = 12;
                        x2 = 14;
                        y1 = 0.33;
                        y2 = 0.48;
                    }
                    else if (rndD < 0.98)
                    {//14:00-18:00
                        x1 = 14;
                        x2 = 18;
                        y1 = 0.48;
                        y2 = 0.98;
                    }
                    else
                    {//18:00-23:59
                        x1 = 18;
                        x2 = 23.99;
                        y1 = 0.98;
                        y2 = 1;
                    }
                }
                else
                {
                    //days weekend
                    if (rndD < 0.02)
                    {//00-06:00
                        // Their weekend table: 2% 00 to 06, 45% 06 to 12, 6% 12 to 13, 45% 13 to
                        // 20 and 2% 20 to 23:59.
                        x1 = 0;
                        x2 = 6;
                        y1 = 0;
                        y2 = 0.02;
                    }
                    else if (rndD < 0.47)
                    {//06:00-12:00
                        x1 = 6;
                        x2 = 12;
                        y1 = 0.02;
                        y2 = 0.47;
                    }
                    else if (rndD < 0.53)
                    {//12-13:00
                        x1 = 12;
                        x2 = 13;
                        y1 = 0.47;
                        y2 = 0.53;
                    }
                    else if (rndD < 0.98)
                    {//13:00-20:00
                        x1 = 13;
                        x2 = 20;
                        y1 = 0.53;
                        y2 = 0.98;
                    }
                    else
                    {//20:00-23:59
                        x1 = 20;
                        x2 = 23.99;
                        y1 = 0.98;
                        y2 = 1;
                    }
                }
            }
            // This is the line through (y1, x1) and (y2, x2). Example: SMALL_GA with rndD 0.3
            // falls in band 0.1–0.45, mapped to 8–12 h. Then m = 4 / 0.35 ≈ 11.43 and b = 12 −
            // 11.43 × 0.45 ≈ 6.86, so finalTime ≈ 10.29, or 10 h 17 min, returned as local0000 +
            // 617. Any other flight type keeps the initial x1 = x2 = 0, so m and b are 0 and the
            // departure is local midnight.
            m = (x2 - x1) / (y2 - y1);
            b = x2 - (m * y2);
            finalTime = (m * rndD) + b;
            // Hours and minutes are both truncated, so the 23.99 upper bound yields at most 23:59.
            int dep1 = (int)System.Math.Floor(finalTime);
            int dep2 = (int)(60 * (finalTime - dep1));
            return (local0000 + (dep1 * 60 + dep2));	
        }
    }
}
