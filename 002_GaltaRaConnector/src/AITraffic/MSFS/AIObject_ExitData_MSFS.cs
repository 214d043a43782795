/*
 * Holds four exit-open values as doubles in declaration order, 32 bytes with no padding.
 */
namespace GaltaRa.Connector.AITraffic.MSFS
{
    public struct AIObject_ExitData_MSFS
    {
        public double EXIT_OPEN_0;
        public double EXIT_OPEN_1;
        public double EXIT_OPEN_2;
        public double EXIT_OPEN_3;
    }
}
