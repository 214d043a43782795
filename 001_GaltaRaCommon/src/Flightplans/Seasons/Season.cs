/*
 * Holds a season as a year plus a TimeOfYear value, built from an int year and season word or from
 * text such as "Winter 2005-2006", and renders it back as several strings. Ordering and equality
 * both use the year first and the time of year second. All formatters write a winter as a year
 * range spanning into the next year.
 */
using System;
using System.Linq;
using GaltaRa.Common.Flightplans.Enum;

namespace GaltaRa.Common.Flightplans.Seasons
{
    [Serializable]
    [Obsolete]
    public class Season : IComparable<Season>, IComparable, IEquatable<Season>
    {
        /// <summary>
        /// Holds a full year after the int constructor; 0 means unset, which ToString treats as
        /// empty.
        /// </summary>
        public int Year { get; set; }
        public TimeOfYear TimeOfTheYear { get; set; }

        /// <summary>
        /// Leaves the season unset: Year 0 and NONE, so ToString returns "".
        /// </summary>
        public Season()
        {
            Year = 0;
            TimeOfTheYear = TimeOfYear.NONE;
        }

        /// <summary>
        /// A year below 2000 is taken as an offset, so 5 becomes 2005 while 2019 stays 2019. The
        /// season word is matched case-insensitively by its first two letters, so "summer" and "Su"
        /// both give Summer; anything else gives NONE.
        /// </summary>
        public Season(int year, string season)
        {
            if (year < 2000)
                Year = year + 2000;
            else
                Year = year;

            if (season.ToLower().StartsWith("sp"))
                TimeOfTheYear = TimeOfYear.Spring;
            else if (season.ToLower().StartsWith("su"))
                TimeOfTheYear = TimeOfYear.Summer;
            else if (season.ToLower().StartsWith("fa"))
                TimeOfTheYear = TimeOfYear.Fall;
            else if (season.ToLower().StartsWith("wi"))
                TimeOfTheYear = TimeOfYear.Winter;
            else
                TimeOfTheYear = TimeOfYear.NONE;
        }

        /// <summary>
        /// Reads space-separated text: a first word starting with "su" gives Summer, and any other
        /// first word gives Winter. For a range such as "2005-2006", the year keeps only the part
        /// before the hyphen. Unlike the other constructor, it does not add 2000, so "5" stays 5.
        /// </summary>
        public Season(string text)
        {
            string[] parts = text.Split(' ');
            if (parts[0].ToLower().StartsWith("su"))
                TimeOfTheYear = TimeOfYear.Summer;
            else
                TimeOfTheYear = TimeOfYear.Winter;

            if (parts[1].Contains("-"))
                Year = int.Parse(parts[1].Split('-')[0]);
            else
                Year = int.Parse(parts[1]);
        }

        /// <summary>
        /// Same-year seasons are ordered by the underlying value of TimeOfYear, so they follow that
        /// enum's declaration order.
        /// </summary>
        public int CompareTo(Season other)
        {
            if (Year != other.Year)
                return Year.CompareTo(other.Year);

            return TimeOfTheYear.CompareTo(other.TimeOfTheYear);
        }

        /// <summary>
        /// Casts directly, so an argument that is not a Season throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((Season)obj);
        }

        /// <summary>
        /// Uses the same two fields as CompareTo, so Equals is true exactly when CompareTo returns
        /// 0.
        /// </summary>
        public bool Equals(Season other)
        {
            if (Year != other.Year)
                return false;

            if (TimeOfTheYear != other.TimeOfTheYear)
                return false;

            return true;
        }

        /// <summary>
        /// Gives "2005 Summer" when both parts are set and just "2005" when only the year is. A
        /// year of 0 gives "", even with a season set.
        /// </summary>
        public override string ToString()
        {
            if (Year != 0 && TimeOfTheYear != TimeOfYear.NONE)
            {
                string season = "";
                switch (TimeOfTheYear)
                {
                    case TimeOfYear.Spring:
                        season = "Spring";
                        break;
                    case TimeOfYear.Summer:
                        season = "Summer";
                        break;
                    case TimeOfYear.Fall:
                        season = "Fall";
                        break;
                    case TimeOfYear.Winter:
                        season = "Winter";
                        break;
                }
                return Year.ToString() + " " + season;
            }

            if (Year != 0)
                return Year.ToString();

            else
                return "";
        }

        /// <summary>
        /// Writes the season name, a space, then the year; winter spans two years, so Winter 2005
        /// gives "Winter 2005-2006". With NONE, both parts stay empty and the result is a single
        /// space. The text constructor reads this form back, but only Summer and Winter keep their
        /// season.
        /// </summary>
        internal string toAIFP()
        {
            string season = "";
            string year = "";
            switch (TimeOfTheYear)
            {
                case TimeOfYear.Spring:
                    season = "Spring";
                    break;
                case TimeOfYear.Summer:
                    season = "Summer";
                    break;
                case TimeOfYear.Fall:
                    season = "Fall";
                    break;
                case TimeOfYear.Winter:
                    season = "Winter";
                    break;
            }

            switch (TimeOfTheYear)
            {
                case TimeOfYear.Spring:
                    year = Year.ToString();
                    break;
                case TimeOfYear.Summer:
                    year = Year.ToString();
                    break;
                case TimeOfYear.Fall:
                    year = Year.ToString();
                    break;
                case TimeOfYear.Winter:
                    year = Year.ToString() + "-" + (Year + 1).ToString();
                    break;
            }
            return season + " " + year;
        }

        /// <summary>
        /// Uses the same layout as toAIFP, joined by an underscore instead, e.g. "Summer_2005" or
        /// "Winter_2005-2006".
        /// </summary>
        public string toLANVORAFilenaming()
        {
            string season = "";
            string year = "";
            switch (TimeOfTheYear)
            {
                case TimeOfYear.Spring:
                    season = "Spring";
                    break;
                case TimeOfYear.Summer:
                    season = "Summer";
                    break;
                case TimeOfYear.Fall:
                    season = "Fall";
                    break;
                case TimeOfYear.Winter:
                    season = "Winter";
                    break;
            }

            switch (TimeOfTheYear)
            {
                case TimeOfYear.Spring:
                    year = Year.ToString();
                    break;
                case TimeOfYear.Summer:
                    year = Year.ToString();
                    break;
                case TimeOfYear.Fall:
                    year = Year.ToString();
                    break;
                case TimeOfYear.Winter:
                    year = Year.ToString() + "-" + (Year + 1).ToString();
                    break;
            }

            return season + "_" + year;
        }

        /// <summary>
        /// Uses the two-letter prefixes the int constructor recognises and subtracts 2000 from the
        /// year without padding or a separator. Summer 2005 gives "Su5", and Winter 2012 gives
        /// "Wi12-13".
        /// </summary>
        public string toLANVORAShort()
        {
            string season = "";
            string year = "";
            switch (TimeOfTheYear)
            {
                case TimeOfYear.Spring:
                    season = "Sp";
                    break;
                case TimeOfYear.Summer:
                    season = "Su";
                    break;
                case TimeOfYear.Fall:
                    season = "Fa";
                    break;
                case TimeOfYear.Winter:
                    season = "Wi";
                    break;
            }

            switch (TimeOfTheYear)
            {
                case TimeOfYear.Spring:
                    year = (Year - 2000).ToString();
                    break;
                case TimeOfYear.Summer:
                    year = (Year - 2000).ToString();
                    break;
                case TimeOfYear.Fall:
                    year = (Year - 2000).ToString();
                    break;
                case TimeOfYear.Winter:
                    year = (Year - 2000).ToString() + "-" + ((Year - 2000) + 1).ToString();
                    break;
            }

            return season + year;
        }
    }
}
