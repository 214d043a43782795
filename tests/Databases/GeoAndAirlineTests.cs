/*
 * Tests the database layer's coordinate text handling, Location geometry and the airline status
 * list. The GeoCoord checks run a hemisphere-degrees-minutes string to a signed decimal and back.
 * They also check that formatting carries rounded minutes into the degrees, and that each kind of
 * malformed text yields exactly one specific error code. The Location checks measure two airports
 * against each other and then confirm that offset and intermediate points land where they were
 * asked to. The airline test copies the data file into place before building the database and then
 * checks particular entries.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using GaltaRa.Databases.AirlineStatus;
using GaltaRa.Databases.Airports;
using GaltaRa.Databases.General;
using Xunit;

namespace GaltaRa.Tests.Databases
{
    public class GeoAndAirlineTests
    {
        [Fact]
        public void GeoCoordParsesFormatsAndReportsErrors()
        {
            // A southern latitude is negative: 33 + 52.2/60 = 33.87 degrees, so the value is
            // -33.87. Formatting returns the same text.
            GeoCoord lat = GeoCoord.ParseTTools("S33* 52.20'", 2, 11, null, CoordType.LATITUDE);
            Assert.Equal(-(33 + 52.2 / 60), lat.Value, 9);
            Assert.Equal("S33* 52.20'", lat.ToTToolsString());
            Assert.Equal("E008* 30.00'", GeoCoord.GeoCoordBuilder(8.5, CoordType.LONGITUDE).ToTToolsString());
            // 151.999995 is 151 degrees and 59.9997 minutes, which rounds to 60.00. The formatter
            // carries this into the degrees, giving 152 and 00.00 rather than "151* 60.00'".
            Assert.Equal("E152* 00.00'", GeoCoord.GeoCoordBuilder(151.999995, CoordType.LONGITUDE).ToTToolsString());
            // The same carry applies on the negative side: -33.9999999 rounds to S34 with zero
            // minutes.
            Assert.Equal("S34* 00.00'", GeoCoord.GeoCoordBuilder(-33.9999999, CoordType.LATITUDE).ToTToolsString());

            // A bare decimal with no hemisphere letter and no degree or minute marks is rejected
            // as invalid.
            Assert.Equal(DatabaseErrorCode.LATITUDE_INVALID, GeoCoord.ParseTTools("33.87", 2, 11, null, CoordType.LATITUDE).Errors.Single().Code);
            // An N/S letter where a longitude is asked for counts as an invalid longitude, not as
            // a range fault.
            Assert.Equal(DatabaseErrorCode.LONGITUDE_INVALID, GeoCoord.ParseTTools("N33* 52.20'", 2, 12, null, CoordType.LONGITUDE).Errors.Single().Code);
            // Minutes must stay below 60; exactly 60.00 is already out of range.
            Assert.Equal(DatabaseErrorCode.LATITUDE_MINUTES_OUT_OF_RANGE, GeoCoord.ParseTTools("N33* 60.00'", 2, 11, null, CoordType.LATITUDE).Errors.Single().Code);
            Assert.Equal(DatabaseErrorCode.LONGITUDE_MINUTES_OUT_OF_RANGE, GeoCoord.ParseTTools("E151* 60.50'", 2, 12, null, CoordType.LONGITUDE).Errors.Single().Code);
            // W181 exceeds the 180-degree limit and gets the whole-value range code, which differs
            // from the minutes code.
            Assert.Equal(DatabaseErrorCode.LONGITUDE_OUT_OF_RANGE, GeoCoord.ParseTTools("W181* 00.00'", 2, 12, null, CoordType.LONGITUDE).Errors.Single().Code);
        }

        [Fact]
        public void LocationMeasuresAndOffsets()
        {
            Location frankfurt = Location.LocationBuilder(50.033333, 8.570556, 364);
            Location zurich = Location.LocationBuilder(47.458056, 8.548056, 1416);
            // Frankfurt lies slightly east of Zurich, so the heading to Zurich is just west of due
            // south (180.34).
            Assert.Equal(154.52, frankfurt.Distance(zurich), 2);
            Assert.Equal(180.34, frankfurt.Heading(zurich), 2);

            // The arguments are read back by the asserts below: distance 60, heading 90, and a
            // height that is stored as given.
            Location offset = frankfurt.OffsetLocation(60, 90, 5000);
            Assert.Equal(5000, offset.Height);
            Assert.Equal(60, frankfurt.Distance(offset), 6);
            Assert.Equal(90, frankfurt.Heading(offset), 6);

            Location between = frankfurt.IntermediateLocation(zurich, 100);
            // The intermediate point keeps this location's height of 364. It is neither Zurich's
            // 1416 nor a blend of the two.
            Assert.Equal(364, between.Height);
            Assert.Equal(100, frankfurt.Distance(between), 6);
            // The point lies on the track: its remaining distance to Zurich is the total distance
            // minus 100.
            Assert.Equal(frankfurt.Distance(zurich) - 100, between.Distance(zurich), 6);
        }

        [Fact]
        public void AirlineStatusListsDefunctAndRenamedAirlines()
        {
            // The data file copied next to the test assembly is copied again, overwriting any old
            // copy, beside the entry assembly. The constructor below is expected to find it there,
            // and under a test runner the two directories can differ.
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(GeoAndAirlineTests).Assembly.Location), "AirlineStatusDB.txt");
            File.Copy(shipped, Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "AirlineStatusDB.txt"), true);

            AirlineStatusDB db = new AirlineStatusDB();

            AirlineStatusDBEntry berlin = db.List.Single(n => n.ICAO == "BER");
            Assert.Equal("Air Berlin", berlin.Airline);
            Assert.Equal(AirlineStatus.DEFUNCT, berlin.Status);
            AirlineStatusDBEntry tam = db.List.Single(n => n.ICAO == "TAM");
            Assert.Equal(AirlineStatus.RENAMED, tam.Status);
            Assert.Equal("LATAM Brasil", tam.NewName);
            // Neither the header row ("ICAO") nor an airline that is still active appears. The
            // count of 8 pins the file's exact content.
            Assert.DoesNotContain(db.List, n => n.ICAO == "DLH" || n.ICAO == "ICAO");
            Assert.Equal(8, db.List.Count);
        }
    }
}
