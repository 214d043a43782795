/*
 * Checks XMLFile_AirportInformation.LoadFile against one airport XML written to a fresh temporary
 * file per test. It verifies that attributes and the nested waypoint, runway, approach, departure,
 * parking area and parking elements map onto the XML_ types. It also verifies that comment nodes
 * inside taxi instructions don't turn into entries, and that a file that can't be parsed, or
 * doesn't exist, gives an empty result instead of an exception.
 */
using System.IO;
using GaltaRa.Common.FlightSimulator.Airports.Configuration;
using Xunit;

namespace GaltaRa.Tests.Common
{
    public class AirportInformationTests
    {
        /// <summary>
        /// The values are picked to hit parser edge cases: onGround in two casings, a list with a
        /// space after the comma, one with an empty middle item, one with a trailing comma, an
        /// Other taxi element and a fractional pad altitude.
        /// </summary>
        private const string Xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Airports>
  <Airport id=""EDDF"" name=""Frankfurt Main"" lat=""50.0333"" lon=""8.5706"" alt=""364"">
    <Waypoints>
      <wp id=""A1"" lat=""50.04"" lon=""8.55"" alt=""364"" spd=""15"" onGround=""True"" />
      <wp id=""F2"" lat=""50.10"" lon=""8.40"" alt=""3000"" spd=""180"" onGround=""false"" />
    </Waypoints>
    <Runways>
      <Runway type=""Runway"">
        <Approaches>
          <Approach id=""ILS25C""><Waypoints list=""F2, A1"" /></Approach>
        </Approaches>
        <Departures>
          <Departure id=""SOBRA""><Waypoints list=""A1,,F2"" /></Departure>
        </Departures>
      </Runway>
      <Runway type=""Pad"" isParking=""true"" lat=""50.05"" lon=""8.58"" alt=""365.5"" hdg=""90"" airlines=""DLH, CFG"" />
    </Runways>
    <ParkingAreas>
      <ParkingArea>
        <TaxiInstructions><Set id=""IN1"" list=""A1,F2,"" /></TaxiInstructions>
        <Parking id=""V101"" lat=""50.051"" lon=""8.581"" alt=""364"" hdg=""270"" airlines=""DLH"">
          <TaxiInstructions><In list=""A1"" /><Out list=""A1,F2"" /><Other list=""X"" /></TaxiInstructions>
        </Parking>
      </ParkingArea>
    </ParkingAreas>
  </Airport>
</Airports>";

        [Fact]
        public void LoadFileReadsTheAirportTree()
        {
            // A random name keeps tests run in parallel from sharing one file.
            string file = Path.Combine(Path.GetTempPath(), "galtara-airport-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(file, Xml);

            XML_AirportInformation info = XMLFile_AirportInformation.LoadFile(file);

            Assert.Equal("EDDF", info.ID);
            Assert.Equal("Frankfurt Main", info.Name);
            Assert.Equal(8.5706, info.Airport_Location_Lon);
            Assert.Equal(364, info.Airport_Location_Alt);
            Assert.Equal(2, info.Waypoints.Count);
            // onGround="True" with a capital letter reads as true.
            Assert.True(info.Waypoints[0].OnGround);
            Assert.Equal(180, info.Waypoints[1].Speed);

            XML_Runway runway = info.Runways[0];
            Assert.Equal("ILS25C", runway.Approaches[0].ID);
            // "F2, A1" yields "F2" and "A1", so the items are trimmed after splitting on commas.
            Assert.Equal(new[] { "F2", "A1" }, runway.Approaches[0].Waypoints);
            // An empty item between two commas is kept as "". The trailing comma of IN1 below adds
            // no item, so only a final empty piece is dropped.
            Assert.Equal(new[] { "A1", "", "F2" }, runway.Departures[0].Waypoints);
            // IsParking is false when the attribute is absent.
            Assert.False(runway.IsParking);
            XML_Runway pad = info.Runways[1];
            Assert.True(pad.IsParking);
            Assert.Equal(365.5, pad.Pad_Location_Alt);
            Assert.Equal(new[] { "DLH", "CFG" }, pad.Airlines);

            XML_ParkingArea area = Assert.Single(info.ParkingAreas);
            // Each Set element becomes one entry, with its id attribute as Transition_ID.
            Assert.Equal("IN1", area.TaxiInsructions[0].Transition_ID);
            Assert.Equal(new[] { "A1", "F2" }, area.TaxiInsructions[0].Waypoints);
            // Parking elements are returned in the list named HeliPads.
            XML_Parking parking = Assert.Single(area.HeliPads);
            Assert.Equal("V101", parking.ID);
            Assert.Equal(270, parking.Pad_Location_Hdg);
            // In and Out children fill separate lists, and the Other element's X lands in neither.
            Assert.Equal(new[] { "A1" }, Assert.Single(parking.TaxiIn_Waypoints).Waypoints);
            Assert.Equal(new[] { "A1", "F2" }, Assert.Single(parking.TaxiOut_Waypoints).Waypoints);
        }

        [Fact]
        public void CommentsInTaxiInstructionsAreSkipped()
        {
            string file = Path.Combine(Path.GetTempPath(), "galtara-airport-" + Path.GetRandomFileName() + ".xml");
            // Replace changes every occurrence, so both the area's and the parking's
            // TaxiInstructions get a comment as their first child. Each list must still hold
            // exactly one entry.
            File.WriteAllText(file, Xml.Replace("<TaxiInstructions>", "<TaxiInstructions><!-- via A -->"));

            XML_AirportInformation info = XMLFile_AirportInformation.LoadFile(file);

            XML_ParkingArea area = Assert.Single(info.ParkingAreas);
            Assert.Equal("IN1", Assert.Single(area.TaxiInsructions).Transition_ID);
            Assert.Single(Assert.Single(area.HeliPads).TaxiOut_Waypoints);
        }

        [Fact]
        public void AnUnreadableFileGivesTheEmptyResult()
        {
            string file = Path.Combine(Path.GetTempPath(), "galtara-airport-" + Path.GetRandomFileName() + ".xml");
            // Only the airport element ends in alt="364">, so only its altitude becomes 364.5.
            // That must make the whole load fail the same way a missing file does, although the
            // pad's 365.5 loads fine.
            File.WriteAllText(file, Xml.Replace(@" alt=""364"">", @" alt=""364.5"">"));
            foreach (string location in new[] { file, file + ".missing" })
            {
                XML_AirportInformation info = XMLFile_AirportInformation.LoadFile(location);
                // "Empty" means ID is null and the lists exist but hold nothing; they are not
                // null.
                Assert.Null(info.ID);
                Assert.Empty(info.Waypoints);
                Assert.Empty(info.Runways);
            }
        }
    }
}
