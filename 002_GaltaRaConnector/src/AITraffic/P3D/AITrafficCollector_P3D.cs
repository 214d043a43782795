/*
 * Collects P3D AI traffic over the SimConnect wrapper, using the same event-driven scheme as
 * AITrafficCollector_MSFS with different request sets. New objects get one-off base init, flight
 * and AI system requests. The frequent collect event polls movement by type, including avatars for
 * humans. The 5-second event prunes stale objects and polls flaps, fuel and AI system data. The
 * read overrides also copy FROMAIRPORT, TOAIRPORT, ETA and ETD into airplanes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GaltaRa.Connector.Types;
using GaltaRa.Utilities;
using GaltaRa.Connector.General;
using GaltaRa.Connector.Interface;

namespace GaltaRa.Connector.AITraffic.P3D
{
    public class AITrafficCollector_P3D : AITrafficCollector
    {
        /// <summary>
        /// There is no humans parameter, so this constructor leaves collectHumans at whatever value
        /// it already holds.
        /// </summary>
        public AITrafficCollector_P3D(SimConnect_LANVORA simConnect, bool airplanes, bool helicopters, bool vehicles, bool boats)
        {
            // registerDataDefineStruct calls AddToDataDefinition on this connection, so it must be
            // assigned first.
            SimConnect = simConnect;

            registerDataDefineStruct();
            subscribe();

            this.collectAirplanes = airplanes;
            this.collectHelicopters = helicopters;
            this.collectGroundVehicles = vehicles;
            this.collectBoats = boats;
        }

        private void registerDataDefineStruct()
        {
            // The base definitions are registered first; the variables added below extend the
            // flight and AI system identifiers.
            base.RegisterDataDefineStruct();

            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLIGHT_DATA, "ATC AIRLINE", null, DATATYPE.STRING256, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLIGHT_DATA, "ATC FLIGHT NUMBER", null, DATATYPE.STRING8, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLIGHT_DATA, "AI TRAFFIC FROMAIRPORT", null, DATATYPE.STRING8, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLIGHT_DATA, "AI TRAFFIC TOAIRPORT", null, DATATYPE.STRING8, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLIGHT_DATA, "AI TRAFFIC ETD", null, DATATYPE.INT32, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLIGHT_DATA, "AI TRAFFIC ETA", null, DATATYPE.INT32, 0, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_FlightData_P3D>(DataIdentifier.AIOBJECT_FLIGHT_DATA);

            // Runway, parking, ETD, ETA: the same order and widths as the fields of
            // AIObject_AISystemData_P3D, which are read by position.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_AISYSTEM_DATA, "AI TRAFFIC ASSIGNED RUNWAY", null, DATATYPE.STRING8, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_AISYSTEM_DATA, "AI TRAFFIC ASSIGNED PARKING", null, DATATYPE.STRING256, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_AISYSTEM_DATA, "AI TRAFFIC ETD", null, DATATYPE.INT32, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_AISYSTEM_DATA, "AI TRAFFIC ETA", null, DATATYPE.INT32, 0, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_AISystemData_P3D>(DataIdentifier.AIOBJECT_AISYSTEM_DATA);
        }

        /// <summary>
        /// The event ID selects the branch. For added and removed events, Data carries the object
        /// ID. Any other event ID matches no case and does nothing.
        /// </summary>
        protected override void Simulator_RecvEvent(object sender, EventArgs data)
        {
            switch (((data as RECV_EVENT).EventID))
            {
                case ((uint)EventIDList.EVENT_AIOBJECT_ADDED):
                    {
                        // Unlike the MSFS collector, a new object also gets a one-off AI system
                        // request, so its runway and parking are asked for at once rather than
                        // only on the 5-second poll.
                        SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_BASEINIT_DATA, (data as RECV_EVENT).Data, PERIOD.PERIOD_ONCE);
                        SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_FLIGHT_DATA, (data as RECV_EVENT).Data, PERIOD.PERIOD_ONCE);
                        SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_AISYSTEM_DATA, (data as RECV_EVENT).Data, PERIOD.PERIOD_ONCE);

                        break;
                    }
                case ((uint)EventIDList.EVENT_AIOBJECT_REMOVED):
                    {
                        // An object that was never tracked, or is already gone, leaves the list
                        // unchanged.
                        AIObjects.Remove(AIObjects.Where(n => n.ObjectID == (data as RECV_EVENT).Data).SingleOrDefault());
                        break;
                    }
                case ((uint)EventIDList.EVENT_COLLECTION_COLLECT):
                    {
                        // Airplanes and helicopters share the aviation movement definition, each
                        // polled by type within requestRadiusMeters.
                        if (collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        if (collectHelicopters)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, requestRadiusMeters, SIMOBJECT_TYPE.HELICOPTER);

                        // Ground vehicles, boats and avatars all use the ground movement
                        // definition.
                        if (collectGroundVehicles)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, requestRadiusMeters, SIMOBJECT_TYPE.GROUND);

                        if (collectBoats)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, requestRadiusMeters, SIMOBJECT_TYPE.BOAT);
                       
                        // Humans are polled by type as AVATAR, so they need not already be in
                        // AIObjects to be requested.
                        if (collectHumans)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, requestRadiusMeters, SIMOBJECT_TYPE.AVATAR);

                        // Trick to create a initial USERID, that can be used for requests later on
                        if (userObjectID == 0)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE_USER, DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, 0, SIMOBJECT_TYPE.USER);

                        break;
                    }
                case ((uint)EventIDList.EVENT_COLLECTION_COLLECT_5000MS):
                    {
                        // Stale objects are pruned before this cycle's requests go out.
                        removeUnusedAiObjects();

                        if (collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_FLAP_DATA, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        // Fuel is requested for airplanes and helicopters; flaps and AI system
                        // data only for airplanes.
                        if(collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_FUEL_DATA, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        if (collectHelicopters)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_FUEL_DATA, requestRadiusMeters, SIMOBJECT_TYPE.HELICOPTER);

                        if (collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_AISYSTEM_DATA, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        break;
                    }
            }
        }

        protected override void readFlightDataStruct(AISimObject_Aviation ai, object data)
        {
            AIObject_FlightData_P3D? _data = (AIObject_FlightData_P3D)data;
            if (!_data.HasValue) return;

            // Airline and flight number go to any aviation object; FROMAIRPORT and TOAIRPORT go
            // only to airplanes. Exceptions are caught and ignored, so fields assigned before a
            // failure keep their new values.
            try
            {
                ai.ATC_AIRLINE = _data.Value.ATC_AIRLINE;
                ai.ATC_FLIGHT_NUMBER = _data.Value.ATC_FLIGHT_NUMBER;

                if (ai is AISimObject_Airplane)
                {
                    (ai as AISimObject_Airplane).AI_TRAFFIC_FROMAIRPORT = _data.Value.AI_TRAFFIC_FROMAIRPORT;
                    (ai as AISimObject_Airplane).AI_TRAFFIC_TOAIRPORT = _data.Value.AI_TRAFFIC_TOAIRPORT;
                }
            }
            catch { }
        }

        protected override void readAISystemDataStruct(AISimObject_Aviation ai, object data)
        {
            AIObject_AISystemData_P3D? _data = (AIObject_AISystemData_P3D)data;
            if (!_data.HasValue) return;

            try
            {
                // Only airplanes are updated. ETA and ETD are written on every call, while runway
                // and parking are written only when they differ from the stored values.
                if (ai is AISimObject_Airplane)
                {
                    if ((ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_RUNWAY != _data.Value.AI_TRAFFIC_ASSIGNED_RUNWAY)
                        (ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_RUNWAY = _data.Value.AI_TRAFFIC_ASSIGNED_RUNWAY;

                    if ((ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_PARKING != _data.Value.AI_TRAFFIC_ASSIGNED_PARKING)
                        (ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_PARKING = _data.Value.AI_TRAFFIC_ASSIGNED_PARKING;

                    (ai as AISimObject_Airplane).AI_TRAFFIC_ETA = _data.Value.AI_TRAFFIC_ETA;
                    (ai as AISimObject_Airplane).AI_TRAFFIC_ETD = _data.Value.AI_TRAFFIC_ETD;
                }
            }
            catch { }
        }
    }
}
