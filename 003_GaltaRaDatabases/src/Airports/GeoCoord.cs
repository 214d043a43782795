using GaltaRa.Databases.General;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GaltaRa.Databases.Airports {

    /// <summary>
    /// Represents a latitude or longitude dimension
    /// </summary>
    public class GeoCoord {
        /// <summary>
        /// Returns the sign of the GeoCoord as <c>CoordSign</c>
        /// </summary>
        public CoordSign Sign { get; set; }

        /// <summary>
        /// Returns the type of the GeoCoord as <c>CoordType</c>
        /// Can be either LATITUDE or LONGITUDE.
        /// </summary>
        public CoordType Type { get; set; }

        /// <summary>
        /// Returns the GeoCoord in decimal degrees
        /// </summary>
        public double Value {
            get {
                return myValue;
            }
            set {
                myValue = value;
                // Type must be set before Value, because the sign letter is picked from Type; with
                // neither type matched, Sign keeps its previous value.
                switch (Type) {
                    case CoordType.LATITUDE:
                        if (value < 0) Sign = CoordSign.S;
                        else Sign = CoordSign.N;
                        break;
                    case CoordType.LONGITUDE:
                        if (value < 0) Sign = CoordSign.W;
                        else Sign = CoordSign.E;
                        break;
                }
                // The parts are split from the absolute value, so Degrees, Minutes and Seconds are
                // never negative and the hemisphere lives only in Sign. For -12.5125: Degrees 12,
                // Minutes 30, Seconds 45, Sign S for a latitude.
                double tempValue = Math.Abs(value);
                myDegrees = (int) tempValue;
                myDecimalDegrees = tempValue - myDegrees;

                // Each step takes the whole part of the fraction times 60 and keeps the remainder
                // for the next step; floating-point remainders can make a part one lower than
                // expected, with the rest held in the decimal field.
                myMinutes = (int) (myDecimalDegrees * 60);

                myDecimalMinutes = (myDecimalDegrees * 60) - myMinutes;

                mySeconds = (int) (myDecimalMinutes * 60);

                myDecimalSeconds = (myDecimalMinutes * 60) - mySeconds;
            }
        }
        /// <summary>
        /// Returns the decimal part of the degrees of the GeoCoord
        /// </summary>
        public double DecimalDegrees { get { return myDecimalDegrees; } }
        /// <summary>
        /// Returns the decimal part of the minutes of the GeoCoord
        /// </summary>
        public double DecimalMinutes { get { return myDecimalMinutes; } }
        /// <summary>
        /// Returns the decimal part of the seconds of the GeoCoord
        /// </summary>
        public double DecimalSeconds { get { return myDecimalSeconds; } }

        private double myValue;
        private double myDecimalDegrees;
        private double myDecimalMinutes;
        private double myDecimalSeconds;

        /// <summary>
        /// Returns the integer part of the degrees of the GeoCoord
        /// </summary>
        public int Degrees { get { return myDegrees; } }
        /// <summary>
        /// Returns the integer part of the degrees of the minutes of the GeoCoord
        /// </summary>
        public int Minutes { get { return myMinutes; } }

        private int myDegrees;
        private int myMinutes;

        /// <summary>
        /// Returns the integer part of the seconds of the GeoCoord
        /// </summary>
        public int Seconds { get { return mySeconds; } }

        private int mySeconds;
        /// <summary>
        /// Represents the presence or absence of errors during parsing or building the object
        /// </summary>
        public List<DatabaseError> Errors { get; set; }

        /// <summary>
        /// Instantiates a new GeoCoord object
        /// </summary>
        public GeoCoord() {
            Errors = new List<DatabaseError>();
        }

        /// <summary>
        /// Parses a [T]Tools-like String into a GeoCoord
        /// </summary>
        /// <param name="input">
        /// The input String that should be parsed into a GeoCoord
        /// </param>
        /// <param name="row">
        /// The row on which the input String was parsed from
        /// </param>
        /// <param name="column">
        /// The column  on which the input String was parsed from
        /// </param>
        /// <param name="errorLog">
        /// Not used; parsing errors are added to the <c>Errors</c> of the returned object
        /// </param>
        /// <param name="type">
        /// The type of the input String (Latitude or Longitude) as <c>CoordType</c>
        /// </param>
        /// <returns>
        /// A GeoCoord.
        /// If the parsing fails, the <c>Value</c> property of the returned object is set to zero
        /// and the <c>Errors</c> of the returned object are appropriately updated.
        /// </returns>
        public static GeoCoord ParseTTools(string input, int row, int column, List<DatabaseError> errorLog, CoordType type) {
            // On any failure the empty object is returned, so Value stays zero and Type stays at
            // its default rather than the requested type.
            GeoCoord result = new GeoCoord();
            DatabaseError databaseError = new DatabaseError();

            string pattern = "";
            switch (type) {
                case CoordType.LATITUDE:
                    // Accepts text like "N47* 27.50'": hemisphere letter, one or two degree digits
                    // for latitude (up to three for longitude), an asterisk and a space, then
                    // decimal minutes that must contain a point. The pattern is not anchored, so
                    // surrounding text is ignored.
                    pattern = "([NS])(\\d{1,2})\\* (\\d{1,2}\\.\\d+)'";
                    break;
                case CoordType.LONGITUDE:
                    pattern = "([EW])(\\d{1,3})\\* (\\d{1,2}\\.\\d+)'";
                    break;
            }
            Match match = Regex.Match(input, pattern);
            if (match.Success) {
                // Minutes are range-checked here because the pattern allows up to 99.99; degrees
                // are checked against the latitude or longitude range later in GeoCoordBuilder.
                double minutes = Utilities.General.Misc.ParseDouble(match.Groups[3].Value);
                if (minutes < 60) {
                    // S and W give a negative value. For "S33* 52.20'": (33 + 52.20 / 60) * -1 =
                    // -33.87.
                    int sign = match.Groups[1].Value == "N" || match.Groups[1].Value == "E" ? 1 : -1;
                    result = GeoCoordBuilder(  (double.Parse(match.Groups[2].Value) + minutes / 60) * sign, type);
                } else {
                    databaseError.Row = row;
                    databaseError.Column = column;
                    databaseError.Type = DatabaseErrorType.FORMAT;
                    databaseError.Code = type == CoordType.LATITUDE ? DatabaseErrorCode.LATITUDE_MINUTES_OUT_OF_RANGE : DatabaseErrorCode.LONGITUDE_MINUTES_OUT_OF_RANGE;
                    databaseError.Message = input;
                    result.Errors.Add(databaseError);
                }
            }
            else {
                switch (type) {
                    case CoordType.LATITUDE:
                        databaseError.Row = row;
                        databaseError.Column = column;
                        databaseError.Type = DatabaseErrorType.FORMAT;
                        databaseError.Code = DatabaseErrorCode.LATITUDE_INVALID;
                        databaseError.Message = input;
                        result.Errors.Add(databaseError);
                        break;
                    case CoordType.LONGITUDE:
                        databaseError.Row = row;
                        databaseError.Column = column;
                        databaseError.Type = DatabaseErrorType.FORMAT;
                        databaseError.Code = DatabaseErrorCode.LONGITUDE_INVALID;
                        databaseError.Message = input;
                        result.Errors.Add(databaseError);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses a GeoCoord from a decimal degrees number.
        /// </summary>
        /// <param name="decimalDegrees">
        /// The decimal degree number to construct the coordinate.
        /// </param>
        /// <param name="type">
        /// The type of the input String (Latitude or Longitude) as <c>CoordType</c>
        /// </param>
        /// <returns>
        /// A GeoCoord in form of a Class.
        /// </returns>
        public static GeoCoord GeoCoordBuilder(double decimalDegrees, CoordType type) {
            // Type is set in the initializer, before Value, so the Value setter can choose the
            // right sign letter.
            GeoCoord result = new GeoCoord { Type = type };
            switch (type) {
                case CoordType.LATITUDE:
                    // Out-of-range input leaves Value at zero and only records an error; no
                    // exception is thrown.
                    if (decimalDegrees >= -90 && decimalDegrees <= 90) {
                        result.Value = decimalDegrees;
                    } else {
                        DatabaseError databaseError = new DatabaseError();
                        databaseError.Type = DatabaseErrorType.FORMAT;
                        databaseError.Code = DatabaseErrorCode.LATITUDE_OUT_OF_RANGE;
                        databaseError.Message = decimalDegrees.ToString();
                        result.Errors.Add(databaseError);
                    }
                    break;
                case CoordType.LONGITUDE:
                    if (decimalDegrees >= -180 && decimalDegrees <= 180) {
                        result.Value = decimalDegrees;
                    } else {
                        DatabaseError databaseError = new DatabaseError();
                        databaseError.Type = DatabaseErrorType.FORMAT;
                        databaseError.Code = DatabaseErrorCode.LONGITUDE_OUT_OF_RANGE;
                        databaseError.Message = decimalDegrees.ToString();
                        result.Errors.Add(databaseError);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns a [T]Tools-like representation of the GeoCoord
        /// </summary>
        /// <returns>
        /// A String representing the GeoCoord
        /// </returns>
        public string ToTToolsString() {
            // Minutes that round up to 60.00 are carried into the degrees.
            double minutes = Math.Round(Minutes + DecimalMinutes, 2, MidpointRounding.AwayFromZero);
            int degrees = Degrees + (int)(minutes / 60);
            if (Type == CoordType.LATITUDE) {
                // The decimal comma is replaced so the output uses a point whatever the current
                // culture. Latitude uses two degree digits and longitude three, so 8.5 longitude
                // east becomes "E008* 30.00'".
                return Sign + degrees.ToString("00") + "* " + (minutes % 60).ToString("00.00").Replace(",",".") + "'";
            }
            return Sign + degrees.ToString("000") + "* " + (minutes % 60).ToString("00.00").Replace(",", ".") + "'";
        }
    }
}
