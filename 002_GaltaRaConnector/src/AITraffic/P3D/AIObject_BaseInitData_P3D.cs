using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic.P3D
{
    /// <summary>
    /// Same 1300-byte packed layout of identity strings and start position: 5×256 for the strings,
    /// 4 for altitude and 8 each for latitude and longitude.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct AIObject_BaseInitData_P3D
    {
        /// <summary>
        /// Each ANSI string sits inline in 256 bytes, so longer text cannot fit.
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
        public int PLANE_ALTITUDE;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
    }
}
