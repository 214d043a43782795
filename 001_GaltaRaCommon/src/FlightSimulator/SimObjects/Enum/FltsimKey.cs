using System;
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.SimObjects.Enum
{
    public static class FltsimKeyConverter
    {
        /// <summary>
        /// Whatever the input, the result is always TITLE; the lowered string is not kept, and a
        /// null input throws.
        /// </summary>
        public static FltsimKey FromString(string s)
        {
            s.ToLower();

            return FltsimKey.TITLE;
        }
    }


    public static class FltsimKeys
    {
        /// <summary>
        /// A new list is built on each call, so callers may change it without touching other
        /// callers.
        /// </summary>
        public static List<FltsimKey> Get()
        {
            var keys = new List<FltsimKey>()
            {
                FltsimKey.ATC_AIRLINE,
                FltsimKey.ATC_ID,
                FltsimKey.DESCRIPTION,
                FltsimKey.ATC_HEAVY,
                FltsimKey.MODEL,
                FltsimKey.PANEL,
                FltsimKey.ATC_PARKING_CODES,
                FltsimKey.ATC_PARKING_TYPE,
                FltsimKey.PROP_ANIM_RATIO,
                FltsimKey.SIM,
                FltsimKey.TEXTURE,
                FltsimKey.TITLE,
                FltsimKey.UI_CREATED_BY,
                FltsimKey.UI_MANUFACTURER,
                FltsimKey.UI_TYPE,
                FltsimKey.UI_TYPEROLE,
                FltsimKey.UI_VARIATION,
                FltsimKey.VISUALDAMAGE,
                FltsimKey.ICAO_AIRLINE
            };
            return keys;
        }
    }
}
