/*
 * Holds four exit-open values as doubles in declaration order, 32 bytes in all.
 */
namespace GaltaRa.Connector.AITraffic.P3D
{
    public struct AIObject_ExitData_P3D
    {
        public double EXIT_OPEN_0;
        public double EXIT_OPEN_1;
        public double EXIT_OPEN_2;
        public double EXIT_OPEN_3;
    }
}
