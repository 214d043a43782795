using System;
using GaltaRa.TrafficTools.Aviation.FlightSimulator.Enums;
using GaltaRa.TrafficTools.General.Geo;

namespace GaltaRa.TrafficTools.Aviation.FlightSimulator {
    /// <summary>
    /// One pass of a flight plan through a sector, with entry and exit times, repeat period and
    /// location; crossings sort by entry time alone, so two with equal entry times compare as equal
    /// whatever their exit times.
    /// </summary>
    public class SectorCrossing : IComparable<SectorCrossing> {
        public TTools.Flightplan ParentFlightplan;
        public Sector Parent;
        public ushort EWCoord;
        public ushort NSCoord;
        public RepeatPeriod RepeatPeriod;
        public double EntryTime;
        public double ExitTime;
        public Location Location;

        public int CompareTo(SectorCrossing other) {
            return this.EntryTime.CompareTo(other.EntryTime);
        }
    }
}
