/*
 * Repeat period whose ordinal TrafficFile packs into encoded times and uses to index
 * Constants.RepeatTime.
 */
namespace GaltaRa.TrafficTools.Aviation.FlightSimulator.Enums
{
    public enum RepeatPeriod
    {
        ONE_HOUR,
        TWO_HOURS,
        FOUR_HOURS,
        SIX_HOURS,
        EIGHT_HOURS,
        TWELVE_HOURS,
        ONE_DAY,
        ONE_WEEK,
        TWO_WEEK,
        FIVE_WEEK,
        EIGHT_WEEK
    }
}
