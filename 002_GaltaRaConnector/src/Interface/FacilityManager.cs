/*
 * Kinds of facility records and kinds of facility lists. Both enums are numbered implicitly from
 * zero in declaration order.
 */
using GaltaRa.Connector.General;

namespace GaltaRa.Connector.Interface
{
    public enum FACILITY_DATA_TYPE
    {
        AIRPORT,
        RUNWAY,
        START,
        FREQUENCY,
        HELIPAD,
        APPROACH,
        APPROACH_TRANSITION,
        APPROACH_LEG,
        FINAL_APPROACH_LEG,
        MISSED_APPROACH_LEG,
        DEPARTURE,
        ARRIVAL,
        RUNWAY_TRANSITION,
        ENROUTE_TRANSITION,
        TAXI_POINT,
        TAXI_PARKING,
        TAXI_PATH,
        TAXI_NAME,
        JETWAY,
        VOR,
        NDB,
        WAYPOINT,
        ROUTE,
    };

    public enum FACILITY_LIST_TYPE
    {
        AIRPORT,
        WAYPOINT,
        NDB,
        VOR,
        TACAN,
        /// <summary>
        /// COUNT is 5, the number of list kinds before it. Any new kind must go above it to keep
        /// that true.
        /// </summary>
        COUNT,
    }
}
