/*
 * A grid sector identified by east-west and north-south coordinates that owns its list of
 * crossings; sorting orders sectors by north-south coordinate and breaks ties by east-west.
 */
using System;
using System.Collections.Generic;


namespace GaltaRa.TrafficTools.Aviation.FlightSimulator {
    public class Sector : IComparable<Sector> {
        public ushort EWCoord;
        public ushort NSCoord;
        public uint Pointer;
        public List<SectorCrossing> Crossings;

        public Sector() {
            Crossings = new List<SectorCrossing>();
        }

        public int CompareTo(Sector other) {
            int result = this.NSCoord.CompareTo(other.NSCoord);
            if (result == 0)
                result = this.EWCoord.CompareTo(other.EWCoord);
            return result;
        }
    }
}
