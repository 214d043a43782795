/*
 * Classifies errors by the area they arise in, such as databases, parsing or timezones.
 */
namespace GaltaRa.TrafficTools.General.System.Events
{
    
    public enum ErrorType
    {
        DATABASE,

        AIRPORT_DB,

        AIRCRAFT_DB,

        AIRLINE_DB,

        ROTATION,

        FLIGHT,

        PERFORMANCE,

        MISC,

        FILE,

        SYNTAX,

        PARSE,

        EXCEPTION,

        CALCULATION,

        TIMEZONE,

        FORMAT,

        UNKNOWN,

        /// <summary>
        /// Follows UNKNOWN, so its implicit value is 16.
        /// </summary>
        FLIGHTPLAN

    }
}
