/*
 * Packed, in-order record of the user aircraft's position, height above ground, heading and pitch.
 */
using GaltaRa.Connector.Interface;
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.User
{
    #region Simconnect_structs

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Position
    {
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
        public double PLANE_ALTITUDE;
        /// <summary>
        /// The int and float are 4 bytes between 8-byte doubles. Pack = 1 puts the fields at
        /// offsets 0, 8, 16, 24, 28 and 32, for 40 bytes in total.
        /// </summary>
        public int PLANE_ALT_ABOVE_GROUND;
        public float PLANE_HEADING_DEGREES_TRUE;
        public double PLANE_PITCH_DEGREES;
    }
    #endregion
}
