/*
 * Reads two coordinates from the command line and uses GeoPoint to print the distance in nautical
 * miles and the true heading between them. It then opens a SimConnect session, places a user
 * aircraft and three AI objects near the route, and runs an AITrafficCollector_MSFS over six
 * simulated seconds. Finally it lists everything the collector gathered. The objects are placed
 * before SimConnect_LANVORA and the collector are created, but objects placed later are also
 * picked up. The collector fills AIObjects only while the loop advances time and receives
 * messages; reading it earlier gives what has arrived so far.
 */
using System;
using System.Collections.Generic;
using GaltaRa.Connector.AITraffic;
using GaltaRa.Connector.AITraffic.MSFS;
using GaltaRa.Connector.Interface;
using GaltaRa.Utilities.General;
using Microsoft.FlightSimulator.SimConnect;

namespace GaltaRa.Example
{
    /// <summary>
    /// Usage: GaltaRa.Example.exe LAT1 LON1 LAT2 LON2, each coordinate as text such as "N 47 30 36".
    /// Prints the distance and heading between the two points, then the AI traffic that an
    /// AITrafficCollector_MSFS collects from the simulator stand-in in stubs/.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Only the first four arguments are used; extra ones are ignored.
            if (args.Length < 4)
            {
                Console.WriteLine("usage: GaltaRa.Example.exe LAT1 LON1 LAT2 LON2   (for example \"N 47 30 36\" \"W 122 18 0\" ...)");
                return 1;
            }
            // The third argument is the altitude text, and "0" puts both points at zero.
            GeoPoint from = new GeoPoint(args[0], args[1], "0");
            GeoPoint to = new GeoPoint(args[2], args[3], "0");
            Console.WriteLine("From {0} {1} to {2} {3}", from.getFormattedLatitude("@DD MM.mm"), from.getFormattedLongitude("@DDD MM.mm"), to.getFormattedLatitude("@DD MM.mm"), to.getFormattedLongitude("@DDD MM.mm"));
            Console.WriteLine("Distance: {0:0.0} nm", from.distance(to));
            Console.WriteLine("Heading:  {0:0.0} deg true", from.heading(to));

            SimConnect simulator = new SimConnect("GaltaRa example", IntPtr.Zero, 0, null, 0);
            // A heading of 0 makes Airplane mark this one as parked: on the ground, zero speed,
            // sleep state. The collector records it as the user object and does not list it among
            // the AI objects.
            simulator.PlaceUserAircraft(Airplane("User Cessna 172", from.getLAT(), from.getLON(), 0, "", ""));
            // 0.01 degrees of latitude north of the start, about 0.6 nm, so it is collected.
            simulator.PlaceObject("Airplane", Airplane("Airbus A320 Lufthansa", from.getLAT() + 0.01, from.getLON(), 0, "Lufthansa", "400"));
            // 100 nm out, within the collectors' request radius of 200 km.
            GeoPoint enRoute = from.IntermediatePoint(to, 100);
            // A heading above zero makes Airplane mark it as flying: 140 kts, off the ground,
            // landing state. The 3.1 radians are listed as about 178 degrees after conversion.
            simulator.PlaceObject("Airplane", Airplane("Boeing 737 Condor", enRoute.getLAT(), enRoute.getLON(), 3.1, "Condor", "1234"));
            // Given only a title, a position 0.002 degrees north (about 0.12 nm) and a speed, with
            // none of the aviation values.
            simulator.PlaceObject("GroundVehicle", new Dictionary<string, object> { { "TITLE", "Pushback tug" }, { "PLANE LATITUDE", from.getLAT() + 0.002 }, { "PLANE LONGITUDE", from.getLON() }, { "AIRSPEED TRUE", 5 } });
            SimConnect_LANVORA connection = new SimConnect_LANVORA(simulator);
            // Every switch is on. In the collector runs where the fourth switch was false, boats
            // were left out.
            AITrafficCollector_MSFS collector = new AITrafficCollector_MSFS(connection, true, true, true, true, true);
            // Each step advances the simulator clock one second and then handles the replies
            // waiting, so the collector's timed requests get answered during the run.
            for (int second = 0; second < 6; second++)
            {
                simulator.AdvanceTime(1);
                connection.ReceiveMessage();
            }

            Console.WriteLine("Collected AI traffic:");
            foreach (AISimObject ai in collector.AIObjects)
            {
                // Only airplanes and helicopters carry ATC and state values, so other kinds print
                // without that tail.
                AISimObject_Aviation aviation = ai as AISimObject_Aviation;
                Console.WriteLine("  #{0} {1} {2} at {3:0.0000} {4:0.0000}, heading {5:0}, {6} kts{7}", ai.ObjectID, ai.CATEGORY, ai.TITLE, ai.CurrentLocation.getLAT(), ai.CurrentLocation.getLON(), ai.PLANE_HEADING_DEGREES_TRUE, ai.AIRSPEED_TRUE,
                    aviation == null ? "" : string.Format(", {0} {1}, {2}", aviation.ATC_AIRLINE, aviation.ATC_FLIGHT_NUMBER, aviation.AI_TRAFFIC_STATE));
            }
            return 0;
        }

        /// <summary>
        /// headingRadians does double duty: besides the heading, it decides whether the airplane is
        /// parked (0) or flying (&gt;0). A negative value gives zero speed, not on the ground, and
        /// the sleep state.
        /// </summary>
        private static Dictionary<string, object> Airplane(string title, double lat, double lon, double headingRadians, string airline, string flightNumber)
        {
            return new Dictionary<string, object> {
                { "TITLE", title }, { "PLANE LATITUDE", lat }, { "PLANE LONGITUDE", lon }, { "PLANE HEADING DEGREES TRUE", headingRadians },
                { "AIRSPEED TRUE", headingRadians > 0 ? 140.0 : 0.0 }, { "SIM ON GROUND", headingRadians == 0 },
                { "AI TRAFFIC STATE", headingRadians > 0 ? "state_landing" : "state_sleep" }, { "ATC AIRLINE", airline }, { "ATC FLIGHT NUMBER", flightNumber } };
        }
    }
}
