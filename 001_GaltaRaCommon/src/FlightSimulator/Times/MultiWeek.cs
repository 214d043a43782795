/*
 * Returns the day index of a date within a repeating cycle, counting whole days from a fixed
 * reference date.
 */
using System;
using GaltaRa.Utilities.General;

namespace GaltaRa.Common.FlightSimulator.Times
{
    public class MultiWeek
    {
        public static int CalculateRepeatDay(DateTime date, int period)
        {
            var calcDate = new DateTime(1902, 3, 17); //nothing magical - this date was assigned some day ago :)
            var days = (int) (date - calcDate).TotalDays;
            // Period is taken in minutes, so 20160 gives 14 days.
            var periodDays = period / 24 / 60;
            return GaltaRa.Utilities.General.Math.Mod(days, periodDays);
        }
    }
}
