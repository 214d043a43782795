/*
 * Decodes one waypoint record from a scenery BGL byte buffer, including the airway entries
 * attached to it. read checks the record id, then reads the header fields and the packed
 * identifier, region and airport. It then walks RouteCount fixed-size route entries that follow
 * the 28-byte header. Each entry becomes a RouteSegment describing the previous and next waypoint
 * on that route, and it is appended to Segments when either identifier is non-empty.
 */
using GaltaRa.Common.FlightSimualator.SceneryBGL;

using System;
using System.Collections.Generic;
using System.Text;

namespace GaltaRa.Common.FlightSimulator.SceneryBGL
{
    public class WaypointSection
    {
        public int Size;
        public WaypointType Type;
        public int RouteCount;
        public double Latitude;
        public double Longitude;
        public string ID;
        public string Region;
        public string Airport;
        public bool isAirport;

        public List<RouteSegment> Segments = new List<RouteSegment>();


        public void read(byte[] data, int pointer)
        {
            // Any id other than 34 returns at once with no field touched. The buffer must cover
            // the header and every route entry, or BitConverter throws.
            if (BitConverter.ToInt16(data, pointer) != 34)
                return;
            Size = BitConverter.ToInt32(data, pointer + 2);
            var waypointType = data[pointer + 6];
            // Type bytes outside 1 to 7 assign nothing, leaving Type unchanged.
            switch (waypointType)
            {
                case 1:
                    this.Type = WaypointType.NAMED;
                    break;
                case 2:
                    this.Type = WaypointType.UNNAMED;
                    break;
                case 3:
                    this.Type = WaypointType.VOR;
                    break;
                case 4:
                    this.Type = WaypointType.NDB;
                    break;
                case 5:
                    this.Type = WaypointType.OFF_ROUTE;
                    break;
                case 6:
                    this.Type = WaypointType.IAF;
                    break;
                case 7:
                    this.Type = WaypointType.FAF;
                    break;
            }
            // This is a single byte, so at most 255 route entries follow.
            this.RouteCount = data[pointer + 7];
            this.Latitude = 90.0 - (BitConverter.ToInt32(data, pointer + 12) * (180.0 / 0x20000000)); // Latitude = 90 - RawLatitude * 180 / 0x20000000
            this.Longitude = (BitConverter.ToInt32(data, pointer + 8) * (360.0 / 0x30000000)) - 180.0; // Longitude = RawLongitude * 360 / 0x30000000 - 180




            var ident_3 = data[pointer + 20];
            var ident_2 = data[pointer + 21];
            var ident_1 = data[pointer + 22];
            var ICAO_flag = data[pointer + 23];

            // Bytes 20 to 23 are joined with byte 23 as the most significant, which gives the same
            // 32 bits as a little-endian Int32 read at pointer + 20.
            string ID_bits = Convert
                   .ToString(ICAO_flag, 2).PadLeft(8, '0')
                   + Convert.ToString(ident_1, 2).PadLeft(8, '0')
                   + Convert.ToString(ident_2, 2).PadLeft(8, '0')
                   + Convert.ToString(ident_3, 2).PadLeft(8, '0');
            // Keeping the first 27 characters and padding back to 32 drops the low 5 bits, the
            // same as shifting right by 5. For example, 0x00000040 becomes 2.
            ID_bits = ID_bits.Substring(0, 27).PadLeft(32, '0');
            this.ID = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(ID_bits, 2)).Replace("\0", "");


            //Area_Airport
            string region_airport_bits = Convert.ToString(BitConverter.ToInt32(data, pointer + 24), 2).PadLeft(32, '0');
            // This uses the same split as the navaid record: the high 21 bits give the airport and
            // the low 11 bits give the region.
            string region_bits = region_airport_bits.Substring(21, 11);
            string airport_bits = region_airport_bits.Substring(0, 21);

            this.Region = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(region_bits, 2));
            this.Airport = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(airport_bits, 2));

            /************ASSIGNING WAYPOINTS INTO THEIR ROUTE SEGMENTS***********/

            if (this.RouteCount > 0)
            {
                // Each route entry is 33 bytes, starting 28 bytes into the record, so entry 2
                // begins at pointer + 94. Segments is only appended to here, so calling read twice
                // on one object accumulates entries.
                for (var i = 0; i < this.RouteCount; i++)
                {
                    var routeSegment = new RouteSegment();
                    int inner_pointer = pointer + 28 + i * 33;

                    var type = data[inner_pointer];

                    // Route types outside 1 to 3 assign nothing, leaving RouteType at its default.
                    switch (type)
                    {
                        case 1://Low
                            routeSegment.RouteType = RouteType.LOW;
                            break;
                        case 2://High
                            routeSegment.RouteType = RouteType.HIGH;
                            break;
                        case 3://Both
                            routeSegment.RouteType = RouteType.BOTH;
                            break;
                    }

                    // The route name is eight ASCII bytes padded with nul characters, which are
                    // stripped.
                    routeSegment.RouteID = Encoding.ASCII.GetString(data, inner_pointer + 1, 8).Replace("\0", ""); ;


                    string bits1 = Convert.ToString(BitConverter.ToInt32(data, inner_pointer + 9), 2).PadLeft(32, '0');
                    // Substring(30, 2) is the two lowest bits, so the value is 0 to 3. A value of
                    // 1 falls to the default and becomes NAMED.
                    var waypointType_ = Convert.ToInt32(bits1.Substring(30, 2), 2);

                    switch (waypointType_)
                    {
                        case 0: routeSegment.NextWP_Type = WaypointType.UNNAMED; break;
                        case 2://NDB
                            routeSegment.NextWP_Type = WaypointType.NDB;
                            break;
                        case 3://VOR
                            routeSegment.NextWP_Type = WaypointType.VOR;
                            break;
                        case 5:// NAMED
                            routeSegment.NextWP_Type = WaypointType.NAMED;
                            break;
                        default:
                            routeSegment.NextWP_Type = WaypointType.NAMED;
                            break;
                    }

                    // The top 27 bits, which is the word shifted right by 5, are decoded as the
                    // next waypoint's identifier.
                    routeSegment.NextWP_ID = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(bits1.Substring(0, 27), 2));

                    // Region and airport use the same 21/11 bit split as the waypoint's own code.
                    var flag_8bits_and_region_bits = Convert.ToString(BitConverter.ToInt32(data, inner_pointer + 13), 2).PadLeft(32, '0');
                    region_bits = flag_8bits_and_region_bits.Substring(21, 11);
                    airport_bits = flag_8bits_and_region_bits.Substring(0, 21);

                    routeSegment.NextWP_Region = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(region_bits, 2));
                    routeSegment.NextWP_Airport = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(airport_bits, 2));

                    //NEXT WP Min Alt
                    routeSegment.NextWP_MinAlt = BitConverter.ToSingle(data, inner_pointer + 17);

                    /////////////////PREVIOUS WP ////////////////

                    bits1 = Convert.ToString(BitConverter.ToInt32(data, inner_pointer + 21), 2).PadLeft(32, '0');

                    // The previous-waypoint fields repeat the next-waypoint layout 12 bytes later.
                    // The packed type and identifier are at +21, region and airport at +25, and
                    // the minimum altitude at +29.
                    waypointType_ = Convert.ToInt32(bits1.Substring(30, 2), 2);
                    switch (waypointType_)
                    {
                        case 0: routeSegment.PrevWP_Type = WaypointType.UNNAMED; break;
                        case 2://NDB
                            routeSegment.PrevWP_Type = WaypointType.NDB;
                            break;
                        case 3://VOR
                            routeSegment.PrevWP_Type = WaypointType.VOR;
                            break;
                        case 5:// NAMED
                            routeSegment.PrevWP_Type = WaypointType.NAMED;
                            break;
                        default:
                            routeSegment.PrevWP_Type = WaypointType.NAMED;
                            break;
                    }

                    routeSegment.Prev_ID = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(bits1.Substring(0, 27), 2));



                    flag_8bits_and_region_bits = Convert.ToString(BitConverter.ToInt32(data, inner_pointer + 25), 2).PadLeft(32, '0');
                    region_bits = flag_8bits_and_region_bits.Substring(21, 11);
                    airport_bits = flag_8bits_and_region_bits.Substring(0, 21);

                    routeSegment.Prev_Region = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(region_bits, 2));
                    routeSegment.Prev_Airport = GaltaRa.Common.FlightSimualator.SceneryBGL.AirportBGLRecord.DecodeICAO(Convert.ToInt32(airport_bits, 2));

                    //Prev WP Min ALt
                    routeSegment.PrevWP_MinAlt = BitConverter.ToSingle(data, inner_pointer + 29);

                    // An entry is dropped when both its identifiers decode to an empty string, so
                    // Segments can hold fewer than RouteCount items.
                    if (routeSegment.NextWP_ID != "" || routeSegment.Prev_ID != "")
                        this.Segments.Add(routeSegment);
                }

            }
        }
    }

    /// <summary>
    /// Holds one decoded route entry: the route's type and name, plus the kind, identifier, region,
    /// airport and minimum altitude of the waypoint on each side.
    /// </summary>
    public class RouteSegment
    {
        public RouteType RouteType;
        public string RouteID;

        public WaypointType NextWP_Type;
        public string NextWP_ID;
        public string NextWP_Region;
        public string NextWP_Airport;
        public double NextWP_MinAlt;

        public WaypointType PrevWP_Type;
        public string Prev_ID;
        public string Prev_Region;
        public string Prev_Airport;
        public double PrevWP_MinAlt;

    }
}
