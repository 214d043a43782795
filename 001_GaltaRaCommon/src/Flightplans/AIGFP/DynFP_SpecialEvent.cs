/*
 * Describes an event with a UTC start and end, an airport and the flight plan types it involves,
 * and tests whether it overlaps a given week.
 */
using System;
using System.Collections.Generic;

using GaltaRa.Common.Aviation.Airports;
using GaltaRa.Common.Flightplans.Configuration;

namespace GaltaRa.Common.Flightplans.AIGFP
{
    public class DynFP_SpecialEvent
    {
        /// <summary>
        /// Performance Start Date (UTC)
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Performance End Date (UTC)
        /// </summary>
        public DateTime EndDate { get; set; }
        public Airport Location { get; set; }
        /// <summary>
        /// Inclusive overlap test: an event whose EndDate equals monday, or whose StartDate equals
        /// sunday, still counts as in the week.
        /// </summary>
        public bool IsInWeek(DateTime monday, DateTime sunday)
        {
            if (EndDate < monday)
            {
                return false;
            }
            if (StartDate > sunday)
            {
                return false;
            }
            return true;
        }
        public List<FlightplanType> FPTypes { get; } = new List<FlightplanType>();
    }
}
