/*
 * Flap percentages and handle index; default alignment pads the trailing int to 24 bytes.
 */
namespace GaltaRa.Connector.AITraffic.P3D
{
    public struct AIObject_FlapData_P3D
    {
        public double TRAILING_EDGE_FLAPS_LEFT_PERCENT;
        public double TRAILING_EDGE_FLAPS_RIGHT_PERCENT;
        public int FLAPS_HANDLE_INDEX;
    }
}
