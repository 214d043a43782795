/*
 * Represents a latitude or longitude as signed decimal degrees and splits it into a compass sign
 * plus whole and fractional degrees, minutes and seconds. The Value setter is the only code that
 * recomputes these parts, and it reads Type to choose the sign letter, so Type has to be set
 * before Value. ParseTTools reads text such as "N51* 28.50'", GeoCoordBuilder checks the range,
 * and ToTToolsString writes the same format back. Problems are collected in the Errors list of the
 * returned coordinate and are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GaltaRa.TrafficTools.General.System;
using GaltaRa.TrafficTools.General.System.Events;

namespace GaltaRa.TrafficTools.General.Geo {
    public class GeoCoord {
        private double myValue;
        private double myDecimalDegrees;
        private double myDecimalMinutes;
        private double myDecimalSeconds;
        private int myDegrees;
        private int myMinutes;
        private int mySeconds;
        private CoordSign mySign;

        public CoordSign Sign { get; set; }
        public CoordType Type { get; set; }

        public double Value {
            get {
                return myValue;
            }
            set {
                myValue = value;
                // When Type is neither latitude nor longitude, Sign is left as it was.
                switch (Type) {
                    case CoordType.LATITUDE:
                        if (value < 0)
                            Sign = CoordSign.S;
                        else
                            Sign = CoordSign.N;
                        break;
                    case CoordType.LONGITUDE:
                        if (value < 0)
                            Sign = CoordSign.W;
                        else
                            Sign = CoordSign.E;
                        break;
                }

                // For example 12.5125 gives 12 degrees with 0.5125 left over, 30 minutes with 0.75
                // left over, and 45 seconds with about 0 left over; -12.5125 gives the same parts
                // with a south or west sign.
                double valueAbs = Math.Abs(value);
                myDegrees = (int)valueAbs;
                myDecimalDegrees = valueAbs - myDegrees;
                myMinutes = (int)(myDecimalDegrees * 60);
                myDecimalMinutes = (myDecimalDegrees * 60) - myMinutes;
                mySeconds = (int)(myDecimalMinutes * 60);
                myDecimalSeconds = (myDecimalMinutes * 60) - mySeconds;
            }
        }

        public double DecimalDegrees { get { return myDecimalDegrees; } }
        public double DecimalMinutes { get { return myDecimalMinutes; } }
        public double DecimalSeconds { get { return myDecimalSeconds; } }
        public int Degrees { get { return myDegrees; } }
        public int Minutes { get { return myMinutes; } }
        public int Seconds { get { return mySeconds; } }

        public List<Error> Errors { get; set; }

        public GeoCoord() {
            Errors = new List<Error>();
        }

        /// <summary>
        /// Callers detect failure by checking the returned coordinate's Errors; on failure its
        /// Value stays 0. Row and column are copied only into the error.
        /// </summary>
        public static GeoCoord ParseTTools(string input, int row, int column, List<Error> errorLog, CoordType type) {
            GeoCoord result = new GeoCoord();
            Error error = new Error();
            string pattern = "";
            switch (type) {
                case CoordType.LATITUDE:
                    // The pattern is not anchored, so a match inside longer text is accepted.
                    // Two-digit degrees allow 99, and GeoCoordBuilder rejects such values later.
                    pattern = @"([NS])(\d{1,2})\* (\d{1,2}\.\d+)'";
                    break;
                case CoordType.LONGITUDE:
                    pattern = @"([EW])(\d{1,3})\* (\d{1,2}\.\d+)'";
                    break;
            }
            Match m = Regex.Match(input, pattern);
            if (m.Success) {
                double minutes = GaltaRa.Utilities.General.Misc.ParseDouble(m.Groups[3].Value);
                // Whole-number minutes are rejected by the pattern, which requires a decimal
                // point. Minutes of 60 or more are refused.
                if (minutes < 60) {
                    // For example "S33* 52.20'" gives sign -1 and (33 + 52.2 / 60) × -1 = -33.87.
                    int sign = m.Groups[1].Value == "N" || m.Groups[1].Value == "E" ? 1 : -1;
                    // Errors from the range check end up on the new coordinate that
                    // GeoCoordBuilder returns.
                    result = GeoCoordBuilder((double.Parse(m.Groups[2].Value) + (minutes / 60)) * sign, type);
                } else {
                    // For example "N10* 60.50'" matches the pattern but fails here with the
                    // latitude minutes code.
                    error.Row = row;
                    error.Column = column;
                    error.Type = ErrorType.FORMAT;
                    error.Code = type == CoordType.LATITUDE ? ErrorCode.LATITUDE_MINUTES_OUT_OF_RANGE : ErrorCode.LONGITUDE_MINUTES_OUT_OF_RANGE;
                    error.Message = input;
                    result.Errors.Add(error);
                }
            } else {
                // Text that does not match the pattern gets an invalid-latitude or
                // invalid-longitude error that carries the whole input as its message.
                switch (type) {
                    case CoordType.LATITUDE:
                        error.Row = row;
                        error.Column = column;
                        error.Type = ErrorType.FORMAT;
                        error.Code = ErrorCode.LATITUDE_INVALID;
                        error.Message = input;
                        result.Errors.Add(error);
                        break;
                    case CoordType.LONGITUDE:
                        error.Row = row;
                        error.Column = column;
                        error.Type = ErrorType.FORMAT;
                        error.Code = ErrorCode.LONGITUDE_INVALID;
                        error.Message = input;
                        result.Errors.Add(error);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Both bounds are inclusive. An out-of-range value is never assigned, so Value stays 0 and
        /// the error has no row or column.
        /// </summary>
        public static GeoCoord GeoCoordBuilder(double decimalDegrees, CoordType type) {
            GeoCoord result = new GeoCoord() { Type = type };
            switch (type) {
                case CoordType.LATITUDE:
                    if (decimalDegrees >= -90 && decimalDegrees <= 90)
                        result.Value = decimalDegrees;
                    else {
                        Error e = new Error();
                        e.Type = ErrorType.FORMAT;
                        e.Code = ErrorCode.LATITUDE_OUT_OF_RANGE;
                        e.Message = decimalDegrees.ToString();
                        result.Errors.Add(e);
                    }
                    break;
                case CoordType.LONGITUDE:
                    if (decimalDegrees >= -180 && decimalDegrees <= 180)
                        result.Value = decimalDegrees;
                    else {
                        Error e = new Error();
                        e.Type = ErrorType.FORMAT;
                        e.Code = ErrorCode.LONGITUDE_OUT_OF_RANGE;
                        e.Message = decimalDegrees.ToString();
                        result.Errors.Add(e);
                    }
                    break;
            }
            return result;
        }

        public string ToTToolsString() {
            // Minutes that round up to 60.00 are carried into the degrees.
            double minutes = Math.Round(Minutes + DecimalMinutes, 2, MidpointRounding.AwayFromZero);
            // For example 10.99999 degrees gives 59 minutes plus 0.9994, which rounds to 60.00, so
            // degrees become 11 and the output is "N11* 00.00'".
            int degrees = Degrees + (int)(minutes / 60);
            if (Type == CoordType.LATITUDE) {
                // The comma is swapped back to a point so the output matches what ParseTTools
                // reads under a comma-decimal culture.
                return Sign.ToString() + degrees.ToString("00") + "* " + (minutes % 60).ToString("00.00").Replace(",", ".") + "'";
            } else {
                // Longitude degrees are padded to three digits, as in "E005* 30.00'", which
                // matches the three-digit degree group that ParseTTools accepts.
                return Sign.ToString() + degrees.ToString("000") + "* " + (minutes % 60).ToString("00.00").Replace(",", ".") + "'";
            }
        }
    }
}
