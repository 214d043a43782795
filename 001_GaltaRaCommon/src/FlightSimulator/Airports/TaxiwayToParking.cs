/*
 * A taxi path that also carries the parking spot it ends at. Only code in the same assembly can
 * reassign that spot.
 */
using GaltaRa.Common.FlightSimualator.SceneryBGL;

namespace GaltaRa.Common.FlightSimulator.Airports
{
    public class TaxiwayToParking : Taxiway
    {
        public Parking_FlightSimulator Parking { get; internal set; }

        public TaxiwayToParking(TaxiPathBGLEntry bgl, Parking_FlightSimulator parking) : base(bgl)
        {
            Parking = parking;
        }
    }
}
