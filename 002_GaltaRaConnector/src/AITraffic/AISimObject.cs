/*
 * Holds the state of one tracked simulator object as a small class tree. AISimObject carries what
 * every kind has: id, kind, title, position, heading, speed and the time it was last updated.
 * AISimObject_Aviation adds ATC, altitude, fuel, weight and brake values, and AISimObject_Airplane
 * adds flaps and the assigned runway, parking, airports and times. Each concrete subclass fixes
 * CATEGORY in its constructor, so the kind string is set once per object. Every other member has a
 * public setter that collectors overwrite as replies arrive; the classes themselves do no
 * conversion or checking.
 */
using System;
using GaltaRa.Utilities.General;

namespace GaltaRa.Connector.AITraffic
{
    /// <summary>
    /// One simulator object the collectors track, by its object id. CATEGORY names its kind in the
    /// spelling the collectors compare: "Airplane", "Helicopter", "GroundVehicle", "Boat", "Human".
    /// Heading is in degrees true, speed in knots; LastUpdate is when a reply last touched it.
    /// </summary>
    public class AISimObject
    {
        /// <summary>
        /// Set only in the constructor, so an object keeps the id it was created with for its whole
        /// life.
        /// </summary>
        public uint ObjectID { get; private set; }
        /// <summary>
        /// Protected setter, so only subclasses assign it. An AISimObject or AISimObject_Aviation
        /// built directly keeps null here.
        /// </summary>
        public string CATEGORY { get; protected set; }
        public string TITLE { get; set; }
        public GeoPoint CurrentLocation { get; set; }
        /// <summary>
        /// The collectors prune on this value: objects whose value lies more than 30 seconds in the
        /// past are dropped, while objects at 29 seconds stay.
        /// </summary>
        public DateTime LastUpdate { get; set; }
        public double AIRSPEED_TRUE { get; set; }
        /// <summary>
        /// Holds degrees once a collector has stored it. The simulator side sends pi/2 and the
        /// collected object reads 90 here.
        /// </summary>
        public double PLANE_HEADING_DEGREES_TRUE { get; set; }
        public bool SIM_DISABLED { get; set; }

        /// <summary>
        /// Every other member keeps its default until a reply fills it: null strings and
        /// CurrentLocation, DateTime.MinValue, zero and false.
        /// </summary>
        public AISimObject(uint id)
        {
            ObjectID = id;
        }
    }

    /// <summary>
    /// Airplanes and helicopters: ATC data, altitude, state, fuel, payload and brake.
    /// </summary>
    public class AISimObject_Aviation : AISimObject
    {
        public string ATC_ID { get; set; }
        public string ATC_TYPE { get; set; }
        public string ATC_MODEL { get; set; }
        public string ATC_AIRLINE { get; set; }
        public string ATC_FLIGHT_NUMBER { get; set; }
        public int FUEL_TOTAL_CAPACITY { get; set; }
        public int PLANE_ALTITUDE { get; set; }
        public bool SIM_ON_GROUND { get; set; }
        /// <summary>
        /// In radians, as the simulator sends it.
        /// </summary>
        public float PLANE_PITCH_DEGREES { get; set; }
        public int PLANE_ALT_ABOVE_GROUND { get; set; }
        /// <summary>
        /// The collector's enum reading of the simulator's state text, which is not a name-for-name
        /// copy: state_taxi_for_takeoff is stored as TAXI_OUT and state_takeoff as TAKEOFF_2.
        /// </summary>
        public AI_TRAFFIC_STATE AI_TRAFFIC_STATE { get; set; }
        public string AI_TRAFFIC_STATE_STRING { get; set; }
        public double FUEL_TANK_CENTER_LEVEL { get; set; }
        public double FUEL_TANK_LEFT_MAIN_LEVEL { get; set; }
        public double FUEL_TANK_RIGHT_MAIN_LEVEL { get; set; }
        public int FUEL_TANK_CENTER_QUANTITY { get; set; }
        public int FUEL_TANK_LEFT_MAIN_QUANTITY { get; set; }
        public int FUEL_TANK_RIGHT_MAIN_QUANTITY { get; set; }
        public int TOTAL_WEIGHT { get; set; }
        public int MAX_GROSS_WEIGHT { get; set; }
        public int EMPTY_WEIGHT { get; set; }
        public int PAYLOAD_STATION_COUNT { get; set; }
        public int BRAKE_INDICATOR { get; set; }

        /// <summary>
        /// Sets no CATEGORY, because only the airplane and helicopter subclasses name the kind.
        /// </summary>
        public AISimObject_Aviation(uint id) : base(id)
        {
        }
    }

    /// <summary>
    /// The only type with flaps, the assigned runway and parking, and the from and to airports and
    /// times. Helicopters share every other aviation member but none of these.
    /// </summary>
    public class AISimObject_Airplane : AISimObject_Aviation
    {
        public int FLAPS_HANDLE_INDEX { get; set; }
        public double TRAILING_EDGE_FLAPS_LEFT_PERCENT { get; set; }
        public double TRAILING_EDGE_FLAPS_RIGHT_PERCENT { get; set; }
        public string AI_TRAFFIC_ASSIGNED_RUNWAY { get; set; }
        public string AI_TRAFFIC_ASSIGNED_PARKING { get; set; }
        public string AI_TRAFFIC_FROMAIRPORT { get; set; }
        public string AI_TRAFFIC_TOAIRPORT { get; set; }
        public int AI_TRAFFIC_ETD { get; set; }
        public int AI_TRAFFIC_ETA { get; set; }

        public AISimObject_Airplane(uint id) : base(id)
        {
            CATEGORY = "Airplane";
        }
    }

    public class AISimObject_Helicopter : AISimObject_Aviation
    {
        public AISimObject_Helicopter(uint id) : base(id)
        {
            CATEGORY = "Helicopter";
        }
    }

    public class AISimObject_GroundVehicle : AISimObject
    {
        public AISimObject_GroundVehicle(uint id) : base(id)
        {
            CATEGORY = "GroundVehicle";
        }
    }

    public class AISimObject_Boat : AISimObject
    {
        public AISimObject_Boat(uint id) : base(id)
        {
            CATEGORY = "Boat";
        }
    }

    public class AISimObject_Human : AISimObject
    {
        public AISimObject_Human(uint id) : base(id)
        {
            CATEGORY = "Human";
        }
    }
}
