/*
 * Shared constants: angle and distance conversion factors, time spans in seconds, repeat-period
 * tables indexed by the ONE_HOUR to EIGHT_WEEK codes, bit masks, and numeric codes for flight
 * rules and data kinds.
 */
namespace GaltaRa.Utilities.General
{
    public static class Constants
    {
        public const double PI = 3.141592653589793;
        public const double DEG_2_RAD = 0.017453292519943295;
        public const double RAD_2_DEG = 57.29577951308232;
        /// <summary>
        /// DIST_2_RAD equals DEG_2_RAD / 60, so one distance unit is one minute of arc; RAD_2_DIST
        /// is its reciprocal.
        /// </summary>
        public const double DIST_2_RAD = 0.0002908882086657216;
        public const double RAD_2_DIST = 3437.7467707849396;
        public const double NM_2_METER = 1852.0;
        public const double METER_2_NM = 0.0005399568034557236;
        public const double METER_2_FEET = 3.280839895013123;
        public const double FEET_2_METER = 0.3048;
        public const double NM_2_FT = 6076.115485564304;
        public const double FT_2_NM = 0.00016457883369330455;
        public const double EARTH_MEAN_RADIUS_METERS = 6.371001E+06;
        public const double EARTH_HALF_CIRCUMFERENCE_NMI = 10819.38904;

        public const int DayInSeconds = 24 * 60 * 60;
        public const int WeekInSeconds = DayInSeconds * 7;
        public const int TwelveHoursInSeconds = DayInSeconds / 2;


        /// <summary>
        /// Entries 0 to 7 equal RepeatTime[0..7] / 3600, so entry 7 is 168 hours; the ninth entry
        /// is 0 where RepeatTime holds 1209600.
        /// </summary>
        public static uint[] REPEAT_HOURS = { 1, 2, 4, 6, 8, 12, 24, 168, 0 };
        public static byte[] BGL_FILE_HEADER_BUFFER = new byte[168];

        public const int ONE_HOUR = 0;
        public const int TWO_HOURS = 1;
        public const int FOUR_HOURS = 2;
        public const int SIX_HOURS = 3;
        public const int EIGHT_HOURS = 4;
        public const int TWELVE_HOURS = 5;
        public const int ONE_DAY = 6;
        public const int ONE_WEEK = 7;
        public const int TWO_WEEK = 8;
        public const int FIVE_WEEK = 9;
        public const int EIGHT_WEEK = 10;

        /// <summary>
        /// Indexed by ONE_HOUR to EIGHT_WEEK: RepeatTime[ONE_WEEK] is 604800, and FIVE_WEEK gives
        /// 3024000, five times that.
        /// </summary>
        public static uint[] RepeatTime = { 3600, 7200, 14400, 21600, 28800, 43200, 86400, 604800, 1209600, 3024000, 4838400 };
        /// <summary>
        /// Entry n is 2^n - 1, the low n bits set, for n from 0 to 31; for example
        /// BinaryPositionMask[3] is 7.
        /// </summary>
        public static int[] BinaryPositionMask = new int[] { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047,
			4095, 8191, 16383, 32767, 65535, 131071, 262143, 524287, 1048575, 2097151, 4194303,
			8388607, 16777215, 33554431, 67108863, 134217727, 268435455, 536870911, 1073741823, 2147483647 };

        /// <summary>
        /// IFR and BOAT are single bits 4 and 5 (16 and 32), so both fit in one int; VFR is 0, the
        /// absence of both bits.
        /// </summary>
        public const int VFR = 0;
        public const int IFR = 1 << 4;
        public const int BOAT = 1 << 5;

        public const int AIRPORTS = 1;
        public const int AIRCRAFT_AND_BOATS = 2;
        public const int FLIGHT_PLANS_FS9 = 3;
        public const int TRAFFIC_SECTORS_FS9 = 4;
        public const int FLIGHT_PLANS_FSX = 5;
        public const int TRAFFIC_SECTORS_FSX = 6;
        public const int BOAT_ROUTES = 7;
    }
}
