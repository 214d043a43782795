/*
 * Holds the P3D AI system struct: 8-character runway, 256-character parking, then ETD and ETA as
 * Int32. It is 272 bytes packed, in the order the P3D collector registers.
 */
using System;
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.P3D
{
    #region _AIOBJECT_(P3D)_
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_AISystemData_P3D
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string AI_TRAFFIC_ASSIGNED_RUNWAY;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AI_TRAFFIC_ASSIGNED_PARKING;
        public Int32 AI_TRAFFIC_ETD;
        public Int32 AI_TRAFFIC_ETA;
    }
    #endregion
}
