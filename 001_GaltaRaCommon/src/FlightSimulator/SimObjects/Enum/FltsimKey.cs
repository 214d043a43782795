using System;
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.SimObjects.Enum
{
    /// <summary>
    /// The keys of a [fltsim.N] entry.
    /// </summary>
    public enum FltsimKey
    {
        ATC_AIRLINE,
        ATC_ID,
        DESCRIPTION,
        ATC_HEAVY,
        MODEL,
        PANEL,
        ATC_PARKING_CODES,
        ATC_PARKING_TYPE,
        PROP_ANIM_RATIO,
        SIM,
        TEXTURE,
        TITLE,
        UI_CREATED_BY,
        UI_MANUFACTURER,
        UI_TYPE,
        UI_TYPEROLE,
        UI_VARIATION,
        VISUALDAMAGE,
        ICAO_AIRLINE
    }

    public static class FltsimKeyConverter
    {
        /// <summary>
        /// The key that the text names, in any letter case, such as "atc_airline" for ATC_AIRLINE.
        /// Text that names no key throws an ArgumentException, and a null input throws.
        /// </summary>
        public static FltsimKey FromString(string s)
        {
            return (FltsimKey)System.Enum.Parse(typeof(FltsimKey), s, true);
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
            return new List<FltsimKey>()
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
        }
    }
}
