/*
 * Turns a Season, made of a TimeOfYear value and a calendar Year, into three text labels: a short
 * tag, a file-name part and a display name. Each method runs two independent switches on
 * TimeOfYear. The first picks the season word and the second builds the year text, and the two are
 * then joined with that method's own separator. Only Winter gets a span from Year to Year plus
 * one, and a TimeOfYear outside the four cases leaves both parts empty.
 */
namespace GaltaRa.Common.Flightplans.Packs
{
    // Imported inside the namespace, so Seasons names the enum here and not the sibling
    // namespace GaltaRa.Common.Flightplans.Seasons.
    using GaltaRa.Common.Environment.DateTime;

    public static class NamingConvenstions
    {
        /// <summary>
        /// Builds a compact tag from a two-letter season code and the year counted from 2000, with
        /// no separator and no zero padding. Summer 2023 gives "Su23", Winter 2023 gives "Wi23-24",
        /// and Summer 2005 gives "Su5" because ToString adds no leading zero. Years before 2000
        /// come out negative.
        /// </summary>
        public static string Season2LANVORAShort(Season s)
        {
            string season = "";
            string year = "";
            switch (s.TimeOfYear)
            {
                case Seasons.SPRING:
                    season = "Sp";
                    break;
                case Seasons.SUMMER:
                    season = "Su";
                    break;
                case Seasons.FALL:
                    season = "Fa";
                    break;
                case Seasons.WINTER:
                    season = "Wi";
                    break;
                default:
                    break;
            }
            // Only Winter differs in this switch; the other three cases repeat the same
            // expression.
            switch (s.TimeOfYear)
            {
                case Seasons.SPRING:
                    year = (s.Year - 2000).ToString();
                    break;
                case Seasons.SUMMER:
                    year = (s.Year - 2000).ToString();
                    break;
                case Seasons.FALL:
                    year = (s.Year - 2000).ToString();
                    break;
                case Seasons.WINTER:
                    // Both halves are offset from 2000 separately, so Winter 2099 gives "99-100"
                    // rather than wrapping to "00".
                    year = ((s.Year - 2000).ToString() + "-" + ((s.Year - 2000) + 1).ToString());
                    break;
                default:
                    break;
            }
            return season + year;
        }
        /// <summary>
        /// Uses the same two-part scheme with full season names and four-digit years joined by an
        /// underscore: Fall 2022 gives "Fall_2022" and Winter 2022 gives "Winter_2022-2023". For an
        /// unmatched TimeOfYear the result is just "_".
        /// </summary>
        public static string Season2LANVORAFilename(Season s)
        {
            string season = "";
            string year = "";
            switch (s.TimeOfYear)
            {
                case Seasons.SPRING:
                    season = "Spring";
                    break;
                case Seasons.SUMMER:
                    season = "Summer";
                    break;
                case Seasons.FALL:
                    season = "Fall";
                    break;
                case Seasons.WINTER:
                    season = "Winter";
                    break;
                default:
                    break;
            }
            switch (s.TimeOfYear)
            {
                case Seasons.SPRING:
                    year = s.Year.ToString();
                    break;
                case Seasons.SUMMER:
                    year = s.Year.ToString();
                    break;
                case Seasons.FALL:
                    year = s.Year.ToString();
                    break;
                case Seasons.WINTER:
                    year = (s.Year.ToString() + "-" + (s.Year + 1).ToString());
                    break;
                default:
                    break;
            }
            return season + "_" + year;
        }
        /// <summary>
        /// Matches Season2LANVORAFilename except that the separator is a space, so Winter 2022
        /// gives "Winter 2022-2023"; an unmatched TimeOfYear yields a single space.
        /// </summary>
        public static string Season2AIFP(Season s)
        {
            string season = "";
            string year = "";
            switch (s.TimeOfYear)
            {
                case Seasons.SPRING:
                    season = "Spring";
                    break;
                case Seasons.SUMMER:
                    season = "Summer";
                    break;
                case Seasons.FALL:
                    season = "Fall";
                    break;
                case Seasons.WINTER:
                    season = "Winter";
                    break;
                default:
                    break;
            }
            switch (s.TimeOfYear)
            {
                case Seasons.SPRING:
                    year = s.Year.ToString();
                    break;
                case Seasons.SUMMER:
                    year = s.Year.ToString();
                    break;
                case Seasons.FALL:
                    year = s.Year.ToString();
                    break;
                case Seasons.WINTER:
                    year = (s.Year.ToString() + "-" + (s.Year + 1).ToString());
                    break;
                default:
                    break;
            }
            return season + " " + year;
        }
    }
}
