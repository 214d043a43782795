/*
 * Holds the MSFS flight data struct: airline in a 256-character buffer and flight number in an
 * 8-character one, 264 bytes packed.
 */
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.MSFS
{
    #region _AIOBJECT_(MSFS)_
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_FlightData_MSFS
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_AIRLINE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string ATC_FLIGHT_NUMBER;
    }
    #endregion
}
