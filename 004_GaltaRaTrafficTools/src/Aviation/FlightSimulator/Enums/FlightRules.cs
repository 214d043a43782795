/*
 * Flight rules value that TrafficFile packs into the high nibble of a flightplan byte.
 */
namespace GaltaRa.TrafficTools.Aviation.FlightSimulator.Enums
{
    public enum FlightRules
    {
        VFR,
        IFR,
        BOAT
    }
}
