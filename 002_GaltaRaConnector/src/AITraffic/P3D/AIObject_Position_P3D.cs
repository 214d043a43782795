/*
 * Packs an AI object's motion, traffic state, assigned runway and parking with no padding; the
 * extra 8-byte runway buffer brings the total to 552 + 8 = 560 bytes.
 */
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.P3D
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AIObject_Position_P3D
    {
        public int AIRSPEED_TRUE;
        public int PLANE_ALTITUDE;
        public int SIM_ON_GROUND;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AI_TRAFFIC_STATE;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
        public float PLANE_HEADING_DEGREES_TRUE;
        /// <summary>
        /// The runway buffer is only 8 bytes, so at most 7 characters plus the terminating null
        /// fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string AI_TRAFFIC_ASSIGNED_RUNWAY;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AI_TRAFFIC_ASSIGNED_PARKING;
        public int AI_TRAFFIC_ETD;
        public int AI_TRAFFIC_ETA;
    }
}
