/*
 * Holds a half-open span [Start, End) with its parse errors; the DateTime overload compares Ticks,
 * so Start and End are tick counts when it is used.
 */
using System;
using System.Collections.Generic;
using GaltaRa.Databases.General;

namespace GaltaRa.Databases.Airports {
    public class DaylightInterval {
        public long Start { get; set; }
        public long End { get; set; }
        public List<DatabaseError> Errors { get; set; }

        public static int Year { get; set; }

        public DaylightInterval() {
            Errors = new List<DatabaseError>();
        }

        public bool IsWithinInterval(long time) {
            return (Start <= time) && (time < End);
        }

        public bool IsWithinInterval(DateTime time) {
            return (Start <= time.Ticks) && (time.Ticks < End);
        }
    }
}
