/*
 * Checks AirportDBEntry on its 19-column pipe-separated record and on its XML form. The tests
 * cover which column feeds which property, how feet, hours and minutes are converted, and which
 * field errors are reported with their row and column. They also check that invalid values are not
 * stored and how the per-simulator code falls back when its column is empty.
 */
using System.Linq;
using System.Xml;
using GaltaRa.Databases.Airports;
using GaltaRa.Databases.General;
using Xunit;

namespace GaltaRa.Tests.Databases
{
    public class AirportDBEntryTests
    {
        /// <summary>
        /// Columns in order: ID, ICAO, IATA, FAA (empty here), the FS9, FSX and P3DV5 codes, three
        /// more text columns, name, latitude, longitude, elevation in feet, the zulu and daylight
        /// offsets in hours, one more text column, and the taxi-out and taxi-in minutes.
        /// </summary>
        private const string Frankfurt = "EDDF*|EDDF|FRA||EDDF|EDDF|EDDF|Germany|Hesse|Frankfurt|Frankfurt Main|50.033333|008.570556|364|1.00|2.00|EU|12|8";

        [Fact]
        public void ReadsARecordLineAndWritesItBack()
        {
            // 5 is the row number carried into each error. The empty FAA field counts as invalid,
            // so even this good line yields one error.
            AirportDBEntry entry = AirportDBEntry.Parse(Frankfurt, 5);

            Assert.Equal("EDDF*", entry.ID);
            Assert.Equal("EDDF", entry.ICAO);
            Assert.Equal("FRA", entry.IATA);
            Assert.Equal("Frankfurt Main", entry.Name);
            Assert.Equal(50.033333, entry.Latitude, 6);
            Assert.Equal(8.570556, entry.Longitude, 6);
            // Elevation is stored in metres: 364 × 0.3048 = 110.9472.
            Assert.Equal(364 * 0.3048, entry.Height, 6);
            // Hour offsets become seconds (1.00 → 3600, 2.00 → 7200), and taxi minutes become
            // seconds too (12 → 720, 8 → 480).
            Assert.Equal(3600, entry.ZuluOffset);
            Assert.Equal(7200, entry.DaylightOffset);
            Assert.Equal(720, entry.TaxiOutTime);
            Assert.Equal(480, entry.TaxiInTime);
            DatabaseError faa = Assert.Single(entry.Errors);
            Assert.Equal(DatabaseErrorCode.FAA_CODE_INVALID, faa.Code);
            Assert.Equal(5, faa.Row);
            Assert.Equal(AirportDBEntry.ColumnFAA, faa.Column);

            // Writing back must give the same text, including the leading zeros of the longitude
            // and the two-decimal offsets.
            Assert.Equal(Frankfurt, entry.ToCsvString());
        }

        [Fact]
        public void ReadsAnXmlNodeAndWritesXml()
        {
            AirportDBEntry entry = AirportDBEntry.Parse(Frankfurt, 1);
            // An ampersand in the name checks that ToXmlString escapes text and that Parse reads
            // it back.
            entry.Name = "Frankfurt & Main";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(entry.ToXmlString());

            AirportDBEntry read = AirportDBEntry.Parse(doc.DocumentElement);
            Assert.Equal("AirportDBEntry", doc.DocumentElement.Name);
            Assert.Equal("Frankfurt & Main", read.Name);
            Assert.Equal("EDDF", read.ICAO);
            Assert.Equal(8.570556, read.Longitude, 6);
            Assert.Equal(7200, read.DaylightOffset);
            Assert.Equal(480, read.TaxiInTime);
            Assert.Equal(DatabaseErrorCode.FAA_CODE_INVALID, Assert.Single(read.Errors).Code);
            // Errors read from XML carry row -1, since there is no line to refer to.
            Assert.Equal(-1, read.Errors[0].Row);
        }

        [Fact]
        public void BadFieldsAreReportedAndNotStored()
        {
            // Every checked field except FAA is bad here, and the errors come in column order.
            // Even a longitude of plain 8 is reported, as are the negative taxi-in time and the
            // timezone of 15, which is out of range.
            AirportDBEntry entry = AirportDBEntry.Parse("X|ED1F|FR|KFRA|EDDFX|ED|EDDFXY|Germany|Hesse|Frankfurt|Frankfurt Main|95.0|8|tall|15|1,0|EU|a|-1", 9);
            DatabaseErrorCode[] codes = entry.Errors.Select(e => e.Code).ToArray();
            Assert.Equal(new[] {
                DatabaseErrorCode.ICAO_CODE_INVALID, DatabaseErrorCode.IATA_CODE_INVALID, DatabaseErrorCode.FS9_ID_INVALID,
                DatabaseErrorCode.FSX_ID_INVALID, DatabaseErrorCode.P3DV5_ID_INVALID, DatabaseErrorCode.LATITUDE_OUT_OF_RANGE,
                DatabaseErrorCode.LONGITUDE_INVALID, DatabaseErrorCode.ELEVATION_INVALID, DatabaseErrorCode.TIMEZONE_OUT_OF_RANGE,
                DatabaseErrorCode.TIMEZONE_INVALID, DatabaseErrorCode.TAXI_OUT_TIME_INVALID, DatabaseErrorCode.TAXI_IN_TIME_INVALID }, codes);
            Assert.All(entry.Errors, e => Assert.Equal(9, e.Row));
            // Invalid fields are left empty or zero instead of holding the bad text, while the
            // valid FAA code is stored.
            Assert.Equal("", entry.ICAO);
            Assert.Equal("KFRA", entry.FAA);
            Assert.Equal(0, entry.Latitude);

            // Both "1..00" and "-" give TIMEZONE_INVALID, one error for each offset column.
            AirportDBEntry badOffsets = AirportDBEntry.Parse(Frankfurt.Replace("|1.00|2.00|", "|1..00|-|"), 3);
            Assert.Equal(new[] { DatabaseErrorCode.FAA_CODE_INVALID, DatabaseErrorCode.TIMEZONE_INVALID, DatabaseErrorCode.TIMEZONE_INVALID }, badOffsets.Errors.Select(e => e.Code).ToArray());
            // -5.5 hours × 3600 = -19800 seconds.
            Assert.Equal(-19800, AirportDBEntry.Parse(Frankfurt.Replace("|1.00|", "|-5.5|"), 3).ZuluOffset);

            // A wrong column count is the only error reported, so the field checks are skipped in
            // that case.
            Assert.Equal(DatabaseErrorCode.TOO_FEW_COLUMNS, Assert.Single(AirportDBEntry.Parse("EDDF|EDDF|FRA", 2).Errors).Code);
            Assert.Equal(DatabaseErrorCode.TOO_MANY_COLUMNS, Assert.Single(AirportDBEntry.Parse(Frankfurt + "|x", 2).Errors).Code);
        }

        [Fact]
        public void CodeForEachSimulatorFallsBack()
        {
            // Columns five and six hold the FS9 and FSX codes.
            AirportDBEntry both = AirportDBEntry.Parse("ID1||||ABCD|WXYZ||C|S|C|N|1.0|1.0|0|0|0||0|0", 1);
            Assert.Equal("ABCD", both.GetCodeForFS9());
            Assert.Equal("WXYZ", both.GetCodeForFSX());
            AirportDBEntry fs9Only = AirportDBEntry.Parse("ID2||||ABCD|||C|S|C|N|1.0|1.0|0|0|0||0|0", 1);
            // An empty FSX code falls back to the FS9 code, and with every code empty,
            // GetCodeForFS9 returns the ID.
            Assert.Equal("ABCD", fs9Only.GetCodeForFSX());
            Assert.Equal("ID3", AirportDBEntry.Parse("ID3|||||||C|S|C|N|1.0|1.0|0|0|0||0|0", 1).GetCodeForFS9());
        }
    }
}
