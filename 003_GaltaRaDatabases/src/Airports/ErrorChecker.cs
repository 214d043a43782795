/*
 * Validates the text of one daylight-saving interval: ten fields split by the time-zone separator,
 * read as two groups of day, month, year, time and time flag. CheckInterval checks the field count
 * and then passes each field to the matching helper. Each helper builds its own DatabaseError with
 * the caller's row and column, so one bad interval can log several errors.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using GaltaRa.Databases.General;
using GaltaRa.Databases.Properties;

namespace GaltaRa.Databases.Airports
{
    /// <summary>
    /// Validates daylight-saving interval text. Every problem is appended to errorLog with the
    /// given row and column, and the return value tells whether a check failed.
    /// </summary>
    public static class ErrorChecker
    {
        /// <summary>
        /// An interval with any other field count gets a single column-count error and no field
        /// checks.
        /// </summary>
        public const int DSTIntervalColumnCount = 10;

        /// <summary>
        /// All patterns are anchored and case-sensitive, so "sun" or "SUNDAY" fail.
        /// </summary>
        public const string WeekDayPattern = "^(MON|TUE|WED|THU|FRI|SAT|SUN)$";
        public const string MonthPattern = "^(JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)$";
        public const string CountPattern = "^(FIRST|SECOND|THIRD|FOURTH|FIFTH|LAST)$";
        public const string TimeFlagPattern = "^(L|Z)$";

        public static bool CheckInterval(string input, int row, int column, List<DatabaseError> errorLog)
        {
            // char.Parse requires Resources.TimeZoneSeparator to be exactly one character;
            // otherwise it throws FormatException.
            string[] row_split = input.Split(new char[] { char.Parse(Resources.TimeZoneSeparator) });

            DatabaseError error = new DatabaseError();
            error.Row = row;
            error.Column = column;
            error.Type = DatabaseErrorType.FORMAT;
            error.Message = input;

            // Example: nine fields log TOO_FEW_COLUMNS and return true without checking any field.
            if (row_split.Length > DSTIntervalColumnCount)
            {
                error.Code = DatabaseErrorCode.TOO_MANY_COLUMNS;
                errorLog.Add(error);
            }
            else if (row_split.Length < DSTIntervalColumnCount)
            {
                error.Code = DatabaseErrorCode.TOO_FEW_COLUMNS;
                errorLog.Add(error);
            }
            else
            {
                // Each result is stored before the results are combined, so all ten checks run and
                // every bad field is logged; chaining the calls with || would stop at the first
                // failure.
                bool error1 = CheckIntervalDay(row_split[0], row, column, errorLog);
                bool error2 = CheckIntervalMonth(row_split[1], row, column, errorLog);
                bool error3 = CheckIntervalYear(row_split[2], row, column, errorLog);
                bool error4 = CheckTime(row_split[3], row, column, errorLog);
                bool error5 = CheckTimeFlag(row_split[4], row, column, errorLog);
                bool error6 = CheckIntervalDay(row_split[5], row, column, errorLog);
                bool error7 = CheckIntervalMonth(row_split[6], row, column, errorLog);
                bool error8 = CheckIntervalYear(row_split[7], row, column, errorLog);
                bool error9 = CheckTime(row_split[8], row, column, errorLog);
                bool error10 = CheckTimeFlag(row_split[9], row, column, errorLog);

                return error1 || error2 || error3 || error4 || error5 || error6 || error7 || error8 || error9 || error10;
            }

            return true;
        }
        
        /// <summary>
        /// Accepts either COUNT_WEEKDAY, such as "LAST_SUN", or a plain day number from 1 to 31.
        /// The number is not checked against the month, so "31" passes for any month.
        /// </summary>
        public static bool CheckIntervalDay(string input, int row, int column, List<DatabaseError> errorLog)
        {
            string[] splitDay = input.Split(new char[] { '_' });

            bool error = false;

            // With exactly two parts both halves are checked, so "5TH_SUNDAY" logs a count error
            // and a day error. Any other part count, such as "LAST_SUN_X", falls to the numeric
            // check and fails as DST_INTERVAL_DAY_INVALID.
            if (splitDay.Length == 2)
            {
                if (!Regex.IsMatch(splitDay[0], CountPattern))
                {
                    DatabaseError error0 = new DatabaseError();
                    error0.Row = row;
                    error0.Column = column;
                    error0.Type = DatabaseErrorType.FORMAT;
                    error0.Code = DatabaseErrorCode.DST_INTERVAL_COUNT_INVALID;
                    error0.Message = input;
                    errorLog.Add(error0);
                    error = true;
                }

                if (!Regex.IsMatch(splitDay[1], WeekDayPattern))
                {
                    DatabaseError error1 = new DatabaseError();
                    error1.Row = row;
                    error1.Column = column;
                    error1.Type = DatabaseErrorType.FORMAT;
                    error1.Code = DatabaseErrorCode.DST_INTERVAL_DAY_INVALID;
                    error1.Message = input;
                    errorLog.Add(error1);
                    error = true;
                }

                return error;
            }
            else
            {
                if (!Regex.IsMatch(input, @"^\d+$"))
                {
                    DatabaseError error2 = new DatabaseError();
                    error2.Row = row;
                    error2.Column = column;
                    error2.Type = DatabaseErrorType.FORMAT;
                    error2.Code = DatabaseErrorCode.DST_INTERVAL_DAY_INVALID;
                    error2.Message = input;
                    errorLog.Add(error2);
                    return true;
                }
                else
                {
                    int day = int.Parse(input);
                    // Example: "0" and "32" pass the digit pattern but log
                    // DST_INTERVAL_DAY_OUT_OF_RANGE.
                    if ((day < 1) || (day > 31))
                    {
                        DatabaseError error3 = new DatabaseError();
                        error3.Row = row;
                        error3.Column = column;
                        error3.Type = DatabaseErrorType.FORMAT;
                        error3.Code = DatabaseErrorCode.DST_INTERVAL_DAY_OUT_OF_RANGE;
                        error3.Message = input;
                        errorLog.Add(error3);
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool CheckIntervalMonth(string input, int row, int column, List<DatabaseError> errorLog)
        {
            // Only the upper-case three-letter month abbreviations match.
            if (!Regex.IsMatch(input, MonthPattern))
            {
                DatabaseError error = new DatabaseError();
                error.Row = row;
                error.Column = column;
                error.Type = DatabaseErrorType.FORMAT;
                error.Code = DatabaseErrorCode.DST_INTERVAL_MONTH_INVALID;
                error.Message = input;
                errorLog.Add(error);

                return true;
            }

            return false;
        }

        /// <summary>
        /// An empty year is accepted, so the year field may be left blank; otherwise only digits
        /// are allowed.
        /// </summary>
        public static bool CheckIntervalYear(string input, int row, int column, List<DatabaseError> errorLog)
        {
            if (input.Length > 0)
            {
                if (!Regex.IsMatch(input, @"^\d+$"))
                {
                    DatabaseError error = new DatabaseError();
                    error.Row = row;
                    error.Column = column;
                    error.Type = DatabaseErrorType.FORMAT;
                    error.Code = DatabaseErrorCode.DST_INTERVAL_YEAR_INVALID;
                    error.Message = input;
                    errorLog.Add(error);

                    return true;
                }
                else if (int.Parse(input) < 0)
                {
                    DatabaseError error = new DatabaseError();
                    error.Row = row;
                    error.Column = column;
                    error.Type = DatabaseErrorType.FORMAT;
                    error.Code = DatabaseErrorCode.DST_INTERVAL_YEAR_OUT_OF_RANGE;
                    error.Message = input;
                    errorLog.Add(error);

                    return true;
                }

                return false;
            }

            return false;
        }

        public static bool CheckTime(string input, int row, int column, List<DatabaseError> errorLog)
        {
            // Accepts H:MM or HH:MM with both minute digits required: "7:05" passes, while "7:5"
            // and "07:005" log TIME_FORMAT_INVALID.
            if(Regex.IsMatch(input, @"^\d?\d:\d\d$"))
            {
                bool error = false;
                string[] splitTime = input.Split(new char[] { ':' });

                int hours = int.Parse(splitTime[0]);
                int minutes = int.Parse(splitTime[1]);

                // The two range checks run independently, so "25:75" logs both HOURS_OUT_OF_RANGE
                // and MINUTES_OUT_OF_RANGE; "24:00" is rejected because hours stop at 23.
                if(hours > 23)
                {
                    DatabaseError error0 = new DatabaseError();
                    error0.Row = row;
                    error0.Column = column;
                    error0.Type = DatabaseErrorType.FORMAT;
                    error0.Code = DatabaseErrorCode.HOURS_OUT_OF_RANGE;
                    error0.Message = input;
                    errorLog.Add(error0);

                    error = true;
                }

                if (minutes > 59)
                {
                    DatabaseError error0 = new DatabaseError();
                    error0.Row = row;
                    error0.Column = column;
                    error0.Type = DatabaseErrorType.FORMAT;
                    error0.Code = DatabaseErrorCode.MINUTES_OUT_OF_RANGE;
                    error0.Message = input;
                    errorLog.Add(error0);

                    error = true;
                }


                return error;
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Row = row;
                error.Column = column;
                error.Type = DatabaseErrorType.FORMAT;
                error.Code = DatabaseErrorCode.TIME_FORMAT_INVALID;
                error.Message = input;
                errorLog.Add(error);
            }

            return true;
        }

        public static bool CheckTimeFlag(string input, int row, int column, List<DatabaseError> errorLog)
        {
            // Only a single upper-case L or Z passes.
            if (!Regex.IsMatch(input, TimeFlagPattern))
            {
                DatabaseError error = new DatabaseError();
                error.Row = row;
                error.Column = column;
                error.Type = DatabaseErrorType.FORMAT;
                error.Code = DatabaseErrorCode.TIME_FLAG_INVALID;
                error.Message = input;
                errorLog.Add(error);

                return true;
            }

            return false;
        }
    }
}
