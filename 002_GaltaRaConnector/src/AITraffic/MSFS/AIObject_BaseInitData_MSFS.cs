/*
 * Lays out an AI object's identity strings and starting position byte for byte, with one-byte
 * packing and no padding, so field order and sizes fix the layout.
 */
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.MSFS
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AIObject_BaseInitData_MSFS
    {
        /// <summary>
        /// Each string takes a fixed 256-byte ANSI buffer inline, so 255 characters plus the
        /// closing null fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string TITLE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string CATEGORY;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_Type;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_Model;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_ID;
        /// <summary>
        /// With no padding the struct totals 5×256 + 4 + 8 + 8 = 1300 bytes.
        /// </summary>
        public int PLANE_ALTITUDE;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
    }
}
