/*
 * Tests GeoPoint: reading latitude, longitude and elevation from text in several forms, distance
 * and heading between points, pattern-based formatting, QMID values, projecting a point along a
 * heading, and circle and polygon containment. Seattle and New York serve as a fixed reference
 * pair for the measurements.
 */
using System.Collections.Generic;
using GaltaRa.Utilities.General;
using Xunit;

namespace GaltaRa.Tests.Utilities
{
    public class GeoPointTests
    {
        /// <summary>
        /// Text is a hemisphere letter then degrees, minutes and seconds separated by spaces.
        /// Elevation is text as well.
        /// </summary>
        private static readonly GeoPoint Seattle = new GeoPoint("N 47 26 56", "W 122 18 34", "433");
        private static readonly GeoPoint NewYork = new GeoPoint("N 40 38 23", "W 73 46 44", "13");

        [Fact]
        public void ParsesTextAndMeasuresDistanceAndHeading()
        {
            // 47 + 26/60 + 56/3600 = 47.448889; W makes the longitude negative.
            Assert.Equal(47.448889, Seattle.getLAT(), 5);
            Assert.Equal(-122.309444, Seattle.getLON(), 5);
            Assert.Equal(433, Seattle.getELEV());
            Assert.Equal(2097.2, Seattle.distance(NewYork), 1);
            Assert.Equal(83.0, Seattle.heading(NewYork), 1);
            // Along the equator from longitude 10 to 0 the heading is due west, 270. The numeric
            // constructor takes latitude and then longitude.
            Assert.Equal(270.0, new GeoPoint(0, 10).heading(new GeoPoint(0, 0)), 6);
        }

        [Fact]
        public void ParsesSignsAndPartialText()
        {
            // A leading sign replaces the letter. "151 12" is degrees and minutes: 151 + 12/60 =
            // 151.2.
            GeoPoint p = new GeoPoint("-33.5", "+151 12", "0");
            Assert.Equal(-33.5, p.getLAT(), 9);
            Assert.Equal(151.2, p.getLON(), 9);
            // Text with no number parses to 0 rather than throwing.
            Assert.Equal(0, new GeoPoint("north", "east", "0").getLAT());

            // Lowercase s and w also make values negative: 33 + 52/60 = 33.866667.
            GeoPoint lowerCase = new GeoPoint("s 33 52 0", "w 70 47 0", "0");
            Assert.Equal(-33.866667, lowerCase.getLAT(), 5);
            Assert.Equal(-70.783333, lowerCase.getLON(), 5);
            // A comma is accepted as the decimal separator.
            GeoPoint commas = new GeoPoint("N 47,5", "E 8,25", "0");
            Assert.Equal(47.5, commas.getLAT(), 9);
            Assert.Equal(8.25, commas.getLON(), 9);
        }

        [Fact]
        public void FormatsWithRoundedFractions()
        {
            GeoPoint p = new GeoPoint(47.29, -8.57);
            // @ prints the hemisphere letter, DD pads the degrees, and MM.mm gives minutes to two
            // places: 0.29 × 60 = 17.40.
            Assert.Equal("N47 17.40", p.getFormattedLatitude("@DD MM.mm"));
            Assert.Equal("47.29", p.getFormattedLatitude("DD.dd"));
            // DDD pads to three digits. MM with no fraction rounds 0.57 × 60 = 34.2 to 34. # in
            // the next pattern prints a sign instead of a letter.
            Assert.Equal("W008 34", p.getFormattedLongitude("@DDD MM"));
            Assert.Equal("-8.57", p.getFormattedLongitude("#D.dd"));

            GeoPoint whole = new GeoPoint("N 50 02 00", "W 122 18 0", "0");
            Assert.Equal("N50 02.00", whole.getFormattedLatitude("@DD MM.mm"));
            Assert.Equal("N50 02 00", whole.getFormattedLatitude("@DD MM SS"));
            Assert.Equal("W122 18.00", whole.getFormattedLongitude("@DDD MM.mm"));
            Assert.Equal("N47 30 36", new GeoPoint("N 47 30 36", "E 0", "0").getFormattedLatitude("@DD MM SS"));
            // 59.9 seconds is 1.998 minutes, which rounds to 02.00.
            Assert.Equal("N50 02.00", new GeoPoint("N 50 01 59.9", "E 0", "0").getFormattedLatitude("@DD MM.mm"));
            // 47.999999 formatted as DD.dd rounds up to 48.00.
            Assert.Equal("48.00", new GeoPoint("N 47.999999", "E 0", "0").getFormattedLatitude("DD.dd"));
        }

        [Fact]
        public void QmidWrapsEachValueAtItsOwnRange()
        {
            GeoPoint east100 = new GeoPoint(0, 100);
            GeoPoint west140 = new GeoPoint(0, -140);
            // Longitudes 100 E and 140 W must not collide; the expected numbers pin the QMID_V
            // values for 140 W and 50 E.
            Assert.NotEqual(west140.getQMID_V(), east100.getQMID_V());
            Assert.Equal(174762, west140.getQMID_V());
            Assert.Equal(1004885, new GeoPoint(0, 50).getQMID_V());
        }

        [Fact]
        public void PointAtHeadingAndDistanceAndIntermediatePoint()
        {
            // The constructor takes origin, heading and distance. 60 due north moves exactly one
            // degree of latitude.
            GeoPoint north = new GeoPoint(new GeoPoint(10, 20), 0, 60);
            Assert.Equal(11, north.getLAT(), 6);
            Assert.Equal(20, north.getLON(), 6);

            GeoPoint half = Seattle.IntermediatePoint(NewYork, Seattle.distance(NewYork) / 2);
            // Halfway along the track, the remaining distance to New York equals half the total,
            // to three places.
            Assert.Equal(Seattle.distance(NewYork) / 2, half.distance(NewYork), 3);

            // Passing the antimeridian wraps the longitude to -179.5 rather than 180.5.
            GeoPoint east = new GeoPoint(new GeoPoint(0, 179.5), 90, 60);
            Assert.Equal(-179.5, east.getLON(), 6);
        }

        [Fact]
        public void CircleAndPolygonContainment()
        {
            GeoPoint centre = new GeoPoint(0, 0);
            // One degree of latitude is 60, so a radius of 60.01 includes the point and 59.9
            // excludes it.
            Assert.True(new GeoPoint(1, 0).IsInCircle(centre, 60.01));
            Assert.False(new GeoPoint(1, 0).IsInCircle(centre, 59.9));

            List<GeoPoint> square = new List<GeoPoint> { new GeoPoint(0, 0), new GeoPoint(0, 10), new GeoPoint(10, 10), new GeoPoint(10, 0) };
            Assert.True(new GeoPoint(5, 5).IsInPolygon(square));
            Assert.False(new GeoPoint(5, 15).IsInPolygon(square));
            // Two vertices do not enclose an area, so nothing is inside.
            Assert.False(new GeoPoint(5, 5).IsInPolygon(square.GetRange(0, 2)));

            // This polygon spans 170 E to 170 W across the antimeridian. Points on both sides of
            // 180 count as inside and longitude 0 does not, so edges take the short way across
            // 180.
            List<GeoPoint> acrossDateLine = new List<GeoPoint> { new GeoPoint(0, 170), new GeoPoint(0, -170), new GeoPoint(10, -170), new GeoPoint(10, 170) };
            Assert.True(new GeoPoint(5, 179).IsInPolygon(acrossDateLine));
            Assert.True(new GeoPoint(5, -179).IsInPolygon(acrossDateLine));
            Assert.False(new GeoPoint(5, 0).IsInPolygon(acrossDateLine));
        }
    }
}
