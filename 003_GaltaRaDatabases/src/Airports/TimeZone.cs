/*
 * Models an airport time zone as a standard and a daylight offset in seconds, plus daylight-saving
 * rules parsed from ten-field text records. DaylightRule.Parse and its Parse* helpers fill a rule
 * field by field and collect format errors instead of throwing, and ParseInterval adds each rule
 * and its errors to the zone. CalculateIntervals must run before any offset query. It turns the
 * rules into UTC daylight intervals over six years, fills the gaps with standard intervals and
 * sorts them. GetOffset and IsDaylightSavingActive then look up the interval that holds an
 * instant.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GaltaRa.Databases.General;
using GaltaRa.Utilities.General;

namespace GaltaRa.Databases.Airports {
    public class AirportTimeZone {
        /// <summary>
        /// A record has the day, month, year, time and time flag of the start, then the same five
        /// for the end; Parse rejects any other count.
        /// </summary>
        public const int DSTIntervalColumnCount = 10;

        /// <summary>
        /// The patterns are anchored and upper-case only, so a field must be exactly one listed
        /// token before Enum.Parse maps it by name.
        /// </summary>
        public const string WeekDayPattern = "^(MON|TUE|WED|THU|FRI|SAT|SUN)$";
        public const string MonthPattern = "^(JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)$";
        public const string CountPattern = "^(FIRST|SECOND|THIRD|FOURTH|FIFTH|LAST)$";
        public const string TimeFlagPattern = "^(L|Z)$";
        /// <summary>
        /// Offsets are seconds that local time runs ahead of UTC: CalculateIntervals subtracts them
        /// from local rule instants, so with 3600 a local 02:00 becomes 01:00 UTC.
        /// </summary>
        private int _StandardOffset;
        private int _DaylightOffset;
        /// <summary>
        /// This list is empty until CalculateIntervals runs, and until then every query reports
        /// standard time.
        /// </summary>
        private List<ZoneInterval> _ZoneIntervals;
        private List<DaylightRule> _DaylightRules;
        
        public string ID { get; set; }

        public int StandardOffset {
            get {
                return _StandardOffset;
            }
            set {
                _StandardOffset = value;
            }
        }

        public int DaylightOffset {
            get {
                return _DaylightOffset;
            }
            set {
                _DaylightOffset = value;
            }
        }

        public List<ZoneInterval> ZoneIntervals {
            get {
                return _ZoneIntervals;
            }
        }

        public List<DaylightRule> DaylightRules {
            get {
                return _DaylightRules;
            }
        }

        public bool UsesDST {
            get {
                return !(_StandardOffset == _DaylightOffset);
            }
        }

        public event EventHandler<ChangeEventArgs> AirportTimeZoneChanged;

        public List<DatabaseError> DatabaseErrors;

        public AirportTimeZone() {
            _ZoneIntervals = new List<ZoneInterval>();
            _DaylightRules = new List<DaylightRule>();
            DatabaseErrors = new List<DatabaseError>();
        }

        /// <summary>
        /// Uses row and column 0 and adds the rule even when it has errors; fields that failed to
        /// parse keep their defaults.
        /// </summary>
        public void ParseInterval(string inputRule) {
            DaylightRule rule = DaylightRule.Parse(inputRule, 0, 0);
            DatabaseErrors.AddRange(rule.DatabaseErrors);
            DaylightRules.Add(rule);
        }

        /// <summary>
        /// Covers the years from three before date's year to two after, never below year 1, so 2020
        /// gives 2017 to 2022. The start is converted with the standard offset and the end with the
        /// daylight offset, because the end is stated in daylight time.
        /// </summary>
        public void CalculateIntervals(DateTime date) {
            ZoneIntervals.Clear();
            for (int i = System.Math.Max(date.Year - 3, 1); i < date.Year + 3; i++) {
                foreach (DaylightRule rule in _DaylightRules) {
                    DateTime startDT = GetIntervalInstant(rule, i, true).AddSeconds(StandardOffset * -1);
                    // For an OCT to APR rule in 2020, the April 2020 end comes before the October
                    // start, so the end is recomputed in April 2021.
                    DateTime endDT = GetIntervalInstant(rule, i, false).AddSeconds(DaylightOffset * -1);
                    // A rule that crosses the new year ends in the following year.
                    if (endDT < startDT) endDT = GetIntervalInstant(rule, i + 1, false).AddSeconds(DaylightOffset * -1);
                    ZoneInterval interval = new ZoneInterval() { Type = ZoneType.Daylight, StartDate = startDT, EndDate = endDT };
                    _ZoneIntervals.Add(interval);
                }
            }

            // Standard intervals run from each daylight end to the next daylight start in
            // insertion order, which is year by year with rules in list order. With one rule over
            // six years this gives six daylight and five standard intervals, and instants outside
            // them fall in no interval.
            List<ZoneInterval> zones = new List<ZoneInterval>();

            for (int i = 0; i < _ZoneIntervals.Count - 1; i++) {
                ZoneInterval first = _ZoneIntervals[i];
                ZoneInterval next = _ZoneIntervals[i + 1];
                ZoneInterval iv = new ZoneInterval() { StartDate = first.EndDate, EndDate = next.StartDate, Type = ZoneType.Standard};
                zones.Add(iv);
            }

            _ZoneIntervals.AddRange(zones);
            // CompareTo sorts by StartDate only, so daylight and standard intervals end up in time
            // order, which IsDaylightSavingActive relies on.
            _ZoneIntervals.Sort();
            OnAirportTimeZoneChanged();
        }

        private void OnAirportTimeZoneChanged() {
            AirportTimeZoneChanged?.Invoke(this, new ChangeEventArgs { Source = this });
        }

        /// <summary>
        /// The time of day is added to the first of the month before the weekday search. ParseTime
        /// caps hours at 23, so this never moves the date.
        /// </summary>
        public DateTime GetIntervalInstant(DaylightRule rule, int year, bool startDate) {
            DateTime timeZoneChange;

            TimeOffsetFlag intervalOffset = startDate ? rule.StartTimeOffsetFlag : rule.EndTimeOffsetFlag;
            int offset = startDate ? rule.StartTime : rule.EndTime;

            // Each end takes the branch of its own count.
            Count count = startDate ? rule.StartCount : rule.EndCount;
            // This is the weekday form, such as LAST_SUN: the code finds the first matching
            // weekday, and counts other than LAST add their enum value times seven days.
            if (count != Count.DAY_NUMBER) {
                Day day = startDate ? rule.StartWeekDay : rule.EndWeekDay;
                int month = (int)(startDate ? rule.StartMonth : rule.EndMonth);
                timeZoneChange = new DateTime(year, month, 1).AddSeconds(offset);

                while (timeZoneChange.DayOfWeek != (DayOfWeek)day) {
                    timeZoneChange = timeZoneChange.AddDays(1);
                }

                // For LAST SUN MAR 2021, March 1 is a Monday, so the first Sunday is the 7th.
                // Stepping by weeks reaches April 4, and one step back gives March 28.
                if (count == Count.LAST) {
                    while (month == timeZoneChange.Month) {
                        timeZoneChange = timeZoneChange.AddDays(7);
                    }
                    timeZoneChange = timeZoneChange.AddDays(-7);
                }
                else timeZoneChange = timeZoneChange.AddDays((int)count * 7);
            }
            else {
                // A day number with no year applies in every year.
                if (startDate) {
                    // ParseDay checks only 1 to 31, so a day the month lacks, such as 31 with APR,
                    // makes the DateTime constructor throw ArgumentOutOfRangeException.
                    timeZoneChange = new DateTime(rule.StartYear == 0 ? year : rule.StartYear, (int)rule.StartMonth, rule.StartDay).AddSeconds(offset);
                }
                else {
                    timeZoneChange = new DateTime(rule.EndYear == 0 ? year : rule.EndYear, (int)rule.EndMonth, rule.EndDay).AddSeconds(offset);
                }
            }

            // A Z time is already UTC, so the offset that CalculateIntervals takes off (standard
            // for a start, daylight for an end) is put on here.
            if (intervalOffset == TimeOffsetFlag.Z) {
                // With StandardOffset 3600, a 01:00 Z start becomes 02:00 here and 01:00 again
                // after CalculateIntervals subtracts 3600.
                timeZoneChange = timeZoneChange.AddSeconds(startDate ? StandardOffset : DaylightOffset);
            }

            return timeZoneChange;
        }

        /// <summary>
        /// The bounds are UTC and DateTime comparison ignores Kind, so dt is read as UTC;
        /// overlapping intervals can give more than one match.
        /// </summary>
        public List<ZoneInterval> GetActiveZoneIntervals(DateTime dt) {
            List<ZoneInterval> activeIntervals = new List<ZoneInterval>();

            for (int i = 0; i < _ZoneIntervals.Count; i++) {
                if (_ZoneIntervals[i].Contains(dt)) {
                    activeIntervals.Add(_ZoneIntervals[i]);
                }
            }
            
            return activeIntervals;
        }

        /// <summary>
        /// The standard offset is also returned outside the calculated years.
        /// </summary>
        public int GetOffset(DateTime dt) {
            if (IsDaylightSavingActive(dt)) {
                return DaylightOffset;
            }
            return StandardOffset;
        }

        /// <summary>
        /// The first containing interval in list order decides the result, and none means false.
        /// </summary>
        public bool IsDaylightSavingActive(DateTime date) {

            for (int i = 0; i < _ZoneIntervals.Count; i++) {
                if(_ZoneIntervals[i].Contains(date)) {
                    if(_ZoneIntervals[i].Type == ZoneType.Daylight) {
                        return true;
                    } else {
                        return false;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Contains is half-open, so an instant equal to a daylight end belongs to the standard
    /// interval that starts there.
    /// </summary>
    public class ZoneInterval : IComparable<ZoneInterval> {
        public ZoneType Type;
        public DateTime StartDate;
        public DateTime EndDate;
        

        public int CompareTo(ZoneInterval other) {
            return StartDate.CompareTo(other.StartDate);
        }

        public bool Contains(DateTime dateTime) {
            if (StartDate <= dateTime && dateTime < EndDate) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// For each end, the day is either a weekday occurrence (Day -1) or DAY_NUMBER with Day 1 to
    /// 31. Time is seconds since midnight, L means local and Z means UTC, and Year 0 means every
    /// year.
    /// </summary>
    public class DaylightRule {
        public Day StartWeekDay;
        public Day EndWeekDay;
        public Count StartCount;
        public Count EndCount;
        public Month StartMonth;
        public Month EndMonth;
        public int StartDay;
        public int EndDay;
        public int StartYear;
        public int EndYear;
        public int StartTime;
        public int EndTime;
        public TimeOffsetFlag StartTimeOffsetFlag;
        public TimeOffsetFlag EndTimeOffsetFlag;

        public List<DatabaseError> DatabaseErrors;

        public DaylightRule() {
            DatabaseErrors = new List<DatabaseError>();
        }

        /// <summary>
        /// char.Parse needs a one-character separator resource. A wrong field count adds one error
        /// with the given row and column and parses nothing; otherwise each field parser records
        /// its own errors, so one record can report several.
        /// </summary>
        public static DaylightRule Parse(string input, int row, int column) {
            DaylightRule result = new DaylightRule();
            string[] parts = input.Split(char.Parse(Properties.Resources.TimeZoneSeparator));

            DatabaseError dbErr = new DatabaseError() { Row = row, Column = column, Type = DatabaseErrorType.FORMAT, Message = input };
            if (parts.Length > AirportTimeZone.DSTIntervalColumnCount) {
                dbErr.Code = DatabaseErrorCode.TOO_MANY_COLUMNS;
                result.DatabaseErrors.Add(dbErr);
            }
            else {
                if(parts.Length < AirportTimeZone.DSTIntervalColumnCount) {
                    dbErr.Code = DatabaseErrorCode.TOO_FEW_COLUMNS;
                    result.DatabaseErrors.Add(dbErr);
                }
                else {
                    result.ParseDay(parts[0], true);
                    result.ParseMonth(parts[1], true);
                    result.ParseYear(parts[2], true);
                    result.ParseTime(parts[3], true);
                    result.ParseTimeOffsetFlag(parts[4], true);

                    result.ParseDay(parts[5], false);
                    result.ParseMonth(parts[6], false);
                    result.ParseYear(parts[7], false);
                    result.ParseTime(parts[8], false);
                    result.ParseTimeOffsetFlag(parts[9], false);
                }
            }
            return result;
        }

        /// <summary>
        /// Takes COUNT_WEEKDAY with exactly one underscore, or a plain day number. Anything else
        /// goes to the number branch and fails its digit check. Errors use row 0 and 1-based column
        /// 1 for the start or 6 for the end.
        /// </summary>
        public void ParseDay(string input, bool parseStart) {
            string[] subParts = input.Split('_');
            if (subParts.Length == 2) {

                bool hasError = false;
                if (!Regex.IsMatch(subParts[0], AirportTimeZone.CountPattern)) {
                    DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 1 : 6, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_COUNT_INVALID, Message = input };
                    DatabaseErrors.Add(dbErr);
                    hasError = true;
                }
                if (!Regex.IsMatch(subParts[1], AirportTimeZone.WeekDayPattern)) {
                    DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 1 : 6, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_DAY_INVALID };
                    DatabaseErrors.Add(dbErr);
                    hasError = true;
                }

                // Fields are set only when both parts are valid, so a half-valid value leaves the
                // earlier fields unchanged.
                if (!hasError) {
                    if (parseStart) {
                        StartDay = -1;
                        StartCount = (Count)Enum.Parse(typeof(Count), subParts[0]);
                        StartWeekDay = (Day)Enum.Parse(typeof(Day), subParts[1]);
                    }
                    else {
                        EndDay = -1;
                        EndCount = (Count)Enum.Parse(typeof(Count), subParts[0]);
                        EndWeekDay = (Day)Enum.Parse(typeof(Day), subParts[1]);
                    }
                }
            }
            else {
                if (!Regex.IsMatch(input, "^\\d+$")) {
                    DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 1 : 6, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_DAY_INVALID, Message = input };
                    DatabaseErrors.Add(dbErr);
                } else {
                    // A valid number sets Count to DAY_NUMBER, which sends GetIntervalInstant to
                    // its fixed-date branch.
                    int dayNumber = Int32.Parse(input);
                    if (dayNumber < 1 || dayNumber > 31) {
                        DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 1 : 6, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_DAY_OUT_OF_RANGE, Message = input };
                        DatabaseErrors.Add(dbErr);
                    } else {
                        if (parseStart) {
                            StartDay = dayNumber;
                            StartWeekDay = Day.DAY_NUMBER;
                            StartCount = Count.DAY_NUMBER;
                        } else {
                            EndDay = dayNumber;
                            EndCount = Count.DAY_NUMBER;
                            EndWeekDay = Day.DAY_NUMBER;
                        }
                    }
                }
            }
        }

        public void ParseMonth(string input, bool parseStart) {
            if (!Regex.IsMatch(input, AirportTimeZone.MonthPattern)) {
                DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 2 : 7, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_MONTH_INVALID, Message = input };
                DatabaseErrors.Add(dbErr);
            }
            else {
                if (parseStart) {
                    StartMonth = (Month)Enum.Parse(typeof(Month), input);
                }
                else {
                    EndMonth = (Month)Enum.Parse(typeof(Month), input);
                }
            }
        }

        /// <summary>
        /// An empty field leaves the year at 0, which GetIntervalInstant reads as every year.
        /// </summary>
        public void ParseYear(string input, bool parseStart) {
            if (input.Length > 0) {
                if (Regex.IsMatch(input, "^\\d+$")) {
                    int year = Int32.Parse(input);
                    if (year < 0) {
                        DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 3 : 8, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_YEAR_OUT_OF_RANGE, Message = input };
                        DatabaseErrors.Add(dbErr);
                    }
                    else {
                        if (parseStart) {
                            StartYear = year;
                        }
                        else {
                            EndYear = year;
                        }
                    }
                }
                else {
                    DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 3 : 8, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID, Message = input };
                    DatabaseErrors.Add(dbErr);
                }
            }
        }

        /// <summary>
        /// Stores seconds since midnight, so 02:30 gives 2*3600 + 30*60 = 9000. Both range checks
        /// run, so 25:61 records two errors and stores nothing.
        /// </summary>
        public void ParseTime(string input, bool parseStart) {
            if (Regex.IsMatch(input, "^\\d?\\d:\\d\\d$")) {
                bool hasError = false;
                string[] subparts = input.Split(':');
                int hours = Int32.Parse(subparts[0]);
                int minutes = Int32.Parse(subparts[1]);
                if (hours > 23) {
                    DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 4 : 9, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.HOURS_OUT_OF_RANGE, Message = input };
                    DatabaseErrors.Add(dbErr);
                    hasError = true;
                }
                if (minutes > 59) {
                    DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 4 : 9, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.MINUTES_OUT_OF_RANGE, Message = input };
                    DatabaseErrors.Add(dbErr);
                    hasError = true;
                }

                if (!hasError) {
                    int seconds = (hours * 3600) + (minutes * 60);
                    if (parseStart) {
                        StartTime = seconds;
                    }
                    else {
                        EndTime = seconds;
                    }
                }

            }
            else {
                DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 4 : 9, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.TIME_FORMAT_INVALID, Message = input };
                DatabaseErrors.Add(dbErr);
            }
        }

        /// <summary>
        /// GetIntervalInstant treats Z as UTC and any other flag as local time.
        /// </summary>
        public void ParseTimeOffsetFlag(string input, bool parseStart) {
            if (!Regex.IsMatch(input, AirportTimeZone.TimeFlagPattern)) {
                DatabaseError dbErr = new DatabaseError() { Row = 0, Column = parseStart ? 5 : 10, Type = DatabaseErrorType.FORMAT, Code = DatabaseErrorCode.TIME_FLAG_INVALID, Message = input };
                DatabaseErrors.Add(dbErr);
            }
            else {
                if (parseStart) {
                    StartTimeOffsetFlag = (TimeOffsetFlag)Enum.Parse(typeof(TimeOffsetFlag), input);
                }
                else {
                    EndTimeOffsetFlag = (TimeOffsetFlag)Enum.Parse(typeof(TimeOffsetFlag), input);
                }
            }
        }
    }
}
