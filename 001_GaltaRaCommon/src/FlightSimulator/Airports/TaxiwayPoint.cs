/*
 * A taxi point built from a scenery entry. The constructor copies the index and location and maps
 * the entry's numeric type code onto TaxiwayPointType.
 */
using GaltaRa.Utilities.General;
using GaltaRa.Common.FlightSimualator.SceneryBGL;

namespace GaltaRa.Common.FlightSimulator.Airports
{
    public class TaxiwayPoint
    {
        public int Index { get; set; }
        public GeoPoint Location { get; set; }
        public TaxiwayPointType Type { get; set; }

        public TaxiwayPoint(TaxiPointBGLEntry bgl)
        {
            Index = bgl.Index;
            Location = bgl.Location;
            // Codes 1, 2, 4, 5 and 6 each map to one enum value. Any other code, such as 3, leaves
            // Type at the enum's default value.
            switch (bgl.Type)
            {
                case 1:
                    Type = TaxiwayPointType.NORMAL; return;
                case 2:
                    Type = TaxiwayPointType.HOLD_SHORT; return;
                case 4:
                    Type = TaxiwayPointType.ILS_HOLD_SHORT; return;
                case 5:
                    Type = TaxiwayPointType.HOLD_SHORT_NO_DRAW; return;
                case 6:
                    Type = TaxiwayPointType.ILS_HOLD_SHORT_NO_DRAW; return;
                default:
                    return;
            }
        }

        public TaxiwayPoint()
        {

        }
    }
}
