/*
 * Enumerations for calendar and clock handling: weekdays, Gregorian, Islamic and Persian months,
 * periods, rule kinds, coordinate signs and types, ordinal counts, daylight results, relations,
 * time offset flags and zone types. Several start with ERROR = -1, so a real member is never
 * negative.
 */
namespace GaltaRa.Databases.Airports
{
    public enum Day
    {
        /// <summary>
        /// SUN is 0, so SAT is 6 and DAY_NUMBER is 7, the count of weekdays.
        /// </summary>
        ERROR = -1,
        SUN = 0,
        MON,
        TUE,
        WED,
        THU,
        FRI,
        SAT,
        DAY_NUMBER
    }

    public enum IslamicMonth
    {
        ERROR = -1,
        /// <summary>
        /// MUHARRAM is 1, so DHU_AL_HIJJA is 12, the usual month numbering.
        /// </summary>
        MUHARRAM = 1,
        SAFAR,
        RABI_AL_AWWAL,
        RABI_ATH_THANI,
        JUMADA_AL_ULA,
        JUMADA_AL_AKHIRAH,
        RAJAB,
        SHABAN,
        RAMADAN,
        SHAWWAL,
        DHU_AL_QADAH,
        DHU_AL_HIJJA
    }

    public enum Month
    {
        ERROR = -1,
        /// <summary>
        /// JAN is 1, so DEC is 12 and each value equals its calendar month number.
        /// </summary>
        JAN = 1,
        FEB,
        MAR,
        APR,
        MAY,
        JUN,
        JUL,
        AUG,
        SEP,
        OCT,
        NOV,
        DEC
    };

    public enum PersianMonth
    {
        ERROR = -1,
        FARVARDIN = 1,
        ORDIBEHEST,
        KHORDAD,
        TIR,
        MORDAD,
        SHARIVAR,
        MEHR,
        ABAN,
        AZAR,
        DEY,
        BAHMAN,
        ESFAND
    }

    public enum Period
    {
        YEAR,
        MONTH,
        WEEK,
        DAY
    }

    public enum RuleType { Date, Rule }

    public enum CoordSign { N, E, S, W }

    public enum CoordType { LATITUDE, LONGITUDE }

    public enum Count
    {
        ERROR = -1,
        /// <summary>
        /// FIRST is 0, so TWELFTH is 11, LAST is 12 and DAY_NUMBER is 13.
        /// </summary>
        FIRST,
        SECOND,
        THIRD,
        FOURTH,
        FIFTH,
        SIXTH,
        SEVENTH,
        EIGHT,
        NINTH,
        TENTH,
        ELEVENTH,
        TWELFTH,
        LAST,
        DAY_NUMBER
    }

    public enum DaylightResult
    {
        STD,
        DST,
        BOTH,
        NONE
    }

    public enum Relation
    {
        BEFORE,
        AFTER
    }

    public enum TimeOffsetFlag
    {
        ERROR = -1,
        /// <summary>
        /// L is 0 and Z is 1.
        /// </summary>
        L,
        Z
    }

    public enum ZoneType
    {
        Daylight,
        Standard
    }
}
