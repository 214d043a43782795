/*
 * Holds three weights and a station count as four ints, 16 bytes in all.
 */
namespace GaltaRa.Connector.AITraffic.MSFS
{
    public struct AIObject_PayloadData_MSFS
    {
        public int TOTAL_WEIGHT;
        public int MAX_GROSS_WEIGHT;
        public int EMPTY_WEIGHT;
        public int PAYLOAD_STATION_COUNT;
    }
}
