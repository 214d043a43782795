/*
 * Flap percentages and handle index; default alignment pads it to 24 bytes.
 */
namespace GaltaRa.Connector.AITraffic.MSFS
{
    public struct AIObject_FlapData_MSFS
    {
        public double TRAILING_EDGE_FLAPS_LEFT_PERCENT;
        public double TRAILING_EDGE_FLAPS_RIGHT_PERCENT;
        public int FLAPS_HANDLE_INDEX;
    }
}
