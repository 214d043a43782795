/*
 * Defines Subrecord, the shared base holding a short ID and an int Size, and an approach subrecord
 * that adds suffix, runway number and designator, approach type, GPS overlay flag, fix identity,
 * region, airport code, altitude, heading and missed altitude. ApproachLegs_Subrecord and
 * Leg_Subrecord add nothing beyond the base.
 */
using System;
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimualator.SceneryBGL
{
    public class Subrecord
    {
        public short ID { get; internal set; }
        public int Size { get; internal set; }

    }

    public class Approach_Subrecord : Subrecord
    {
        public string Suffix { get; internal set; }
        public int Runway_Number { get; internal set; }
        public string Type { get; internal set; }
        public string Runway_Designator { get; internal set; }
        public bool GPS_Overlay { get; internal set; }
        public string FixIdent_Type { get; internal set; }
        public string FixIdent_ID { get; internal set; }
        public string Region { get; internal set; }
        public string AirportICAO { get; internal set; }
        public double Altitude { get; internal set; }
        public double Heading { get; internal set; }
        public double MissedAltitude { get; internal set; }
        /// <summary>
        /// Private and get-only, created as an empty list, so outside code cannot see or replace
        /// it.
        /// </summary>
        private List<ApproachLegs_Subrecord> ApproachLegs { get; } = new List<ApproachLegs_Subrecord>();
    }

    public class ApproachLegs_Subrecord : Subrecord
    {

    }

    public class Leg_Subrecord : Subrecord
    {

    }
}
