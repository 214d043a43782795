/*
 * Plain data holders for a surface weather report: WeatherInformation groups a timestamp, wind, a
 * condition, visibility and an integer temperature, and the three structs carry the parts with no
 * logic of their own.
 */
using System;

using GaltaRa.Common.Aviation.Airports;

namespace GaltaRa.Common.Environment.Weather
{
    public class WeatherInformation
    {
        public DateTime dateTime { get; set; }
        public Wind Wind_Surface { get;set; }

        public Condition Condition { get; set; }

        public Visibility Visibility_Surface { get; set; }

        public int Temperature_Surface { get; set; }
    }

    /// <summary>
    /// Being a struct, a Wind is returned by copy from Wind_Surface, so assign a whole new Wind
    /// rather than changing one field through the property.
    /// </summary>
    public struct Wind
    {
        public int SpeedKTS { get; set; }
        public int Direction { get; set; }
        
    }

    public struct Visibility
    {
        public int VisibilityInMeters { get; set; }
        public int LowerEndOfLayerInMeters { get; set; } // Where the Lower Layer of the Visibility ends in Meters
        public int UpperEndOfLayerInMeters { get; set; } // Where the Upper Layer of the Visibility ends in Meters

    }

    public struct Condition
    {        
        public bool IsLight { get; set; }
        public bool IsServere { get; set; }
        public bool IsVCT { get; set; }
        public CONDITION_DESCRIPTOR Descriptor { get; set; }
        public WEATHER_PHENOMENA Phenomena { get; set; }
        
    }
}
