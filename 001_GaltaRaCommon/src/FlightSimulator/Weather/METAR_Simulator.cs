using GaltaRa.Common.Aviation.Weather;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace GaltaRa.Common.FlightSimulator.Weather
{
    /// <summary>
    /// Decodes a simulator weather report in a fixed token order, where each step consumes its
    /// token from the front of the remaining text.
    /// </summary>
    public class METAR_Simulator : METAR
    {
        public METAR_Simulator(string report) : base(report)
        {
            decode();
        }

        void decode()
        {
            // Tokens are removed with Replace, which removes every matching occurrence, so a
            // repeated token later in the report is removed as well. A blank is put after the
            // report, so its last token is removed like the others.
            string remains = Report + " ";
            string part = remains.Split(' ').First();
            decodeAirport(part);
            remains = remains.Replace(part + " ", "");
            if (remains.StartsWith("METAR"))
            {
                Type = "METAR";
                remains = remains.Replace("METAR ", "");
            }
            else if (remains.StartsWith("SPECI"))
            {
                Type = "SPECI";
                remains = remains.Replace("SPECI ", "");
            }
            if (remains.StartsWith("AUTO"))
            {
                AUTO = true;
                remains = remains.Replace("AUTO ", "");
            }
            if (remains.StartsWith("COR"))
            {
                COR = true;
                remains = remains.Replace("COR ", "");
            }
            Time = remains.Split(' ').First();
            remains = remains.Replace(Time + " ", "");
            // A NIL report carries no weather after the time, so decoding stops here.
            if (remains.StartsWith("NIL"))
                return;
            part = remains.Split(' ').First();
            decodeSurfaceWinds(part);
            remains = remains.Replace(part + " ", "");
            // The fourth character of a token being 'V' marks a variable wind direction range. A
            // token shorter than four characters, or the end of the report, is none.
            if (remains.Split(' ')[0].Length > 3 && remains.Split(' ')[0][3] == 'V')
            {
                MIN_MAX_WIND_DIR = remains.Split(' ')[0];
                remains = remains.Replace(MIN_MAX_WIND_DIR + " ", "");
            }
            // Upper wind tokens are recognised by the "&A" marker. A variable direction range may
            // follow each of them.
            while (remains.Split(' ')[0].Contains("&A"))
            {
                part = remains.Split(' ').First();
                WindsAloft_Format1.Add(part);
                remains = remains.Replace(part + " ", "");
                if (remains.Split(' ')[0].Length > 3 && remains.Split(' ')[0][3] == 'V')
                {
                    MIN_MAX_WIND_DIR = remains.Split(' ')[0];
                    remains = remains.Replace(MIN_MAX_WIND_DIR + " ", "");
                }
            }
            if (remains.StartsWith("CAVOK"))
            {
                CAVOK = true;
                remains = remains.Replace("CAVOK ", "");
            }
            // Visibility tokens are recognised by the "&B" marker.
            while (remains.Split(' ')[0].Contains("&B"))
            {
                part = remains.Split(' ').First();
                Visibility.Add(part);
                remains = remains.Replace(part + " ", "");
            }
            // A token of R and a runway number, such as "R26/P1500", is a runway visual range.
            while (Regex.IsMatch(remains, @"^R\d"))
            {
                part = remains.Split(' ').First();
                RVR.Add(part);
                remains = remains.Replace(part + " ", "");
            }
            // Weather is an intensity or proximity sign, or descriptor and phenomenon codes with
            // none, such as "RA", "BR" or "SHRA".
            while (remains.StartsWith("-") || remains.StartsWith("+") || remains.StartsWith("VC") || Regex.IsMatch(remains, @"^(MI|PR|BC|DR|BL|SH|TS|FZ|DZ|RA|SN|SG|IC|PL|GR|GS|UP|BR|FG|FU|VA|DU|SA|HZ|PY|PO|SQ|FC|SS|DS)+ "))
            {
                part = remains.Split(' ').First();
                Conditions.Add(part);
                remains = remains.Replace(part + " ", "");
            }
            // Each cloud layer token overwrites the one before, so only the last is kept.
            while (remains.StartsWith("FEW") || remains.StartsWith("SCT") || remains.StartsWith("BKN"))
            {
                PartialObstruction = remains.Split(' ').First();
                remains = remains.Replace(PartialObstruction + " ", "");
            }
            if (remains.StartsWith("@@@"))
            {
                string indicator = "";
                indicator += remains.Split('|')?.ToString();
                remains = remains.Replace(indicator, "");

                while (remains.StartsWith("|"))
                {
                    if (remains.Split('|').Count() == 3)
                    {
                        string temp = "| " +  remains.Split('|')[1];
                        indicator += temp;
                        remains.Replace(temp, "");
                    }
                    else
                    {
                        indicator += "|";
                    }
                }
            }
        }

        void decodeAirport(string part)
        {
            StationID = part.Split('&').First();
            // With no '&' in the token, Last returns the whole token, so the extension becomes the
            // station text with every A removed.
            StationID_Extension = part.Split('&').Last().Replace("A", "");
        }

        public string StationID_Extension { get; private set; }

        void decodeSurfaceWinds(string part)
        {
            SurfaceWinds = part.Split('&').First();
            // Every D is removed from the part after the '&' marker.
            SurfaceWinds_Extension = part.Split('&').Last().Replace("D", "");
        }

        public string SurfaceWinds_Extension { get; private set; }

        public List<string> WindsAloft_Format1 { get; } = new List<string>();
    }
}
