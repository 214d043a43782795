/*
 * Numeric identifiers for groups, data definitions, events, settable variables, requests and
 * simulator events. The enums use separate value ranges: 0x0002xxxx for data, 0x0001xxxx and
 * 0x00001009 for settable variables, 0x0003xxxx for requests, 0x00004001 to 0x00004008 for
 * simulator events, 0 to 9 for events, and 2000000000 for the group.
 */
namespace GaltaRa.Connector.General
{
    #region SimEvents_and_DataIds

    public enum GROUPID
    {
        FLAG = 2000000000
    };

    /// <summary>
    /// Every member has an explicit value, so reordering the members leaves the numbers unchanged.
    /// The values run from 0x00020002 to 0x00020011, and 0x00020007 is unused.
    /// </summary>
    public enum DataIdentifier
    {
		//Sim_Airport_Change
		RecieveAirportChange = 0x00020002,
        RecieveTimeQuery = 0x00020003,
        //User_Plane_Info
        USER_POSITION_DATA = 0x00020004,
        //AIOBject_Base_Init_Info
        AIOBJECT_BASEINIT_DATA = 0x00020005,
        AIOBJECT_BASEINIT_DATA_AVIATION = 0x00020006,
        AIOBJECT_MOVEMENT_DATA_AVIATION = 0x00020008,
        AIOBJECT_MOVEMENT_DATA_GROUND = 0x00020009,
        AIOBJECT_FLIGHT_DATA = 0x0002000A,
        AIOBJECT_FUEL_DATA = 0x0002000B,
        AIOBJECT_FLAP_DATA = 0x0002000C,
        AIOBJECT_PAYLOAD_DATA = 0x0002000D,
        AIOBJECT_AISYSTEM_DATA = 0x0002000E,
        FACILITYDATA_AIRPORT = 0x0002000F,
        FACILITYDATA_WAYPOINT = 0x00020010,
        AIOBJECT_BRAKE_DATA = 0x00020011,
    };

    /// <summary>
    /// The members are numbered implicitly from zero, from Every6Hz = 0 to AircraftLoaded = 9.
    /// Inserting a member shifts every later value by one.
    /// </summary>
    public enum EventIdentifier
    {
        Every6Hz = 0,
        Every1sec,
        Every4sec,
        ObjectRemoved,
        ObjectAdded,
        Pause,
        Sim,
        Paused,
        Unpaused,
        AircraftLoaded,
    };

    /// <summary>
    /// Implicit members count up by one from the last explicit value. For example, EXIT_OPEN_3 is
    /// 0x00010008, and GENERAL_ENG_COMBUSTION_1 is 0x0001000E.
    /// </summary>
    public enum SetDataIdentifier
    {
        ATC_FLIGHT_NUMBER = 0x00010001,
        FLAPS_HANDLE_INDEX,
        TRAILING_EDGE_FLAPS_LEFT_PERCENT,
        TRAILING_EDGE_FLAPS_RIGHT_PERCENT,
        EXIT_OPEN_0,
        EXIT_OPEN_1,
        EXIT_OPEN_2,
        EXIT_OPEN_3,
        WAYPOINT_LIST = 0x00001009,
        ATC_ID = 0x0001000A,
        FUEL_TANK_CENTER_LEVEL,
        FUEL_TANK_LEFT_MAIN_LEVEL,
        FUEL_TANK_RIGHT_MAIN_LEVEL,
        GENERAL_ENG_COMBUSTION_1,
        /// <summary>
        /// This explicit value skips 0x0001000F. The members that follow count on from it, up to
        /// LIGHT_RECOGNITION = 0x0001001E.
        /// </summary>
        GENERAL_ENG_COMBUSTION_2 = 0x00010010,
        GENERAL_ENG_COMBUSTION_3,
        GENERAL_ENG_COMBUSTION_4,
        LIGHT_HEADLIGHT_INTENSITY,
        LIGHT_BACKLIGHT_INTENSITY,
        LIGHT_GYROLIGHT_INTENSITY,
        LIGHT_STROBE,
        LIGHT_PANEL,
        LIGHT_LANDING,
        LIGHT_TAXI,
        LIGHT_BEACON,
        LIGHT_NAV,
        LIGHT_LOGO,
        LIGHT_WING,
        LIGHT_RECOGNITION,
        /// <summary>
        /// The explicit value leaves 0x0001001F free. If two members are inserted above it,
        /// LIGHT_RECOGNITION also becomes 0x00010020, and the compiler accepts the duplicate
        /// without warning.
        /// </summary>
        LIGHT_CABIN = 0x00010020,
        BRAKE_PARKING_POSITION,
        ATC_AIRLINE,
        AI_DESIRED_SPEED,
        /// <summary>
        /// This value skips 0x00010024 to 0x00010026. The rest count on to ATC_HEAVY = 0x0001003B.
        /// </summary>
        AIRSPEED_TRUE = 0x00010027,
        PLANE_HEADING_DEGREES_TRUE,
        BOARDINGRAMP_ELEVATION_TARGET,
        BOARDINGRAMP_ORIENTATION_TARGET,
        PLANE_LONGITUDE,
        PLANE_LATITUDE,
        PLANE_ALTITUDE,
        CATERINGTRUCK_ELEVATION_TARGET,
        PLANE_ALT_ABOVE_GROUND,
        FUEL_TANK_CENTER2_QUANTITY,
        BAGGAGELOADER_ANGLE_TARGET,
        PLANE_PITCH_DEGREES,
        EXIT_OPEN_4,
        EXIT_OPEN_5,
        EXIT_OPEN_6,
        EXIT_OPEN_7,
        EXIT_OPEN_8,
        EXIT_OPEN_9,
        EXIT_OPEN_10,
        SIM_DISABLED,
        ATC_HEAVY,
    };

    /// <summary>
    /// The values run without gaps from 0x00030001 to REQUEST_USER_POSITION = 0x00030010.
    /// </summary>
    public enum RequestIdentifier
    {
        AirportFacility = 0x00030001,
        AddTraffic,
        AddFlightplan,
        RequestVersion,
        REQUEST_SIMOBJECT_DATA_BY_TYPE,
        REQUEST_SIMOBJECT_DATA,
        REQUEST_CREATE_EFFECT,
        REQUEST_CREATE_SIMOBJECT_AIRDROP,
        REQUEST_WEATHER_AT_STATION,
        REQUEST_SIMOBJECT_REMOVE,
        REQUEST_AI_RELEASECONTROL,
        REQUEST_SIMOBJECT_DATA_BY_TYPE_USER,
        REQUEST_FACILITYDATA_AIRPORT,
        REQUEST_FACILITYDATA_WAYPOINT,
        AirportFacilityEx1,
        REQUEST_USER_POSITION,
    };

    public enum SIMEVENT
    {
        APU_GENERATOR_SWITCH_SET = 0x00004001,
        MASTER_BATTERY_ON,
        ALTERNATOR_ON,
        ELECTRICAL_CIRCUIT_POWER_SETTING_SET,
        NAV_LIGHTS_SET,
        LOGO_LIGHTS_SET,
        PARKING_BRAKE_SET,
        WING_LIGHTS_SET,
    };
    #endregion
}
