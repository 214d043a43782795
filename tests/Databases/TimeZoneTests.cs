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
        private static AirportTimeZone CentralEurope()
        {
            AirportTimeZone zone = new AirportTimeZone() { StandardOffset = 3600, DaylightOffset = 7200 };
            zone.ParseInterval("LAST_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L");
            zone.CalculateIntervals(new DateTime(2024, 6, 1));
            return zone;
        }

        [Fact]
        public void DaylightSavingStartsAndEndsOnTheRuleDates()
        {
            AirportTimeZone zone = CentralEurope();
            Assert.Empty(zone.DatabaseErrors);
            Assert.True(zone.UsesDST);
            Assert.False(zone.IsDaylightSavingActive(new DateTime(2024, 3, 31, 0, 59, 0)));
            Assert.True(zone.IsDaylightSavingActive(new DateTime(2024, 3, 31, 1, 0, 0)));
            Assert.Equal(7200, zone.GetOffset(new DateTime(2024, 10, 27, 0, 59, 0)));
            Assert.Equal(3600, zone.GetOffset(new DateTime(2024, 10, 27, 1, 0, 0)));
            Assert.Equal(3600, zone.GetOffset(new DateTime(2025, 1, 15)));
            Assert.Equal(ZoneType.Daylight, zone.GetActiveZoneIntervals(new DateTime(2023, 7, 1)).Single().Type);
            Assert.Equal(3600, zone.GetOffset(new DateTime(2030, 7, 1)));
        }

        [Fact]
        public void RuleInstantsForCountsAndDayNumbers()
        {
            AirportTimeZone zone = new AirportTimeZone();
            DaylightRule fourth = DaylightRule.Parse("FOURTH_SUN,MAR,,2:00,L,FIRST_SAT,NOV,,2:30,L", 0, 0);
            Assert.Empty(fourth.DatabaseErrors);
            Assert.Equal(new DateTime(2024, 3, 24, 2, 0, 0), zone.GetIntervalInstant(fourth, 2024, true));
            Assert.Equal(new DateTime(2024, 11, 2, 2, 30, 0), zone.GetIntervalInstant(fourth, 2024, false));

            DaylightRule fixedDates = DaylightRule.Parse("15,APR,2024,2:00,L,20,SEP,2024,3:00,L", 0, 0);
            Assert.Empty(fixedDates.DatabaseErrors);
            Assert.Equal(Count.DAY_NUMBER, fixedDates.EndCount);
            Assert.Equal(new DateTime(2024, 4, 15, 2, 0, 0), zone.GetIntervalInstant(fixedDates, 2030, true));
            Assert.Equal(new DateTime(2024, 9, 20, 3, 0, 0), zone.GetIntervalInstant(fixedDates, 2030, false));
        }

        [Fact]
        public void RuleErrorsNameTheFieldThatFailed()
        {
            DaylightRule rule = DaylightRule.Parse("LAST_XYZ,MRZ,20x4,24:60,X,0,OCT,-1,3:0,L", 4, 2);
            Assert.Equal(new[] {
                DatabaseErrorCode.DST_INTERVAL_DAY_INVALID, DatabaseErrorCode.DST_INTERVAL_MONTH_INVALID, DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID,
                DatabaseErrorCode.HOURS_OUT_OF_RANGE, DatabaseErrorCode.MINUTES_OUT_OF_RANGE, DatabaseErrorCode.TIME_FLAG_INVALID,
                DatabaseErrorCode.DST_INTERVAL_DAY_OUT_OF_RANGE, DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID, DatabaseErrorCode.TIME_FORMAT_INVALID },
                rule.DatabaseErrors.Select(e => e.Code).ToArray());
            Assert.Equal(DatabaseErrorCode.DST_INTERVAL_COUNT_INVALID, DaylightRule.Parse("NEXT_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L", 0, 0).DatabaseErrors.Single().Code);

            DatabaseError few = DaylightRule.Parse("LAST_SUN,MAR,,2:00,L", 4, 2).DatabaseErrors.Single();
            Assert.Equal(DatabaseErrorCode.TOO_FEW_COLUMNS, few.Code);
            Assert.Equal(4, few.Row);
            Assert.Equal(DatabaseErrorCode.TOO_MANY_COLUMNS, DaylightRule.Parse("LAST_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L,X", 0, 0).DatabaseErrors.Single().Code);
        }
    }

    public class ErrorCheckerTests
    {
        [Fact]
        public void AValidIntervalPasses()
        {
            List<DatabaseError> log = new List<DatabaseError>();
            Assert.False(ErrorChecker.CheckInterval("FOURTH_SUN,MAR,2024,2:00,L,31,OCT,,03:00,Z", 3, 16, log));
            Assert.Empty(log);
        }

        [Fact]
        public void EveryBadFieldIsLoggedWithItsPosition()
        {
            List<DatabaseError> log = new List<DatabaseError>();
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
            Assert.True(ErrorChecker.CheckInterval("LAST_SUN,MAR,,2:00,L,LAST_SUN,OCT,,3:00,L,,", 1, 1, log));
            Assert.Equal(new[] { DatabaseErrorCode.TOO_FEW_COLUMNS, DatabaseErrorCode.TOO_MANY_COLUMNS }, log.Select(e => e.Code).ToArray());
        }
    }
}
