/*
 * Tests the traffic-tools library: its GeoCoord text parsing and formatting, Location
 * measurements, the repeat week number used for flight schedules, and IATA code lookup. This
 * GeoCoord records errors with row, column and the offending text, and exposes the hemisphere as a
 * sign. An error list or null may be passed in, and the errors are read back from the returned
 * coordinate.
 */
using System;
using System.Collections.Generic;
using GaltaRa.TrafficTools.Aviation;
using GaltaRa.TrafficTools.Aviation.FlightSimulator.Enums;
using GaltaRa.TrafficTools.Aviation.Unsafe;
using GaltaRa.TrafficTools.General.Geo;
using GaltaRa.TrafficTools.General.System.Events;
using Xunit;

namespace GaltaRa.Tests.TrafficTools
{
    public class GeoCoordTests
    {
        [Fact]
        public void ParsesAndFormatsTToolsText()
        {
            // 3 and 4 become the Row and Column of any error, as the asserts further down confirm.
            // 47 + 27.5/60 = 47.458333.
            GeoCoord lat = GeoCoord.ParseTTools("N47* 27.50'", 3, 4, new List<Error>(), CoordType.LATITUDE);
            Assert.Empty(lat.Errors);
            Assert.Equal(47 + 27.5 / 60, lat.Value, 9);
            Assert.Equal(CoordSign.N, lat.Sign);
            Assert.Equal("N47* 27.50'", lat.ToTToolsString());

            // Longitude degrees are padded to three digits, and W makes the value negative.
            GeoCoord lon = GeoCoord.ParseTTools("W008* 30.00'", 3, 5, new List<Error>(), CoordType.LONGITUDE);
            Assert.Equal(-8.5, lon.Value, 9);
            Assert.Equal(CoordSign.W, lon.Sign);
            Assert.Equal("W008* 30.00'", lon.ToTToolsString());
        }

        [Fact]
        public void MinutesThatRoundToSixtyCarryIntoTheDegrees()
        {
            // 8.99999 degrees has 59.9994 minutes, which rounds to 60.00. The formatter carries
            // this to E009 00.00, and that text parses back without errors.
            Assert.Equal("E009* 00.00'", GeoCoord.GeoCoordBuilder(8.99999, CoordType.LONGITUDE).ToTToolsString());
            Assert.Equal("N48* 00.00'", GeoCoord.GeoCoordBuilder(47.999999, CoordType.LATITUDE).ToTToolsString());
            Assert.Empty(GeoCoord.ParseTTools("E009* 00.00'", 1, 1, null, CoordType.LONGITUDE).Errors);
        }

        [Fact]
        public void BuilderChecksTheRange()
        {
            // -90 is inside the inclusive range.
            Assert.Empty(GeoCoord.GeoCoordBuilder(-90, CoordType.LATITUDE).Errors);
            // An out-of-range value does not throw: the value is reset to 0 and a single error is
            // recorded.
            GeoCoord lat = GeoCoord.GeoCoordBuilder(90.5, CoordType.LATITUDE);
            Assert.Equal(0, lat.Value);
            Assert.Equal(ErrorCode.LATITUDE_OUT_OF_RANGE, Assert.Single(lat.Errors).Code);
            Assert.Equal(ErrorCode.LONGITUDE_OUT_OF_RANGE, Assert.Single(GeoCoord.GeoCoordBuilder(-180.5, CoordType.LONGITUDE).Errors).Code);
            // Parsing checks the range too, so well-formed N95 gives a range error rather than a
            // format error.
            Assert.Equal(ErrorCode.LATITUDE_OUT_OF_RANGE, Assert.Single(GeoCoord.ParseTTools("N95* 00.00'", 1, 1, null, CoordType.LATITUDE).Errors).Code);
        }

        [Fact]
        public void BadTextGivesAnErrorWithItsPosition()
        {
            Error lat = Assert.Single(GeoCoord.ParseTTools("47.5", 7, 2, null, CoordType.LATITUDE).Errors);
            Assert.Equal(ErrorCode.LATITUDE_INVALID, lat.Code);
            Assert.Equal(7, lat.Row);
            Assert.Equal(2, lat.Column);
            // The error's Message holds the text that failed to parse.
            Assert.Equal("47.5", lat.Message);
            Assert.Equal(ErrorCode.LONGITUDE_INVALID, Assert.Single(GeoCoord.ParseTTools("N47* 27.50'", 7, 3, null, CoordType.LONGITUDE).Errors).Code);
            Assert.Equal(ErrorCode.LATITUDE_MINUTES_OUT_OF_RANGE, Assert.Single(GeoCoord.ParseTTools("S12* 60.00'", 7, 2, null, CoordType.LATITUDE).Errors).Code);
            Assert.Equal(ErrorCode.LONGITUDE_MINUTES_OUT_OF_RANGE, Assert.Single(GeoCoord.ParseTTools("E012* 75.10'", 7, 3, null, CoordType.LONGITUDE).Errors).Code);
        }
    }

    public class TrafficToolsJobTests
    {
        [Fact]
        public void LocationDistanceHeadingAndIntermediatePoint()
        {
            Location frankfurt = Location.LocationBuilder(50.033333, 8.570556, 364);
            Location zurich = Location.LocationBuilder(47.458056, 8.548056, 1416);
            Assert.Equal(154.52, frankfurt.Distance(zurich), 2);
            Assert.Equal(180.3, frankfurt.Heading(zurich), 1);
            // The point sits 60 along the track from Frankfurt. The track runs almost due south,
            // so latitude drops by one degree to about 49.033, which makes one unit a minute of
            // latitude.
            Location between = frankfurt.IntermediateLocation(zurich, 60);
            Assert.Equal(49.033, between.Latitude, 3);
            // The intermediate point keeps the starting height, not the destination's.
            Assert.Equal(364, between.Height);
            Assert.Equal(frankfurt.Distance(zurich) - 60, between.Distance(zurich), 6);
        }

        [Fact]
        public void RepeatWeekNumberFollowsThePeriod()
        {
            // 23:59 on 1 March 2024 pins the results for each period.
            DateTime date = new DateTime(2024, 3, 1, 23, 59, 0);
            Assert.Equal(2, FlightDateTime.CalculateRepeatWeekNumber(date, RepeatPeriod.TWO_WEEK));
            Assert.Equal(4, FlightDateTime.CalculateRepeatWeekNumber(date, RepeatPeriod.FIVE_WEEK));
            Assert.Equal(4, FlightDateTime.CalculateRepeatWeekNumber(date, RepeatPeriod.EIGHT_WEEK));
            Assert.Equal(1, FlightDateTime.CalculateRepeatWeekNumber(new DateTime(2024, 1, 1), RepeatPeriod.FIVE_WEEK));
            // A one-week period always repeats, so the week number is 0. The longer periods give
            // values here between 1 and the period length.
            Assert.Equal(0, FlightDateTime.CalculateRepeatWeekNumber(date, RepeatPeriod.ONE_WEEK));
        }

        [Fact]
        public void IataNamesACodeFromTheShippedFile()
        {
            // The indexer returns the name for a known code and the code itself for an unknown
            // one.
            IATA iata = new IATA();
            Assert.Equal("Frankfurt Main", iata["FRA"]);
            Assert.Equal("XYZ", iata["XYZ"]);
        }
    }
}
