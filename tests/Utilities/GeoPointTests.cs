using System.Collections.Generic;
using GaltaRa.Utilities.General;
using Xunit;

namespace GaltaRa.Tests.Utilities
{
    public class GeoPointTests
    {
        private static readonly GeoPoint Seattle = new GeoPoint("N 47 26 56", "W 122 18 34", "433");
        private static readonly GeoPoint NewYork = new GeoPoint("N 40 38 23", "W 73 46 44", "13");

        [Fact]
        public void ParsesTextAndMeasuresDistanceAndHeading()
        {
            Assert.Equal(47.448889, Seattle.getLAT(), 5);
            Assert.Equal(-122.309444, Seattle.getLON(), 5);
            Assert.Equal(433, Seattle.getELEV());
            Assert.Equal(2097.2, Seattle.distance(NewYork), 1);
            Assert.Equal(83.0, Seattle.heading(NewYork), 1);
            Assert.Equal(270.0, new GeoPoint(0, 10).heading(new GeoPoint(0, 0)), 6);
        }

        [Fact]
        public void ParsesSignsAndPartialText()
        {
            GeoPoint p = new GeoPoint("-33.5", "+151 12", "0");
            Assert.Equal(-33.5, p.getLAT(), 9);
            Assert.Equal(151.2, p.getLON(), 9);
            Assert.Equal(0, new GeoPoint("north", "east", "0").getLAT());
        }

        [Fact]
        public void FormatsWithRoundedFractions()
        {
            GeoPoint p = new GeoPoint(47.29, -8.57);
            Assert.Equal("N47 17.40", p.getFormattedLatitude("@DD MM.mm"));
            Assert.Equal("47.29", p.getFormattedLatitude("DD.dd"));
            Assert.Equal("W008 34", p.getFormattedLongitude("@DDD MM"));
            Assert.Equal("-8.57", p.getFormattedLongitude("#D.dd"));
        }

        [Fact]
        public void PointAtHeadingAndDistanceAndIntermediatePoint()
        {
            GeoPoint north = new GeoPoint(new GeoPoint(10, 20), 0, 60);
            Assert.Equal(11, north.getLAT(), 6);
            Assert.Equal(20, north.getLON(), 6);

            GeoPoint half = Seattle.IntermediatePoint(NewYork, Seattle.distance(NewYork) / 2);
            Assert.Equal(Seattle.distance(NewYork) / 2, half.distance(NewYork), 3);

            GeoPoint east = new GeoPoint(new GeoPoint(0, 179.5), 90, 60);
            Assert.Equal(-179.5, east.getLON(), 6);
        }

        [Fact]
        public void CircleAndPolygonContainment()
        {
            GeoPoint centre = new GeoPoint(0, 0);
            Assert.True(new GeoPoint(1, 0).IsInCircle(centre, 60.01));
            Assert.False(new GeoPoint(1, 0).IsInCircle(centre, 59.9));

            List<GeoPoint> square = new List<GeoPoint> { new GeoPoint(0, 0), new GeoPoint(0, 10), new GeoPoint(10, 10), new GeoPoint(10, 0) };
            Assert.True(new GeoPoint(5, 5).IsInPolygon(square));
            Assert.False(new GeoPoint(5, 15).IsInPolygon(square));
            Assert.False(new GeoPoint(5, 5).IsInPolygon(square.GetRange(0, 2)));

            List<GeoPoint> acrossDateLine = new List<GeoPoint> { new GeoPoint(0, 170), new GeoPoint(0, -170), new GeoPoint(10, -170), new GeoPoint(10, 170) };
            Assert.True(new GeoPoint(5, 179).IsInPolygon(acrossDateLine));
            Assert.True(new GeoPoint(5, -179).IsInPolygon(acrossDateLine));
            Assert.False(new GeoPoint(5, 0).IsInPolygon(acrossDateLine));
        }
    }
}
