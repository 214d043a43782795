/*
 * Tests airport time zones whose daylight rule is ten comma-separated fields. The fields are
 * count/day, month, optional year, time and time flag for the start, then the same five for the
 * end. The Zone helper parses a rule, requires it to be error-free, and calculates intervals
 * around 1 June 2024; only after that are offsets asked for, at instants given in UTC.
 * AssertDaylightBetween probes the seconds on both sides of each change. The remaining tests call
 * DaylightRule.Parse and ErrorChecker.CheckInterval directly and expect one error code per bad
 * field, in field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaltaRa.Databases.Airports;
using GaltaRa.Databases.General;
using Xunit;

namespace GaltaRa.Tests.Databases
{
    public class TimeZoneTests
    {
        [Fact]
        public void DaylightSavingStartsAndEndsOnTheRuleDates()
        {
            // The standard offset is +1 h and daylight is +2 h. With the L flag, 2:00 local
            // standard time on 31 March 2024 is 01:00 UTC, which is the boundary the next two
            // asserts probe.
            AirportTimeZone zone = Zone(3600, 7200, "LAST_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L");
            Assert.True(zone.UsesDST);
            Assert.False(zone.IsDaylightSavingActive(new DateTime(2024, 3, 31, 0, 59, 0)));
            Assert.True(zone.IsDaylightSavingActive(new DateTime(2024, 3, 31, 1, 0, 0)));
            // The end time of 3:00 is local daylight time (+2 h), so standard time resumes at
            // 01:00 UTC on 27 October 2024.
            Assert.Equal(7200, zone.GetOffset(new DateTime(2024, 10, 27, 0, 59, 0)));
            Assert.Equal(3600, zone.GetOffset(new DateTime(2024, 10, 27, 1, 0, 0)));
            Assert.Equal(3600, zone.GetOffset(new DateTime(2025, 1, 15)));
            // Although the intervals were calculated from a 2024 reference date, a daylight
            // interval in July 2023 is still among them.
            Assert.Equal(ZoneType.Daylight, zone.GetActiveZoneIntervals(new DateTime(2023, 7, 1)).Single().Type);
            // An instant beyond the calculated intervals gets the standard offset, even in
            // midsummer.
            Assert.Equal(3600, zone.GetOffset(new DateTime(2030, 7, 1)));
        }

        /// <summary>
        /// ParseInterval must run before CalculateIntervals. The fixed reference date decides which
        /// years the intervals cover, and every test depends on it.
        /// </summary>
        private static AirportTimeZone Zone(int standard, int daylight, string rule)
        {
            AirportTimeZone zone = new AirportTimeZone() { StandardOffset = standard, DaylightOffset = daylight };
            zone.ParseInterval(rule);
            Assert.Empty(zone.DatabaseErrors);
            zone.CalculateIntervals(new DateTime(2024, 6, 1));
            return zone;
        }

        /// <summary>
        /// Start is inclusive and end is exclusive: the second before start and the end instant
        /// itself are standard, while start and the second before end are daylight.
        /// </summary>
        private static void AssertDaylightBetween(AirportTimeZone zone, DateTime start, DateTime end)
        {
            Assert.Equal(zone.StandardOffset, zone.GetOffset(start.AddSeconds(-1)));
            Assert.Equal(zone.DaylightOffset, zone.GetOffset(start));
            Assert.Equal(zone.DaylightOffset, zone.GetOffset(end.AddSeconds(-1)));
            Assert.Equal(zone.StandardOffset, zone.GetOffset(end));
        }

        [Fact]
        public void ARuleThatCrossesTheNewYearEndsInTheFollowingYear()
        {
            // Here the rule starts in October and ends in April of the next year. The first Sunday
            // of October 2023 is the 1st; 2:00 at +10 h gives 16:00 UTC on 30 September. The first
            // Sunday of April 2024 is the 7th; 3:00 at +11 h gives 16:00 UTC on the 6th.
            AirportTimeZone sydney = Zone(36000, 39600, "FIRST_SUN,OCT,,2:00,L,FIRST_SUN,APR,,3:00,L");
            AssertDaylightBetween(sydney, new DateTime(2023, 9, 30, 16, 0, 0), new DateTime(2024, 4, 6, 16, 0, 0));
            AssertDaylightBetween(sydney, new DateTime(2024, 10, 5, 16, 0, 0), new DateTime(2025, 4, 5, 16, 0, 0));
        }

        [Fact]
        public void AZuluTimeChangesAtThatUtcInstant()
        {
            // With the Z flag, 1:00 is used as UTC directly, so no offset is subtracted.
            AirportTimeZone zulu = Zone(3600, 7200, "LAST_SUN,MAR,,1:00,Z,LAST_SUN,OCT,,1:00,Z");
            AssertDaylightBetween(zulu, new DateTime(2024, 3, 31, 1, 0, 0), new DateTime(2024, 10, 27, 1, 0, 0));
        }

        [Fact]
        public void DayNumbersApplyEveryYearAndEachEndTakesItsOwnKind()
        {
            // Plain day numbers repeat every year when the year is empty. 22 March 0:00 at +3:30
            // (12600 s) is 20:30 UTC on the 21st, and 22 September 0:00 at +4:30 is 19:30 UTC on
            // the 21st.
            AssertDaylightBetween(Zone(12600, 16200, "22,MAR,,0:00,L,22,SEP,,0:00,L"), new DateTime(2024, 3, 21, 20, 30, 0), new DateTime(2024, 9, 21, 19, 30, 0));
            // Each end is resolved by its own kind: a day number start (1 April 2:00 at +1 h, so
            // 01:00 UTC) with a last-Sunday end.
            AssertDaylightBetween(Zone(3600, 7200, "1,APR,,2:00,L,LAST_SUN,OCT,,3:00,L"), new DateTime(2024, 4, 1, 1, 0, 0), new DateTime(2024, 10, 27, 1, 0, 0));
            // This is the reverse mix: a last-Sunday start with a day-number end, 30 September
            // 3:00 at +2 h, which is 01:00 UTC.
            AssertDaylightBetween(Zone(3600, 7200, "LAST_SUN,MAR,,2:00,L,30,SEP,,3:00,L"), new DateTime(2024, 3, 31, 1, 0, 0), new DateTime(2024, 9, 30, 1, 0, 0));
        }

        [Fact]
        public void RuleInstantsForCountsAndDayNumbers()
        {
            AirportTimeZone zone = new AirportTimeZone();
            DaylightRule fourth = DaylightRule.Parse("FOURTH_SUN,MAR,,2:00,L,FIRST_SAT,NOV,,2:30,L", 0, 0);
            Assert.Empty(fourth.DatabaseErrors);
            // The zone's offsets are unset here, so the instant equals the rule's wall time. The
            // bool selects the start (true) or the end (false). The Sundays of March 2024 fall on
            // the 3rd, 10th, 17th and 24th, so the fourth is the 24th.
            Assert.Equal(new DateTime(2024, 3, 24, 2, 0, 0), zone.GetIntervalInstant(fourth, 2024, true));
            // 1 November 2024 is a Friday, so the first Saturday is the 2nd.
            Assert.Equal(new DateTime(2024, 11, 2, 2, 30, 0), zone.GetIntervalInstant(fourth, 2024, false));

            DaylightRule fixedDates = DaylightRule.Parse("15,APR,2024,2:00,L,20,SEP,2024,3:00,L", 0, 0);
            Assert.Empty(fixedDates.DatabaseErrors);
            Assert.Equal(Count.DAY_NUMBER, fixedDates.EndCount);
            // An explicit year in the rule wins over the year asked for, so 2030 still gives the
            // 2024 dates.
            Assert.Equal(new DateTime(2024, 4, 15, 2, 0, 0), zone.GetIntervalInstant(fixedDates, 2030, true));
            Assert.Equal(new DateTime(2024, 9, 20, 3, 0, 0), zone.GetIntervalInstant(fixedDates, 2030, false));
        }

        [Fact]
        public void RuleErrorsNameTheFieldThatFailed()
        {
            // Each bad field adds its own code, in field order. LAST_XYZ has a bad day, MRZ a bad
            // month and 20x4 a bad year. 24:60 faults both hours and minutes, and X is a bad flag.
            // On the end side, day 0 is out of range, -1 is a bad year, and 3:0 is a bad time
            // format because the minutes need two digits.
            DaylightRule rule = DaylightRule.Parse("LAST_XYZ,MRZ,20x4,24:60,X,0,OCT,-1,3:0,L", 4, 2);
            Assert.Equal(new[] {
                DatabaseErrorCode.DST_INTERVAL_DAY_INVALID, DatabaseErrorCode.DST_INTERVAL_MONTH_INVALID, DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID,
                DatabaseErrorCode.HOURS_OUT_OF_RANGE, DatabaseErrorCode.MINUTES_OUT_OF_RANGE, DatabaseErrorCode.TIME_FLAG_INVALID,
                DatabaseErrorCode.DST_INTERVAL_DAY_OUT_OF_RANGE, DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID, DatabaseErrorCode.TIME_FORMAT_INVALID },
                rule.DatabaseErrors.Select(e => e.Code).ToArray());
            // NEXT_ is not a known count, and only that field fails.
            Assert.Equal(DatabaseErrorCode.DST_INTERVAL_COUNT_INVALID, DaylightRule.Parse("NEXT_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L", 0, 0).DatabaseErrors.Single().Code);

            // With too few columns only the column error is reported, no field errors, and it
            // keeps the row passed in.
            DatabaseError few = DaylightRule.Parse("LAST_SUN,MAR,,2:00,L", 4, 2).DatabaseErrors.Single();
            Assert.Equal(DatabaseErrorCode.TOO_FEW_COLUMNS, few.Code);
            Assert.Equal(4, few.Row);
            // An eleventh field gives the opposite column error.
            Assert.Equal(DatabaseErrorCode.TOO_MANY_COLUMNS, DaylightRule.Parse("LAST_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L,X", 0, 0).DatabaseErrors.Single().Code);
        }
    }

    /// <summary>
    /// CheckInterval returns true when it found problems. It appends them to the caller's list,
    /// tagged with the row and column passed in.
    /// </summary>
    public class ErrorCheckerTests
    {
        [Fact]
        public void AValidIntervalPasses()
        {
            List<DatabaseError> log = new List<DatabaseError>();
            // A year on the start may sit beside an empty end year. A leading zero in "03:00" and
            // the Z flag are both accepted.
            Assert.False(ErrorChecker.CheckInterval("FOURTH_SUN,MAR,2024,2:00,L,31,OCT,,03:00,Z", 3, 16, log));
            Assert.Empty(log);
        }

        [Fact]
        public void EveryBadFieldIsLoggedWithItsPosition()
        {
            List<DatabaseError> log = new List<DatabaseError>();
            // FOO_BAR fails on both count and day. Then come MRZ, x, 7:5 (format), Q (flag), 32
            // (day out of range), and 24:60, which faults both hours and minutes.
            Assert.True(ErrorChecker.CheckInterval("FOO_BAR,MRZ,x,7:5,Q,32,OCT,,24:60,L", 3, 16, log));
            Assert.Equal(new[] {
                DatabaseErrorCode.DST_INTERVAL_COUNT_INVALID, DatabaseErrorCode.DST_INTERVAL_DAY_INVALID, DatabaseErrorCode.DST_INTERVAL_MONTH_INVALID,
                DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID, DatabaseErrorCode.TIME_FORMAT_INVALID, DatabaseErrorCode.TIME_FLAG_INVALID,
                DatabaseErrorCode.DST_INTERVAL_DAY_OUT_OF_RANGE, DatabaseErrorCode.HOURS_OUT_OF_RANGE, DatabaseErrorCode.MINUTES_OUT_OF_RANGE },
                log.Select(e => e.Code).ToArray());
            Assert.All(log, e => { Assert.Equal(3, e.Row); Assert.Equal(16, e.Column); });
        }

        [Fact]
        public void AWrongColumnCountFails()
        {
            List<DatabaseError> log = new List<DatabaseError>();
            Assert.True(ErrorChecker.CheckInterval("LAST_SUN,MAR", 1, 1, log));
            // Two trailing commas make twelve fields. The log accumulates across calls, so one
            // list ends with both column errors.
            Assert.True(ErrorChecker.CheckInterval("LAST_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L,,", 1, 1, log));
            Assert.Equal(new[] { DatabaseErrorCode.TOO_FEW_COLUMNS, DatabaseErrorCode.TOO_MANY_COLUMNS }, log.Select(e => e.Code).ToArray());
        }
    }
}
