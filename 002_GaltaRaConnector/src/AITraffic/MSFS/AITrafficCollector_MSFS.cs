/*
 * Collects MSFS AI traffic over the SimConnect wrapper by extending AITrafficCollector. The
 * constructor stores the connection, registers the flight and AI system data definitions after the
 * base ones, subscribes, then records which object kinds to collect. Simulator_RecvEvent drives
 * the rest: object-added events trigger one-off requests for that object, removed events drop it
 * from AIObjects, and the frequent collect event polls movement by object type. The 5-second event
 * prunes stale objects and polls flaps, flight and AI system data. The read overrides copy
 * received structs into the tracked objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GaltaRa.Connector.Types;
using GaltaRa.Utilities;
using GaltaRa.Connector.General;
using GaltaRa.Connector.Interface;

namespace GaltaRa.Connector.AITraffic.MSFS
{
    public class AITrafficCollector_MSFS : AITrafficCollector
    {
        public AITrafficCollector_MSFS(SimConnect_LANVORA simConnect, bool airplanes, bool helicopters, bool vehicles, bool boats, bool humans)
        {
            // registerDataDefineStruct calls AddToDataDefinition on this connection, so it must be
            // assigned first.
            SimConnect = simConnect;

            registerDataDefineStruct();
            subscribe();

            // These flags are read on every collect event, so they decide which requests are sent
            // from the next event onward.
            this.collectAirplanes = airplanes;
            this.collectHelicopters = helicopters;
            this.collectGroundVehicles = vehicles;
            this.collectBoats = boats;
            this.collectHumans = humans;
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
            SimConnect.RegisterDataDefineStruct<AIObject_FlightData_MSFS>(DataIdentifier.AIOBJECT_FLIGHT_DATA);

            // Runway (STRING8) then parking (STRING256): the same order and widths as the fields
            // of AIObject_AISystemData_MSFS.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_AISYSTEM_DATA, "AI TRAFFIC ASSIGNED RUNWAY", null, DATATYPE.STRING8, 0, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_AISYSTEM_DATA, "AI TRAFFIC ASSIGNED PARKING", null, DATATYPE.STRING256, 0, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_AISystemData_MSFS>(DataIdentifier.AIOBJECT_AISYSTEM_DATA);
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
                        // Each new object gets one PERIOD_ONCE request for base init data and one
                        // for flight data, keyed by its object ID.
                        SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_BASEINIT_DATA, (data as RECV_EVENT).Data, PERIOD.PERIOD_ONCE);
                        SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_FLIGHT_DATA, (data as RECV_EVENT).Data, PERIOD.PERIOD_ONCE);
                        break;
                    }
                // Object IDs must be unique in AIObjects, because SingleOrDefault throws when more
                // than one entry matches.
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

                        // Humans are not polled by type here. Each AISimObject_Human already in
                        // AIObjects gets its own one-off ground movement request, so a human is
                        // polled only after it has been added to the list.
                        if (collectHumans)
                        {
                            foreach (AISimObject_Human ai in AIObjects.Where(n => n is AISimObject_Human))
                                SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, ai.ObjectID, PERIOD.PERIOD_ONCE);
                        }

                        // Ground vehicles and boats share the ground movement definition.
                        if (collectGroundVehicles)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, requestRadiusMeters, SIMOBJECT_TYPE.GROUND);
                        
                        if (collectBoats)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, requestRadiusMeters, SIMOBJECT_TYPE.BOAT);

                        // Trick to create a initial USERID, that can be used for requests later on
                        if (userObjectID == 0)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE_USER, DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, 0, SIMOBJECT_TYPE.USER);

                        break;
                    }
                case ((uint)EventIDList.EVENT_COLLECTION_COLLECT_5000MS):
                    {
                        // Stale objects are pruned before this cycle's requests go out.
                        removeUnusedAiObjects();

                        // Flaps, flight data and AI system data are requested only for airplanes;
                        // helicopters get none of them in this cycle.
                        if (collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_FLAP_DATA, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        if (collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_FLIGHT_DATA, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        if (collectAirplanes)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_AISYSTEM_DATA, requestRadiusMeters, SIMOBJECT_TYPE.AIRPLANE);

                        // With humans enabled, base init data is requested for every object type
                        // in range. This is the only by-type request in this file that uses
                        // SIMOBJECT_TYPE.ALL.
                        if (collectHumans)
                            SimConnect.RequestDataOnSimObjectType(RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE, DataIdentifier.AIOBJECT_BASEINIT_DATA, requestRadiusMeters, SIMOBJECT_TYPE.ALL);

                        break;
                    }
            }
        }

        protected override void readBaseInitDataAviationStruct(AISimObject aiSimObject, object data, uint objectID)
        {
            // The cleanup below runs on whatever ATC_TYPE and ATC_MODEL hold once the base call
            // returns.
            base.readBaseInitDataAviationStruct(aiSimObject, data, objectID);

            // Strips three fixed fragments. For example, "TT:ATCCOM.ATC_NAME ABC.0.text" becomes
            // "ABC", and "$$:ABC" becomes "ABC". ATC_MODEL goes through ?., so a null model stays
            // null.
            if (aiSimObject is AISimObject_Aviation)
            {
                (aiSimObject as AISimObject_Aviation).ATC_TYPE = (aiSimObject as AISimObject_Aviation).ATC_TYPE.Replace("TT:ATCCOM.ATC_NAME ", "").Replace(".0.text", "").Replace("$$:", "");
                (aiSimObject as AISimObject_Aviation).ATC_MODEL = (aiSimObject as AISimObject_Aviation).ATC_MODEL?.Replace("TT:ATCCOM.AC_MODEL ", "").Replace(".0.text", "").Replace("$$:", "");
            }
        }

        protected override void readFlightDataStruct(AISimObject_Aviation ai, object data)
        {
            AIObject_FlightData_MSFS? _data = (AIObject_FlightData_MSFS)data;
            if (!_data.HasValue) return;

            // Any exception while copying is caught and ignored; a value assigned before the
            // exception keeps its new content.
            try
            {
                ai.ATC_AIRLINE = _data.Value.ATC_AIRLINE;
                ai.ATC_FLIGHT_NUMBER = _data.Value.ATC_FLIGHT_NUMBER;
            }
            catch { }
        }

        protected override void readAISystemDataStruct(AISimObject_Aviation ai, object data)
        {
            AIObject_AISystemData_MSFS? _data = (AIObject_AISystemData_MSFS)data;
            if (!_data.HasValue) return;

            try
            {
                // Only airplanes take runway and parking; other aviation objects are left as they
                // are.
                if (ai is AISimObject_Airplane)
                {
                    // Each value is written only when it differs from the stored one, so an
                    // unchanged runway or parking causes no property write.
                    if ((ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_RUNWAY != _data.Value.AI_TRAFFIC_ASSIGNED_RUNWAY)
                        (ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_RUNWAY = _data.Value.AI_TRAFFIC_ASSIGNED_RUNWAY;

                    if ((ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_PARKING != _data.Value.AI_TRAFFIC_ASSIGNED_PARKING)
                        (ai as AISimObject_Airplane).AI_TRAFFIC_ASSIGNED_PARKING = _data.Value.AI_TRAFFIC_ASSIGNED_PARKING;
                }
            }
            catch { }
        }
    }
}
