/*
 * Holds one scheduled flight, storing departure and arrival only in UTC and deriving local summer
 * and winter times from them on each read.
 */
using GaltaRa.Common.Aviation.Airports;
using GaltaRa.Common.FlightSimulator.Flightplans;
using GaltaRa.Common.FlightSimulator.Times;
using GaltaRa.Common.Environment.DateTime;

namespace GaltaRa.Common.Flightplans.Timetables
{
    public class TimetableEntry
    {
        /// <summary>
        /// Setters are internal, so only code in the same assembly can fill in an entry.
        /// </summary>
        public Variation Aircraft { get; internal set; }
        public string Airline { get; internal set; }
        public int Flight { get; internal set; }
        public Airport Origin { get; internal set; }
        public Airport Destination { get; internal set; }

        public FSTime DepartureTime_UTC { get; internal set; }
        public FSTime ArrivalTime_UTC { get; internal set; }

        /// <summary>
        /// Departure times use the origin airport's offset and arrival times use the destination's,
        /// so both ends show their own local clock.
        /// </summary>
        public FSTime DepartureTime_Summer { get => DepartureTime_UTC.ToLocal(Origin.getUTCOffset(Timezones.LOCAL_SUMMER)); }
        public FSTime ArrivalTime_Summer { get => ArrivalTime_UTC.ToLocal(Destination.getUTCOffset(Timezones.LOCAL_SUMMER)); }
        public FSTime DepartureTime_Winter { get => DepartureTime_UTC.ToLocal(Origin.getUTCOffset(Timezones.LOCAL_WINTER)); }
        public FSTime ArrivalTime_Winter { get => ArrivalTime_UTC.ToLocal(Destination.getUTCOffset(Timezones.LOCAL_WINTER)); }

        public string Registration { get; internal set; }
    }
}
