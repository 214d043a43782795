/*
 * A taxi path with start and end indexes, a width and a raw numeric type, all copied from a
 * scenery path entry or set directly.
 */
using GaltaRa.Common.FlightSimualator.SceneryBGL;

namespace GaltaRa.Common.FlightSimulator.Airports
{
    public class Taxiway
    {
        public int StartIndex { get; set; }

        public int EndIndex { get; set; }

        public double Width { get; set; }

        public int Type { get; set; }

        public Taxiway(TaxiPathBGLEntry bgl)
        {
            StartIndex = bgl.StartIndex;
            EndIndex = bgl.EndIndex;
            Type = bgl.Type;
            Width = bgl.Width;
        }

        public Taxiway()
        {
        }
    }
}
