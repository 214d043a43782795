/*
 * Holds three weights and a payload station count as four ints, 16 bytes.
 */
namespace GaltaRa.Connector.AITraffic.P3D
{
    public struct AIObject_PayloadData_P3D
    {
        public int TOTAL_WEIGHT;
        public int MAX_GROSS_WEIGHT;
        public int EMPTY_WEIGHT;
        public int PAYLOAD_STATION_COUNT;
    }
}
