using System.Collections.Generic;

namespace GaltaRa.Common.Aviation.Weather
{
    /// <summary>
    /// A weather report as text and the parts a decoder takes from it; each part stays as the
    /// token it was read from.
    /// </summary>
    public class METAR
    {
        public string Report { get; private set; }
        public string Type { get; protected set; }
        public bool AUTO { get; protected set; }
        public bool COR { get; protected set; }
        public bool CAVOK { get; protected set; }
        public string Time { get; protected set; }
        public string StationID { get; protected set; }
        public string SurfaceWinds { get; protected set; }
        public string MIN_MAX_WIND_DIR { get; protected set; }
        public string PartialObstruction { get; protected set; }
        public List<string> Visibility { get; } = new List<string>();
        public List<string> RVR { get; } = new List<string>();
        public List<string> Conditions { get; } = new List<string>();

        public METAR(string report)
        {
            Report = report;
        }
    }
}
