/*
 * Declares the fixed-layout structs that SimConnect data requests are marshaled into, plus an
 * integer-backed enum of AI traffic states. Each struct uses sequential layout with Pack = 1, so
 * fields sit back to back with no padding. Strings are fixed ANSI buffers of 256 or 8 characters.
 * A struct's field order and widths must match the order and data types in which variables are
 * added to its data definition, because the received block is read by position, not by name.
 */
using System;
using System.Runtime.InteropServices;

namespace GaltaRa.Connector.AITraffic
{
    #region _AIOBJECT_BASEINIT_

    /// <summary>
    /// Packed size: 256 + 256 + 8 + 8 + 256 = 784 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_BaseInitData
    {
        /// <summary>
        /// ByValTStr with SizeConst = 256 reserves 256 bytes inline. When marshaled to native
        /// memory, the text is cut to 255 characters plus a terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string TITLE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string CATEGORY;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_ID;
    }

    /// <summary>
    /// Carries three leading strings and an Int32 altitude ahead of the position. Size is 3 × 256 +
    /// 4 + 8 + 8 + 4 = 792 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_BaseInitData_Aviation
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_Type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_Model;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ATC_ID;

        public Int32 PLANE_ALTITUDE;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;
        public Int32 FUEL_TOTAL_CAPACITY;
    }
    #endregion

    #region _AIOBJECT_MOVEMENT_
    /// <summary>
    /// Packed size is 8 + 4 + 4 + 8 + 8 + 4 + 4 + 4 + 256 + 4 = 304 bytes. The traffic state
    /// arrives here as text, not as the AI_TRAFFIC_STATE enum below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_MovementData_Aviation
    {
        public double AIRSPEED_TRUE;
        public Int32 PLANE_ALTITUDE;
        public Int32 SIM_ON_GROUND;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;

        public float PLANE_HEADING_DEGREES_TRUE;
        public float PLANE_PITCH_DEGREES;

        public Int32 PLANE_ALT_ABOVE_GROUND;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AI_TRAFFIC_STATE;
        public Int32 SIM_DISABLED;
    }

    /// <summary>
    /// Members number from INIT = 0 to TAXI = 23 in declaration order, so inserting or reordering
    /// members changes their integer values.
    /// </summary>
    public enum AI_TRAFFIC_STATE : int
    {
        INIT,
        SLEEP,
        FLT_PLAN,
        STARTUP,
        PREFLIGHT_SUPPORT,
        CLEARANCE,
        PUSH_BACK_1,
        PUSH_BACK_2,
        PRE_TAXI_OUT,
        TAXI_OUT,
        TAKEOFF_1,
        TAKEOFF_2,
        TG_DEPART,
        ENROUTE,
        PATTERN,
        LANDING,
        ROLLOUT,
        GO_AROUND,
        TAXI_IN,
        SHUTDOWN,
        POSTFLIGHT_SUPPORT,
        WAYPOINT,
        TAKEOFF,
        TAXI
    }

    /// <summary>
    /// Pack = 1 matters here: the double latitude starts at offset 4, right after the Int32 speed,
    /// where default alignment would place it at 8. Total size is 28 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_MovementData_GroundVehicles
    {
        public Int32 AIRSPEED_TRUE;
        public double PLANE_LATITUDE;
        public double PLANE_LONGITUDE;

        public float PLANE_HEADING_DEGREES_TRUE;

        public Int32 SIM_DISABLED;
    }
    #endregion

    #region _AIOBJECT_BRAKE_
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_BrakeData
    {
        /// <summary>
        /// % 
        /// </summary>
        public Int32 BRAKE_INDICATOR;
    }
    #endregion

    #region _AIOBJECT_FLAP_
    /// <summary>
    /// Two doubles then one Int32, 20 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_FlapData
    {
        public double TRAILING_EDGE_FLAPS_LEFT_PERCENT;
        public double TRAILING_EDGE_FLAPS_RIGHT_PERCENT;
        /// <summary>
        /// enum 
        /// </summary>
        public Int32 FLAPS_HANDLE_INDEX;
    }
    #endregion

    #region _AIOBJECT_FUEL_

    /// <summary>
    /// Four double levels followed by four Int32 quantities, 48 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_FuelData
    {
        /// <summary>
        /// % 
        /// </summary>
        public double FUEL_TANK_CENTER_LEVEL;
        /// <summary>
        /// % 
        /// </summary>
        public double FUEL_TANK_CENTE2_LEVEL;
        /// <summary>
        /// % 
        /// </summary>
        public double FUEL_TANK_LEFT_MAIN_LEVEL;
        /// <summary>
        /// % 
        /// </summary>
        public double FUEL_TANK_RIGHT_MAIN_LEVEL;
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 FUEL_TANK_CENTER_QUANTITY;
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 FUEL_TANK_CENTER2_QUANTITY;
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 FUEL_TANK_LEFT_MAIN_QUANTITY;
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 FUEL_TANK_RIGHT_MAIN_QUANTITY;
    }
    #endregion

    #region _AIOBJECT_PAYLOAD_

    /// <summary>
    /// Four Int32 fields, 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AIObject_PayloadData
    {
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 TOTAL_WEIGHT;
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 MAX_GROSS_WEIGHT;
        /// <summary>
        /// pounds 
        /// </summary>
        public Int32 EMPTY_WEIGHT;
        /// <summary>
        /// number 
        /// </summary>
        public Int32 PAYLOAD_STATION_COUNT;
    }
    #endregion

    #region _AIOBJECT_(MSFS)_
    namespace MSFS
    {
        /// <summary>
        /// Sits in the nested GaltaRa.Connector.AITraffic.MSFS namespace. The 8-character runway
        /// buffer holds at most 7 characters plus the terminator, and the packed size is 8 + 256 =
        /// 264 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        public struct AIObject_AISystemData_MSFS
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string AI_TRAFFIC_ASSIGNED_RUNWAY;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string AI_TRAFFIC_ASSIGNED_PARKING;
        }
    }
    #endregion

}
