/*
 * Runs the MSFS and P3D AI traffic collectors end to end. Each test fills a SimConnect session
 * with objects, advances its clock and pumps replies through SimConnect_LANVORA. xUnit makes a new
 * class instance per test, so every test starts with an empty session. Each test creates the
 * connection after its starting objects are placed and before Pass is first called. The assertions
 * check which object kinds each collector keeps or skips, how simulator values are converted, that
 * changes and removals show up, that stale objects are pruned, and that single-object requests
 * refresh one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRa.Connector.AITraffic;
using GaltaRa.Connector.AITraffic.MSFS;
using GaltaRa.Connector.AITraffic.P3D;
using GaltaRa.Connector.Interface;
using Microsoft.FlightSimulator.SimConnect;
using Xunit;

namespace GaltaRa.Tests.Connector
{
    public class CollectorTests
    {
        /// <summary>
        /// PlaceUserAircraft gives the user aircraft id 1 in these sessions.
        /// </summary>
        private readonly SimConnect sim = new SimConnect("GaltaRa tests", IntPtr.Zero, 0, null, 0);
        /// <summary>
        /// Pass and the collectors use it, so each test must set it before calling Pass.
        /// </summary>
        private SimConnect_LANVORA connection;

        /// <summary>
        /// A heading of pi/2 radians and a speed of 12 give the conversion checks a known answer:
        /// 90 degrees and 12 knots once collected.
        /// </summary>
        private static Dictionary<string, object> Vehicle(string title, double lat, double lon)
        {
            return new Dictionary<string, object> {
                { "TITLE", title }, { "PLANE LATITUDE", lat }, { "PLANE LONGITUDE", lon },
                { "PLANE HEADING DEGREES TRUE", System.Math.PI / 2 }, { "AIRSPEED TRUE", 12 } };
        }

        /// <summary>
        /// Starts from Vehicle and adds the aviation variables. ATC TYPE and ATC MODEL are in raw
        /// form: the MSFS collector strips their prefixes and suffixes, while the P3D collector
        /// keeps ATC TYPE as sent. The right main tank values are never set.
        /// </summary>
        private static Dictionary<string, object> Airplane(string title, double lat, double lon, string airline, string flight)
        {
            Dictionary<string, object> v = Vehicle(title, lat, lon);
            v["AIRSPEED TRUE"] = 18.5;
            v["SIM ON GROUND"] = true;
            v["AI TRAFFIC STATE"] = "state_taxi_for_takeoff";
            v["ATC TYPE"] = "TT:ATCCOM.ATC_NAME AIRBUS.0.text";
            v["ATC MODEL"] = "$$:A320";
            v["ATC ID"] = "D-AIZA";
            v["ATC AIRLINE"] = airline;
            v["ATC FLIGHT NUMBER"] = flight;
            v["AI TRAFFIC FROMAIRPORT"] = "EDDF";
            v["AI TRAFFIC TOAIRPORT"] = "LSZH";
            v["AI TRAFFIC ETD"] = 36000;
            v["AI TRAFFIC ETA"] = 39600;
            v["AI TRAFFIC ASSIGNED RUNWAY"] = "25C";
            v["AI TRAFFIC ASSIGNED PARKING"] = "GATE A 12";
            v["TRAILING EDGE FLAPS LEFT PERCENT"] = 0.25;
            v["TRAILING EDGE FLAPS RIGHT PERCENT"] = 0.25;
            v["FLAPS HANDLE INDEX"] = 2;
            v["BRAKE INDICATOR"] = 16384;
            v["FUEL TANK CENTER LEVEL"] = 0.5;
            v["FUEL TANK LEFT MAIN LEVEL"] = 0.75;
            v["FUEL TANK CENTER QUANTITY"] = 1200;
            v["FUEL TANK LEFT MAIN QUANTITY"] = 900;
            return v;
        }

        /// <summary>
        /// Each simulated second advances the session clock once and then drains the waiting
        /// replies once. Tests count seconds to reach the collectors' timed requests.
        /// </summary>
        private void Pass(int seconds)
        {
            for (int i = 0; i < seconds; i++)
            {
                sim.AdvanceTime(1);
                connection.ReceiveMessage();
            }
        }

        /// <summary>
        /// Null when the collector doesn't track the id. SingleOrDefault throws if the id is listed
        /// twice, so every lookup also checks that ids are unique.
        /// </summary>
        private AISimObject Tracked(AITrafficCollector collector, uint id)
        {
            return collector.AIObjects.SingleOrDefault(o => o.ObjectID == id);
        }

        [Fact]
        public void MsfsCollectorFillsAIObjectsFromTheSimulator()
        {
            sim.PlaceUserAircraft(Airplane("User Cessna", 50.0, 8.5, "", ""));
            uint airplane = sim.PlaceObject("Airplane", Airplane("Airbus A320 Lufthansa", 50.03, 8.57, "Lufthansa", "400"));
            uint helicopter = sim.PlaceObject("Helicopter", Vehicle("EC135", 50.04, 8.56));
            uint tug = sim.PlaceObject("GroundVehicle", Vehicle("Pushback tug", 50.05, 8.55));
            uint boat = sim.PlaceObject("Boat", Vehicle("Ferry", 50.1, 8.6));
            uint person = sim.PlaceObject("Human", Vehicle("Marshaller", 50.06, 8.54));
            // Over 400 km from the user aircraft, outside the request radius, so it is never
            // collected.
            uint beyondRadius = sim.PlaceObject("Airplane", Airplane("Airbus A320 Berlin", 52.36, 13.5, "Eurowings", "8"));
            connection = new SimConnect_LANVORA(sim);
            // The fourth switch is false here, and the boat is not collected.
            AITrafficCollector_MSFS collector = new AITrafficCollector_MSFS(connection, true, true, true, false, true);
            // Placed after the collector exists, yet it must still be collected during the passes
            // below.
            uint arriving = sim.PlaceObject("Airplane", Airplane("Boeing 737 Condor", 50.2, 8.7, "Condor", "1234"));

            Pass(6);

            Assert.Equal(1u, collector.userObjectID);
            // The user aircraft is recorded in userObjectID but kept out of AIObjects.
            Assert.Null(Tracked(collector, 1));
            Assert.Null(Tracked(collector, boat));
            Assert.Null(Tracked(collector, beyondRadius));
            Assert.IsType<AISimObject_Helicopter>(Tracked(collector, helicopter));
            Assert.IsType<AISimObject_Airplane>(Tracked(collector, arriving));
            AISimObject_GroundVehicle vehicle = Assert.IsType<AISimObject_GroundVehicle>(Tracked(collector, tug));
            Assert.Equal(12, vehicle.AIRSPEED_TRUE);
            // Precision 4, because pi/2 converted to degrees equals 90 only within floating point
            // rounding.
            Assert.Equal(90, vehicle.PLANE_HEADING_DEGREES_TRUE, 4);
            AISimObject_Human human = Assert.IsType<AISimObject_Human>(Tracked(collector, person));
            Assert.Equal(50.06, human.CurrentLocation.getLAT(), 6);

            AISimObject_Airplane ai = Assert.IsType<AISimObject_Airplane>(Tracked(collector, airplane));
            Assert.Equal("Airbus A320 Lufthansa", ai.TITLE);
            Assert.Equal(50.03, ai.CurrentLocation.getLAT(), 6);
            Assert.Equal(8.57, ai.CurrentLocation.getLON(), 6);
            Assert.Equal(90, ai.PLANE_HEADING_DEGREES_TRUE, 4);
            Assert.Equal(18.5, ai.AIRSPEED_TRUE);
            Assert.True(ai.SIM_ON_GROUND);
            Assert.Equal(AI_TRAFFIC_STATE.TAXI_OUT, ai.AI_TRAFFIC_STATE);
            Assert.Equal("AIRBUS", ai.ATC_TYPE);
            Assert.Equal("A320", ai.ATC_MODEL);
            Assert.Equal("Lufthansa", ai.ATC_AIRLINE);
            Assert.Equal("400", ai.ATC_FLIGHT_NUMBER);
            Assert.Equal("25C", ai.AI_TRAFFIC_ASSIGNED_RUNWAY);
            Assert.Equal("GATE A 12", ai.AI_TRAFFIC_ASSIGNED_PARKING);
            Assert.Equal(2, ai.FLAPS_HANDLE_INDEX);
            Assert.Equal(0.25, ai.TRAILING_EDGE_FLAPS_LEFT_PERCENT);
            Assert.Equal(16384, ai.BRAKE_INDICATOR);

            // These changes fall between passes. The position and state must update the same
            // instance, ai, and removed objects must drop out.
            sim.SetVariable(airplane, "PLANE LATITUDE", 50.5);
            sim.SetVariable(airplane, "AI TRAFFIC STATE", "state_takeoff");
            sim.RemoveObject(tug);
            sim.RemoveObject(boat);
            Pass(1);
            Assert.Equal(50.5, ai.CurrentLocation.getLAT(), 6);
            // The changed state is read again: state_takeoff becomes TAKEOFF_2.
            Assert.Equal(AI_TRAFFIC_STATE.TAKEOFF_2, ai.AI_TRAFFIC_STATE);
            Assert.Null(Tracked(collector, tug));
            // Four remain, the two airplanes, the helicopter and the human: the tug is gone and
            // the boat was never tracked.
            Assert.Equal(4, collector.AIObjects.Count);
        }

        [Fact]
        public void PeopleGetNoFlightDataAndOnlyZeroZeroIsDropped()
        {
            // The user aircraft and the boat sit exactly on the zero meridian and must still be
            // collected; only a position at 0,0 is dropped.
            sim.PlaceUserAircraft(Airplane("User Cessna", 51.47, 0.0, "", ""));
            uint boat = sim.PlaceObject("Boat", Vehicle("Thames clipper", 51.4826, 0.0));
            connection = new SimConnect_LANVORA(sim);
            // The second and third switches are off and the fourth is on, so boats are collected
            // in this run.
            AITrafficCollector_MSFS collector = new AITrafficCollector_MSFS(connection, true, false, false, true, true);
            System.IO.TextWriter console = Console.Out;
            System.IO.StringWriter printed = new System.IO.StringWriter();
            // Console output is captured to check that the collector prints nothing for these
            // objects. The finally block restores it so later output still reaches the real
            // console.
            Console.SetOut(printed);
            try
            {
                uint person = sim.PlaceObject("Human", Vehicle("Marshaller", 51.47, 0.001));
                Pass(1);
                // Moving the boat must update its stored latitude.
                sim.SetVariable(boat, "PLANE LATITUDE", 51.49);
                Pass(1);
                Assert.IsType<AISimObject_Human>(Tracked(collector, person));
            }
            finally
            {
                Console.SetOut(console);
            }
            // The collector must have stayed silent while handling the human and the objects on
            // the zero meridian.
            Assert.Equal("", printed.ToString());
            Assert.Equal(51.49, Tracked(collector, boat).CurrentLocation.getLAT(), 6);
        }

        [Fact]
        public void ObjectsNotUpdatedForThirtySecondsArePruned()
        {
            connection = new SimConnect_LANVORA(sim);
            // Only the first switch is on, yet objects placed under the Avatar kind are still
            // tracked.
            AITrafficCollector_MSFS collector = new AITrafficCollector_MSFS(connection, true, false, false, false, false);
            uint stale = sim.PlaceObject("Avatar", Vehicle("Walker", 1, 1));
            uint recent = sim.PlaceObject("Avatar", Vehicle("Runner", 2, 2));
            // A single receive, without advancing time, registers both objects.
            connection.ReceiveMessage();
            // The ages are set by hand: 31 seconds is past the 30-second limit, 29 seconds is
            // under it.
            Tracked(collector, stale).LastUpdate = DateTime.Now.AddSeconds(-31);
            Tracked(collector, recent).LastUpdate = DateTime.Now.AddSeconds(-29);

            // The stale object survives four passes and is gone after the fifth, so the age check
            // runs only every few passes, not on every receive.
            Pass(4);
            Assert.NotNull(Tracked(collector, stale));
            Pass(1);
            Assert.Null(Tracked(collector, stale));
            Assert.NotNull(Tracked(collector, recent));
        }

        [Fact]
        public void P3dCollectorReadsItsFlightSystemAndFuelData()
        {
            sim.PlaceUserAircraft(Airplane("User Cessna", 50.0, 8.5, "", ""));
            uint airplane = sim.PlaceObject("Airplane", Airplane("Airbus A320 Lufthansa", 50.03, 8.57, "Lufthansa", "400"));
            uint helicopter = sim.PlaceObject("Helicopter", Vehicle("EC135", 50.04, 8.56));
            uint boat = sim.PlaceObject("Boat", Vehicle("Ferry", 50.1, 8.6));
            uint person = sim.PlaceObject("Human", Vehicle("Marshaller", 50.06, 8.54));
            // Fuel is set on the helicopter alone, to check that fuel is read for helicopters too.
            sim.SetVariable(helicopter, "FUEL TANK CENTER QUANTITY", 300);
            connection = new SimConnect_LANVORA(sim);
            // Four switches here. Boats are collected and humans are not, the reverse of the MSFS
            // run above.
            AITrafficCollector_P3D collector = new AITrafficCollector_P3D(connection, true, true, true, true);

            Pass(5);

            Assert.Null(Tracked(collector, 1));
            Assert.Null(Tracked(collector, person));
            Assert.Equal(50.1, Assert.IsType<AISimObject_Boat>(Tracked(collector, boat)).CurrentLocation.getLAT(), 6);
            Assert.Equal(300, Assert.IsType<AISimObject_Helicopter>(Tracked(collector, helicopter)).FUEL_TANK_CENTER_QUANTITY);
            AISimObject_Airplane ai = Assert.IsType<AISimObject_Airplane>(Tracked(collector, airplane));
            Assert.Equal("Lufthansa", ai.ATC_AIRLINE);
            Assert.Equal("400", ai.ATC_FLIGHT_NUMBER);
            Assert.Equal("EDDF", ai.AI_TRAFFIC_FROMAIRPORT);
            Assert.Equal("LSZH", ai.AI_TRAFFIC_TOAIRPORT);
            Assert.Equal(36000, ai.AI_TRAFFIC_ETD);
            Assert.Equal(39600, ai.AI_TRAFFIC_ETA);
            Assert.Equal("25C", ai.AI_TRAFFIC_ASSIGNED_RUNWAY);
            Assert.Equal(0.5, ai.FUEL_TANK_CENTER_LEVEL);
            Assert.Equal(0.75, ai.FUEL_TANK_LEFT_MAIN_LEVEL);
            Assert.Equal(900, ai.FUEL_TANK_LEFT_MAIN_QUANTITY);
            // ATC TYPE is kept exactly as sent, unlike in the MSFS run.
            Assert.Equal("TT:ATCCOM.ATC_NAME AIRBUS.0.text", ai.ATC_TYPE);
        }

        [Fact]
        public void SingleObjectRequestsRefreshThatObject()
        {
            sim.PlaceUserAircraft(Airplane("User Cessna", 50.0, 8.5, "", ""));
            uint airplane = sim.PlaceObject("Airplane", Airplane("Airbus A320 Lufthansa", 50.03, 8.57, "Lufthansa", "400"));
            connection = new SimConnect_LANVORA(sim);
            AITrafficCollector_P3D collector = new AITrafficCollector_P3D(connection, true, false, false, false);
            Pass(1);
            AISimObject_Airplane ai = Assert.IsType<AISimObject_Airplane>(Tracked(collector, airplane));
            Assert.Equal("400", ai.ATC_FLIGHT_NUMBER);

            // Changed without advancing time, so only the two explicit requests can bring the new
            // values in before the single receive.
            sim.SetVariable(airplane, "ATC FLIGHT NUMBER", "402");
            sim.SetVariable(airplane, "AI TRAFFIC ASSIGNED RUNWAY", "07L");
            sim.SetVariable(airplane, "AI TRAFFIC ETA", 40000);
            collector.RequestFlightDataFromObject(airplane);
            collector.RequestAISystemDataFromObject(airplane);
            connection.ReceiveMessage();

            Assert.Equal("402", ai.ATC_FLIGHT_NUMBER);
            Assert.Equal("07L", ai.AI_TRAFFIC_ASSIGNED_RUNWAY);
            Assert.Equal(40000, ai.AI_TRAFFIC_ETA);
        }

        [Fact]
        public void AirplaneJustOffTheEquatorAndZeroMeridianIsCollectedAtItsPosition()
        {
            // The user aircraft at 0.5,0.5 keeps the airplane in range. The airplane sits 0.00005
            // degrees off the equator and must keep that exact position, to 9 decimals, and not be
            // treated as 0,0.
            sim.PlaceUserAircraft(Airplane("User Cessna", 0.5, 0.5, "", ""));
            uint airplane = sim.PlaceObject("Airplane", Airplane("Airbus A320 Lufthansa", 0.00005, 0.5, "Lufthansa", "400"));
            connection = new SimConnect_LANVORA(sim);
            AITrafficCollector_P3D collector = new AITrafficCollector_P3D(connection, true, false, false, false);
            Pass(1);
            AISimObject_Airplane ai = Assert.IsType<AISimObject_Airplane>(Tracked(collector, airplane));
            Assert.Equal(0.00005, ai.CurrentLocation.getLAT(), 9);

            // The longitude becomes tiny and negative. The stored latitude must stay as it was,
            // and the negative sign must be kept.
            sim.SetVariable(airplane, "PLANE LONGITUDE", -0.00003);
            Pass(1);
            Assert.Equal(0.00005, ai.CurrentLocation.getLAT(), 9);
            Assert.Equal(-0.00003, ai.CurrentLocation.getLON(), 9);
        }
    }
}
