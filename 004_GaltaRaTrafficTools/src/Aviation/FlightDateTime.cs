/*
 * Holds a flight's date and time together with a start date and a repeat period, and keeps two
 * derived values in step with them: the week of the repeat cycle the flight falls in, and the
 * seconds from the start date to the flight. Every property setter calls RecalculateTimes, so the
 * derived values follow the latest inputs whatever order the properties are set in.
 */
using System;
using GaltaRa.TrafficTools.Aviation.FlightSimulator.Enums;
using GaltaRa.Utilities;
using GaltaRa.Utilities.General;

namespace GaltaRa.TrafficTools.Aviation {
    public class FlightDateTime {
        private RepeatPeriod myRepeatPeriod;
        private DateTime myStartDate;
        private DateTime myDateTime;
        private int myTotalSecondsInWeek;
        private int myRepeatWeekNumber;

        public RepeatPeriod RepeatPeriod {
            get {
                return myRepeatPeriod;
            } set {
                myRepeatPeriod = value;
                RecalculateTimes();
            }
        }

        public DateTime StartDate {
            get {
                return myStartDate;
            }
            set {
                myStartDate = value;
                RecalculateTimes();
            }
        }

        public DateTime DateTime {
            get {
                return myDateTime;
            } set {
                myDateTime = value;
                RecalculateTimes();
            }
        }

        private void RecalculateTimes() {
            myRepeatWeekNumber = CalculateRepeatWeekNumber(myDateTime, myRepeatPeriod);
            // The result is negative when DateTime is earlier than StartDate.
            myTotalSecondsInWeek = (int)(myDateTime - myStartDate).TotalSeconds;
        }

        public static int CalculateRepeatWeekNumber(DateTime date, RepeatPeriod period) {
            int cycleSize = -1;
            // Counting days from one fixed base date puts the same calendar date in the same cycle
            // week on every call.
            DateTime baseDate = new DateTime(1, 1, 1);
            double diff = (date - baseDate).TotalDays;
            switch (period) {
                case RepeatPeriod.TWO_WEEK:
                    cycleSize = 14;
                    break;
                case RepeatPeriod.FIVE_WEEK:
                    cycleSize = 35;
                    break;
                case RepeatPeriod.EIGHT_WEEK:
                    cycleSize = 56;
                    break;
                // Any other period yields week 0, so 0 marks a date with no repeat week.
                default:
                    return 0;
            }
            // The whole days are reduced by Math.Mod to a position in the cycle, and integer
            // division by 7 plus 1 gives a 1-based week; for example 20 days in a TWO_WEEK cycle
            // leave 6, which is week 1, while 27 days leave 13, which is week 2.
            return GaltaRa.Utilities.General.Math.Mod((int)diff, cycleSize) / 7 + 1;
        }
    }
}
