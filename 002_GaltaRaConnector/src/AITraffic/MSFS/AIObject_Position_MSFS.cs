/*
 * Lays out an AI object's live motion and traffic state with one-byte packing:
 * 4+4+4+256+8+8+4+256+4+4 gives 552 bytes, so order and sizes must stay as declared.
 */
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.MSFS
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AIObject_Position_MSFS
    {
        public int AIRSPEED_TRUE;
        public int PLANE_ALTITUDE;
        /// <summary>
        /// Ground state is an int rather than a bool, which keeps it four bytes wide.
        /// </summary>
        public int SIM_ON_GROUND;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AI_TRAFFIC_STATE;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
        public float PLANE_HEADING_DEGREES_TRUE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AI_TRAFFIC_ASSIGNED_PARKING;
        public int AI_TRAFFIC_ETD;
        public int AI_TRAFFIC_ETA;
    }
}
