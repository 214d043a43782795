/*
 * Enumerations for request periods, data type codes, object kinds and waypoint flags. The values
 * are fixed explicitly or by declaration order.
 */
namespace GaltaRa.Connector.Interface
{
    public enum PERIOD
    {
        PERIOD_NEVER = 0,
        PERIOD_ONCE = 1,
        PERIOD_VISUAL_FRAME = 2,
        PERIOD_SIM_FRAME = 3,
        PERIOD_SECOND = 4
    }

    /// <summary>
    /// Explicit values match the simulator's data type codes.
    /// </summary>
    public enum DATATYPE
    {
        INT32 = 1,
        FLOAT32 = 3,
        FLOAT64 = 4,
        STRING8 = 5,
        STRING256 = 9
    }

    public enum SIMOBJECT_TYPE
    {
        USER,
        ALL,
        AIRPLANE,
        /// <summary>
        /// AIRCRAFT aliases AIRPLANE as 2. WEAPON is 6, and ANIMAL jumps to 8, leaving 7 unused.
        /// </summary>
        AIRCRAFT = 2,
        HELICOPTER,
        BOAT,
        GROUND,
        WEAPON,
        ANIMAL = 8,
        AVATAR,
        HUMAN,
    }

    /// <summary>
    /// Each value is a distinct power of two, so flags combine with bitwise OR. For example,
    /// ON_GROUND | YIELD_TO_USER = 34603008.
    /// </summary>
    public enum WAYPOINT_FLAGS
    {
        SPEED_REQUESTED = 4,
        HROTTLE_REQUESTED = 8,
        COMPUTE_VERTICAL_SPEED = 16,
        ALTITUDE_IS_AGL = 32,
        ON_GROUND = 1048576,
        REVERSE = 2097152,
        WRAP_TO_FIRST = 4194304,
        YIELD_TO_USER = 33554432
    };
}
