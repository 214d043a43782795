/*
 * Each struct wraps one string in a fixed inline buffer, so a single string value can cross to or
 * from unmanaged memory as one block.
 */
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.General
{
    #region Data_Structs
    /// <summary>
    /// With Pack = 1 and one field, the struct's size is just its buffer: 256 characters here and
    /// for ATC_ID, 8 for ATC_FLIGHT_NUMBER.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ATC_AIRLINE
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Callsign;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ATC_FLIGHT_NUMBER
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string Number;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ATC_ID
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ID;
    }
    #endregion
}
