/*
 * Fixed layout of one AI aircraft's airline, flight number, departure and arrival airports, and
 * its two schedule times. Sequential layout with Pack = 1 places the fields in declared order with
 * no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.P3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AIObject_FlightData_P3D
    {
        /// <summary>
        /// Each ByValTStr string sits inline as a fixed-size buffer of 256, 8, 8 and 8 characters,
        /// ahead of the two Int32 fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_AIRLINE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string ATC_FLIGHT_NUMBER;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string AI_TRAFFIC_FROMAIRPORT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string AI_TRAFFIC_TOAIRPORT;

        public Int32 AI_TRAFFIC_ETD;
        public Int32 AI_TRAFFIC_ETA;
    }
}
