/*
 * Tracks AI simulator objects reported through a SimConnect wrapper and keeps them in the
 * observable AIObjects list. A derived class sets SimConnect, then calls RegisterDataDefineStruct
 * and subscribe; by-type and by-ID data replies then reach the two RecieveQueryAIObjectStruct
 * overloads, which dispatch on DefinitionID to the reader methods. A by-type movement reply for an
 * unknown object triggers a one-shot base-init request, whose reply creates a typed object by
 * category and collect flags and, for aviation objects, asks for more data. AIObjects,
 * objectsToIgnore, requestedObjectIDs and userObjectID are shared by these handlers;
 * removeUnusedAiObjects drops objects idle over 30 seconds.
 */
using GaltaRa.Connector.General;
using GaltaRa.Connector.Interface;
using GaltaRa.Utilities.General;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace GaltaRa.Connector.AITraffic
{
    /// <summary>
    /// Abstract base: derived classes supply SimConnect, the RecvEvent handler and the readers for
    /// flight and AI-system data, while this class keeps the object list and routes every data
    /// reply.
    /// </summary>
    public abstract class AITrafficCollector
    {
        /// <summary>
        /// Entries are added only by readBaseInitDataStruct and removed by removeUnusedAiObjects.
        /// The handlers look objects up by ObjectID with Count() == 1 and Single(), so they expect
        /// at most one entry per ID.
        /// </summary>
        public ObservableCollection<AISimObject> AIObjects = new ObservableCollection<AISimObject>();
        /// <summary>
        /// Filled by readBaseInitDataStruct when a category matches no case. No code in this class
        /// removes an entry, so such an ID stays skipped by the by-type handler and never gets
        /// another base-init request.
        /// </summary>
        protected ObservableCollection<uint> objectsToIgnore = new ObservableCollection<uint>();
        /// <summary>
        /// IDs with a base-init request in flight. The movement cases add an ID before sending the
        /// request, and readBaseInitDataStruct removes it once the object is added. If the reply
        /// creates no object, the ID stays here and later movement replies send no new request for
        /// it.
        /// </summary>
        protected ObservableCollection<uint> requestedObjectIDs = new ObservableCollection<uint>();
        /// <summary>
        /// Category switches read by readBaseInitDataStruct when it creates a new object. Only
        /// derived code can set them; with all of them false, only "avatar" objects are ever added,
        /// because that case ignores the flags.
        /// </summary>
        protected bool collectAirplanes = false;
        protected bool collectHelicopters = false;
        protected bool collectGroundVehicles = false;
        protected bool collectBoats = false;
        protected bool collectHumans = false;
        /// <summary>
        /// Filled in from by-type replies whose RequestID is not the AI by-type request, that is from
        /// the user-type request. The by-type handler then skips this ID.
        /// </summary>
        public uint userObjectID = 0;
        /// <summary>
        /// The radius of every request by type, the SDK's documented maximum. With a radius of 0
        /// the simulator returns only the user's aircraft.
        /// </summary>
        protected const uint requestRadiusMeters = 200000;
        /// <summary>
        /// Format of the coordinates handed to GeoPoint's text constructor: a plain decimal, never
        /// exponent form, which the parser would read as degrees and minutes ("5E-05" as 5° 05′).
        /// </summary>
        private const string plainDecimal = "0.###############";
        /// <summary>
        /// Does nothing, so SimConnect is null until a derived class sets it, and subscribe and
        /// RegisterDataDefineStruct dereference it.
        /// </summary>
        protected AITrafficCollector()
        {
        }
        /// <summary>
        /// Hooked to SimConnect.RecvEvent by subscribe; the body lives in the derived class.
        /// </summary>
        protected abstract void Simulator_RecvEvent(object sender, EventArgs data);
        /// <summary>
        /// Called by both dispatchers for flight-data replies, only after the object is found and
        /// checked to be an AISimObject_Aviation; flightData is the reply's Data[0].
        /// </summary>
        protected abstract void readFlightDataStruct(AISimObject_Aviation ai, object flightData);
        /// <summary>
        /// Called the same way as readFlightDataStruct, for AI-system data replies.
        /// </summary>
        protected abstract void readAISystemDataStruct(AISimObject_Aviation ai, object flightData);

        /// <summary>
        /// Every request in this class goes through this wrapper; only derived classes can assign
        /// it.
        /// </summary>
        public SimConnect_LANVORA SimConnect { get; protected set; }

        /// <summary>
        /// Each += adds another delegate, so calling this twice would run every handler twice for
        /// each reply.
        /// </summary>
        protected void subscribe()
        {
            // Events go to the derived class, by-type replies to Simulator_RecvSimobjectDataBytype
            // and by-ID replies to Simulator_RecvSimobjectData.
            SimConnect.RecvEvent += new EventHandler<EventArgs>(Simulator_RecvEvent);
            SimConnect.RecvSimobjectDataBytype += new EventHandler<EventArgs>(Simulator_RecvSimobjectDataBytype);
            SimConnect.RecvSimobjectData += new EventHandler<EventArgs>(Simulator_RecvSimobjectData);
        }
        /// <summary>
        /// Builds seven data definitions. Within each block the order of AddToDataDefinition calls
        /// sets the order of values in a reply, so it must match the field layout of the struct
        /// registered right after it; the DATATYPE sets each field's size.
        /// </summary>
        protected void RegisterDataDefineStruct()
        {
            // AIObject_BaseInitData
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA, "TITLE", null, DATATYPE.STRING256, 0.0f, 0);
            // CATEGORY decides which AISimObject subclass readBaseInitDataStruct creates; TITLE,
            // the position and, for airplanes, ATC ID are copied onto the object.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA, "CATEGORY", null, DATATYPE.STRING256, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA, "PLANE LATITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA, "PLANE LONGITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA, "ATC ID", null, DATATYPE.STRING256, 0.0f, 0);
            // The wrapper unmarshals Data[0] of replies for this definition into this struct, and
            // the readers unbox Data[0] to exactly this type.
            SimConnect.RegisterDataDefineStruct<AIObject_BaseInitData>(DataIdentifier.AIOBJECT_BASEINIT_DATA);

            // AIObject_BaseInitData_Aviation
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "ATC TYPE", null, DATATYPE.STRING256, 0.0f, 0);
            // Read by readBaseInitDataAviationStruct, which copies the ATC fields and fuel
            // capacity and rebuilds CurrentLocation.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "ATC MODEL", null, DATATYPE.STRING256, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "ATC ID", null, DATATYPE.STRING256, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "INDICATED ALTITUDE", "feet", DATATYPE.INT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "PLANE LATITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "PLANE LONGITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            // Requested as INT32, so capacity arrives as a whole number of gallons.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, "FUEL TOTAL CAPACITY", "Gallons", DATATYPE.INT32, 0.0f, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_BaseInitData_Aviation>(DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION);

            // AIObject_MovementData_Aviation
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "AIRSPEED TRUE", "Knots", DATATYPE.FLOAT64, 0.0f, 0);
            // Read by readPosistionDataAviationStruct on both the by-type and the by-ID paths.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "PLANE ALTITUDE", "feet", DATATYPE.INT32, 0.0f, 0);
            // Bool values come as INT32 and are turned into bool with Convert.ToBoolean, so any
            // non-zero value is true.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "SIM ON GROUND", "Bool", DATATYPE.INT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "PLANE LATITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "PLANE LONGITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            // Heading is requested in radians and converted to degrees by the reader; pitch is
            // also in radians and is stored as it comes.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "PLANE HEADING DEGREES TRUE", "Radians", DATATYPE.FLOAT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "PLANE PITCH DEGREES", "Radians", DATATYPE.FLOAT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "PLANE ALT ABOVE GROUND", "feet", DATATYPE.INT32, 0.0f, 0);
            // The raw state string, mapped to AI_TRAFFIC_STATE by the switch in
            // readPosistionDataAviationStruct.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "AI TRAFFIC STATE", null, DATATYPE.STRING256, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION, "SIM DISABLED", "Bool", DATATYPE.INT32, 0.0f, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_MovementData_Aviation>(DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION);

            // AIObject_MovementData_GroundVehicle
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, "AIRSPEED TRUE", "Knots", DATATYPE.INT32, 0.0f, 0);
            // Shared by ground vehicles, boats, humans and avatars; speed arrives as an INT32
            // here, unlike the FLOAT64 of the aviation block.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, "PLANE LATITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, "PLANE LONGITUDE", "degrees", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, "PLANE HEADING DEGREES TRUE", "Radians", DATATYPE.FLOAT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND, "SIM DISABLED", "Bool", DATATYPE.INT32, 0.0f, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_MovementData_GroundVehicles>(DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND);

            // AIObject_FlapData
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLAP_DATA, "TRAILING EDGE FLAPS LEFT PERCENT", "Percent over 100", DATATYPE.FLOAT64, 0.0f, 0);
            // Percent over 100 gives a fraction, so flaps at 50% arrive as 0.5.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLAP_DATA, "TRAILING EDGE FLAPS RIGHT PERCENT", "Percent over 100", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FLAP_DATA, "FLAPS HANDLE INDEX", "Number", DATATYPE.INT32, 0.0f, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_FlapData>(DataIdentifier.AIOBJECT_FLAP_DATA);

            // AIObject_FuelData
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK CENTER LEVEL", "Percent over 100", DATATYPE.FLOAT64, 0.0f, 0);
            // Levels arrive as fractions from 0 to 1, quantities as whole gallons.
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK CENTER2 LEVEL", "Percent over 100", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK LEFT MAIN LEVEL", "Percent over 100", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK RIGHT MAIN LEVEL", "Percent over 100", DATATYPE.FLOAT64, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK CENTER QUANTITY", "Gallons", DATATYPE.INT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK CENTER2 QUANTITY", "Gallons", DATATYPE.INT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK LEFT MAIN QUANTITY", "Gallons", DATATYPE.INT32, 0.0f, 0);
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_FUEL_DATA, "FUEL TANK RIGHT MAIN QUANTITY", "Gallons", DATATYPE.INT32, 0.0f, 0);
            SimConnect.RegisterDataDefineStruct<AIObject_FuelData>(DataIdentifier.AIOBJECT_FUEL_DATA);

            // AIObject_BrakeData
            SimConnect.AddToDataDefinition(DataIdentifier.AIOBJECT_BRAKE_DATA, "BRAKE INDICATOR", "position 16k", DATATYPE.INT32, 0.0f, 0);
            // position 16k scales the brake indicator to integers from 0 to 16384.
            SimConnect.RegisterDataDefineStruct<AIObject_BrakeData>(DataIdentifier.AIOBJECT_BRAKE_DATA);
        }
        /// <summary>
        /// By-type replies do one of two things. Replies to the AI by-type requests are routed to the
        /// object handler. Any other request, the user-type one, only records its ObjectID as the
        /// user's own object.
        /// </summary>
        private void Simulator_RecvSimobjectDataBytype(object sender, EventArgs data)
        {
            // The user-type request uses a different RequestID, so its reply lands in the else
            // branch and sets userObjectID, which the by-type handler then skips.
            if ((data as RECV_SIMOBJECT_DATA_BYTYPE).RequestID == (uint)RequestIdentifier.REQUEST_SIMOBJECT_DATA_BY_TYPE)
                this.RecieveQueryAIObjectStruct(data as RECV_SIMOBJECT_DATA_BYTYPE);
            else
                userObjectID = (data as RECV_SIMOBJECT_DATA_BYTYPE).ObjectID;
        }
        /// <summary>
        /// Replies to RequestDataOnSimObject come here, including the one-shot base-init, aviation,
        /// flight, AI-system and brake requests sent by this class.
        /// </summary>
        private void Simulator_RecvSimobjectData(object sender, EventArgs data)
        {
            this.RecieveQueryAIObjectStruct(data as RECV_SIMOBJECT_DATA);
        }
        /// <summary>
        /// An object last updated 31 s ago is removed, one updated exactly 30 s ago stays, because
        /// the comparison is strictly greater. LastUpdate is refreshed by the base-init and
        /// movement readers only.
        /// </summary>
        protected void removeUnusedAiObjects()
        {
            // The matches are copied into a separate list first, because removing from AIObjects
            // while the Where query is still enumerating it would throw InvalidOperationException.
            List<AISimObject> ai = new List<AISimObject>();
            ai.AddRange(AIObjects.Where(n => (DateTime.Now - n.LastUpdate > new TimeSpan(0,0,30))));
            foreach(AISimObject a in ai)
            {
                // requestedObjectIDs and objectsToIgnore are untouched, so the next by-type
                // movement reply for a removed ID sends a fresh base-init request.
                AIObjects.Remove(a);
            }
           
        }
        /// <summary>
        /// One-shot request; its reply goes through Simulator_RecvSimobjectData and reaches
        /// readAISystemDataStruct only if the object is tracked and is an AISimObject_Aviation.
        /// </summary>
        public void RequestAISystemDataFromObject(uint id)
        {
            SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_AISYSTEM_DATA, id, PERIOD.PERIOD_ONCE);
        }
        /// <summary>
        /// Same path as RequestAISystemDataFromObject, ending in readFlightDataStruct.
        /// </summary>
        public void RequestFlightDataFromObject(uint id)
        {
            SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_FLIGHT_DATA, id, PERIOD.PERIOD_ONCE);
        }
        /// <summary>
        /// Method to call other methods with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        private void RecieveQueryAIObjectStruct(RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            try
            {
                uint objectID = data.ObjectID;
                // userObjectID starts at 0, so until the user-type reply arrives only ID 0 and the
                // ignored IDs are filtered here.
                if (objectID == userObjectID || data.ObjectID == 0 || objectsToIgnore.Contains(data.ObjectID))
                    return;
                // DefinitionIDs with no case fall through and the reply is dropped silently.
                switch (data.DefinitionID)
                {
                    case (uint)DataIdentifier.AIOBJECT_BASEINIT_DATA:
                        {
                            AISimObject ai = null;
                            // With no match ai stays null, and readBaseInitDataStruct then tries
                            // to create and add a new object.
                            if (this.AIObjects.Where(n => n.ObjectID == data.ObjectID).Count() == 1)
                                ai = this.AIObjects.Where(n => n.ObjectID == data.ObjectID).Single();
                            readBaseInitDataStruct(ai, data.Data[0], objectID);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_FLIGHT_DATA:
                        {
                            // Flight and AI-system data only apply to aviation objects. Ground
                            // vehicles, boats and people are filtered out before the cast.
                            if (this.AIObjects.Where(n => (n.ObjectID == objectID)).Count() == 0)
                                return;
                            else
                            {
                                // The type test runs before the cast, so tracked non-aviation
                                // objects return quietly instead of throwing.
                                if (!(this.AIObjects.Where(n => (n.ObjectID == objectID)).Single() is AISimObject_Aviation))
                                    return;
                            }
                            var ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == objectID)).Single());
                            readFlightDataStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_AISYSTEM_DATA:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == objectID)).Count() == 0)
                                return;
                            else
                            {
                                if (!(this.AIObjects.Where(n => (n.ObjectID == objectID)).Single() is AISimObject_Aviation))
                                    return;
                            }
                            var ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == objectID)).Single());
                            readAISystemDataStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION:
                        {
                            // An unknown ID gets one base-init request; a tracked ID gets its
                            // movement values updated. The base-init reply comes back by ID and is
                            // handled by the other overload.
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                            {
                                // Stops repeated requests: if movement replies for a new object
                                // arrive three times before its base-init reply, only the first
                                // sends a request.
                                if (!objectsToIgnore.Contains(data.ObjectID) && !requestedObjectIDs.Contains(data.ObjectID))
                                {
                                    requestedObjectIDs.Add(data.ObjectID);
                                    SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_BASEINIT_DATA, data.ObjectID, PERIOD.PERIOD_ONCE);
                                }
                            }
                            else if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 1)
                            {
                                AISimObject_Aviation ai = this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single() as AISimObject_Aviation;
                                readPosistionDataAviationStruct(ai, data.Data[0]);
                            }
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                            {
                                if (!objectsToIgnore.Contains(data.ObjectID) && !requestedObjectIDs.Contains(data.ObjectID))
                                {
                                    requestedObjectIDs.Add(data.ObjectID);
                                    SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_BASEINIT_DATA, data.ObjectID, PERIOD.PERIOD_ONCE);
                                }
                            }
                            else if(this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 1)
                            {
                                AISimObject ai = this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single();
                                // The comparison is exact and case-sensitive, unlike the
                                // lower-cased switch in readBaseInitDataStruct, so only these four
                                // CATEGORY strings get a ground update.
                                if(ai.CATEGORY == "GroundVehicle" || ai.CATEGORY == "Boat" || ai.CATEGORY == "Human" || ai.CATEGORY == "Avatar")
                                    readPosistionDataGroundVehiclesStruct(ai, data.Data[0]);
                            }
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_FLAP_DATA:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            // Flap values are read into airplanes only, through the
                            // AISimObject_Airplane cast.
                            AISimObject_Airplane ai = ((AISimObject_Airplane)this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single());
                            readFlapDataStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_FUEL_DATA:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            AISimObject_Aviation ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single());
                            readFuelDataStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_PAYLOAD_DATA:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            AISimObject_Aviation ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single());
                            readPayloadDataStruct(ai, data.Data[0]);
                            break;
                        }
                    // Brake data is written to the object's BRAKE_INDICATOR.
                    case (uint)DataIdentifier.AIOBJECT_BRAKE_DATA:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            AISimObject_Aviation ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single());
                            readBrakeDataStruct(ai, data.Data[0]);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Any exception thrown while dispatching or reading, including in derived readers,
                // is written to the console with its stack trace, and only this reply is dropped.
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }
        /// <summary>
        /// Method to call other methods with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        private void RecieveQueryAIObjectStruct(RECV_SIMOBJECT_DATA data)
        {
            try
            {
                uint objectID = data.ObjectID;
                // IDs 0, 1 and 2 are dropped here. Unlike the by-type overload, this one checks
                // neither userObjectID nor objectsToIgnore.
                if (objectID == 2 ||
                    objectID == 1 ||
                    objectID == 0)
                    return;
                switch (data.DefinitionID)
                {
                    // This is the case that answers the base-init request sent from the by-type
                    // movement cases.
                    case (uint)DataIdentifier.AIOBJECT_BASEINIT_DATA:
                        {

                            AISimObject ai = null;
                            if (AIObjects.Where(n => n.ObjectID == data.ObjectID).Count() == 1)
                            {
                                ai = AIObjects.Where(n => n.ObjectID == data.ObjectID).Single();
                            }
                            readBaseInitDataStruct(ai, data.Data[0], objectID);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION:
                        {
                            AISimObject ai = null;
                            // With exactly one match the aviation data is applied. With none the
                            // reply is dropped by the break, and the second test only matches more
                            // than one entry, which returns.
                            if (AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 1)
                            {
                                ai = AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single();
                                readBaseInitDataAviationStruct(ai, data.Data[0], objectID);
                            }
                            else if(AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() >= 1)
                            {
                                return;
                            }
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_FLIGHT_DATA:
                        {
                            if (AIObjects.Where(n => (n.ObjectID == objectID)).Count() == 0)
                                return;
                            else
                            {
                                if (!(AIObjects.Where(n => (n.ObjectID == objectID)).Single() is AISimObject_Aviation))
                                    return;
                            }
                            var ai = (AISimObject_Aviation)AIObjects.Where(n => (n.ObjectID == objectID)).Single();
                            readFlightDataStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_AISYSTEM_DATA:
                        {
                            if (AIObjects.Where(n => (n.ObjectID == objectID)).Count() == 0)
                                return;
                            else
                            {
                                if (!(AIObjects.Where(n => (n.ObjectID == objectID)).Single() is AISimObject_Aviation))
                                    return;
                            }
                            var ai = (AISimObject_Aviation)AIObjects.Where(n => (n.ObjectID == objectID)).Single();
                            readAISystemDataStruct(ai, data.Data[0]);
                            break;
                        }
                    // Replies to the brake requests sent by readPosistionDataAviationStruct while
                    // the aircraft is on the ground arrive here.
                    case (uint)DataIdentifier.AIOBJECT_BRAKE_DATA:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            AISimObject_Aviation ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single());
                            readBrakeDataStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_MOVEMENT_DATA_AVIATION:
                        {
                            // Unlike the by-type path, an unknown ID here sends no base-init
                            // request; the reply is simply dropped.
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            AISimObject_Aviation ai = ((AISimObject_Aviation)this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single());
                            readPosistionDataAviationStruct(ai, data.Data[0]);
                            break;
                        }
                    case (uint)DataIdentifier.AIOBJECT_MOVEMENT_DATA_GROUND:
                        {
                            if (this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Count() == 0)
                                return;
                            // No CATEGORY check here, unlike the by-type ground case.
                            AISimObject ai = this.AIObjects.Where(n => (n.ObjectID == data.ObjectID)).Single();
                            readPosistionDataGroundVehiclesStruct(ai, data.Data[0]);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readBaseInitDataStruct(AISimObject aiSimObject, object data, uint objectID)
        {
            // Unboxes Data[0]; a reply holding another struct type throws here, and the caller's
            // catch logs it.
            AIObject_BaseInitData? res = (AIObject_BaseInitData)data;

            if (res == null)
            {
                objectsToIgnore.Add(objectID);
                return;
            }
            if (res.Value.CATEGORY.ToLower() == null)
            {
                objectsToIgnore.Add(objectID);
                return;
            }

            // ai is the tracked object for this ID, or null. When it is not null the switch is
            // skipped and only TITLE, position and LastUpdate are refreshed.
            AISimObject ai = aiSimObject;
            bool addObject = false;
            if (ai == null)
            {
                addObject = true;
                // Lower-casing lets "Airplane" and "airplane" hit the same case.
                switch (res.Value.CATEGORY.ToLower())
                {
                    case "groundvehicle":
                        if (collectGroundVehicles)
                            ai = new AISimObject_GroundVehicle(objectID);
                        break;
                    case "airplane":
                        if (collectAirplanes)
                            ai = new AISimObject_Airplane(objectID) { ATC_ID = res.Value.ATC_ID };
                        break;
                    case "helicopter":
                        if (collectHelicopters)
                            ai = new AISimObject_Helicopter(objectID);
                        break;
                    case "boat":
                        if (collectBoats)
                            ai = new AISimObject_Boat(objectID);
                        break;
                    case "human":
                        if (collectHumans)
                            ai = new AISimObject_Human(objectID);
                        break;
                    case "avatar":
                        // Avatars are created whatever the collect flags are set to.
                        ai = new AISimObject_Human(objectID);
                        break;
                    case "animal":
                        // Animals are stored as AISimObject_Human and follow the collectHumans
                        // flag.
                        if (collectHumans)
                            ai = new AISimObject_Human(objectID);
                        break;
                    // Only unknown categories are ignored for good. A known category whose flag is
                    // off leaves ai null, so the method returns below without ignoring the ID.
                    default: objectsToIgnore.Add(objectID); break;
                }
            }
            if (ai == null)
                return;
            ai.TITLE = res.Value.TITLE;
            // Uses the numeric GeoPoint constructor with latitude and longitude only, unlike the
            // aviation readers, which pass formatted text with altitude.
            ai.CurrentLocation = new GeoPoint(res.Value.PLANE_LATITUDE, res.Value.PLANE_LONGITUDE);
            // Refreshing LastUpdate keeps the object from being removed by removeUnusedAiObjects.
            ai.LastUpdate = DateTime.Now;

            if (addObject)
            {
                AIObjects.Add(ai);
                // The ID leaves the pending list only once the object is actually added, so the
                // movement cases will not ask for it again.
                if (requestedObjectIDs.Contains(ai.ObjectID))
                    requestedObjectIDs.Remove(ai.ObjectID);
            }
            // Three one-shot follow-ups go out for aviation objects. They return by ID: aviation
            // base-init to readBaseInitDataAviationStruct, flight and AI-system data to the
            // derived readers. A base-init reply for an already tracked aviation object sends all
            // three again.
            if (ai is AISimObject_Aviation)
            {
                SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_BASEINIT_DATA_AVIATION, ai.ObjectID, PERIOD.PERIOD_ONCE);
                SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_FLIGHT_DATA, ai.ObjectID, PERIOD.PERIOD_ONCE);
                SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_AISYSTEM_DATA, ai.ObjectID, PERIOD.PERIOD_ONCE);
            }
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected virtual void readBaseInitDataAviationStruct(AISimObject ai, object data, uint objectID)
        {
            // Virtual, so a derived class may replace how aviation base-init data is applied. It
            // rebuilds CurrentLocation with altitude and fills the ATC fields on aviation objects.
            AIObject_BaseInitData_Aviation? res = (AIObject_BaseInitData_Aviation)data;

            if (res == null)
                return;

            // Invariant culture keeps a dot as the decimal sign under any system culture. Example:
            // latitude 47.25 becomes "47.25", and 0.00005 becomes "0.00005" rather than "5E-05";
            // digits past the fifteenth decimal are rounded off.
            ai.CurrentLocation = new GeoPoint(res.Value.PLANE_LATITUDE.ToString(plainDecimal, CultureInfo.InvariantCulture), res.Value.PLANE_LONGITUDE.ToString(plainDecimal, CultureInfo.InvariantCulture), res.Value.PLANE_ALTITUDE.ToString(plainDecimal, CultureInfo.InvariantCulture));

            if (ai is AISimObject_Aviation)
            {
                (ai as AISimObject_Aviation).ATC_ID = res.Value.ATC_ID;
                (ai as AISimObject_Aviation).ATC_TYPE = res.Value.ATC_Type;
                (ai as AISimObject_Aviation).ATC_MODEL = res.Value.ATC_Model;
                (ai as AISimObject_Aviation).FUEL_TOTAL_CAPACITY = res.Value.FUEL_TOTAL_CAPACITY;
            }
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readPosistionDataAviationStruct(AISimObject_Aviation ai, object data)
        {
            AIObject_MovementData_Aviation? res = (AIObject_MovementData_Aviation)data;

            if (res == null)
                return;

            // Speed and altitude setters are called only when the new value differs from the
            // stored one.
            if(ai.AIRSPEED_TRUE != res.Value.AIRSPEED_TRUE)
            {
                ai.AIRSPEED_TRUE = res.Value.AIRSPEED_TRUE;
            }
            if(ai.PLANE_ALTITUDE != res.Value.PLANE_ALTITUDE)
            {
                ai.PLANE_ALTITUDE= res.Value.PLANE_ALTITUDE;
            }
            // prevLoc holds the new reading, built through the text constructor with altitude as
            // the third part, formatted as in readBaseInitDataAviationStruct.
            GeoPoint prevLoc = new GeoPoint(res.Value.PLANE_LATITUDE.ToString(plainDecimal, CultureInfo.InvariantCulture), res.Value.PLANE_LONGITUDE.ToString(plainDecimal, CultureInfo.InvariantCulture), res.Value.PLANE_ALTITUDE.ToString(plainDecimal, CultureInfo.InvariantCulture));
            // Only a reading at exactly 0 / 0 keeps the previous location.
            if (prevLoc.getLAT() != 0 || prevLoc.getLON() != 0)
                ai.CurrentLocation = prevLoc;

            // RAD_2_DEG is 180/π, the factor from radians to degrees. For example, 1.5708 rad gives
            // about 90.0°.
            ai.PLANE_HEADING_DEGREES_TRUE = Constants.RAD_2_DEG * System.Convert.ToDouble(res.Value.PLANE_HEADING_DEGREES_TRUE);

            if (ai.SIM_ON_GROUND != System.Convert.ToBoolean(res.Value.SIM_ON_GROUND))
            {
                ai.SIM_ON_GROUND = System.Convert.ToBoolean(res.Value.SIM_ON_GROUND);
            }
            // While the aircraft is on the ground, every movement reply sends a one-shot brake
            // request, answered in the BRAKE case of the by-ID overload.
            if (ai.SIM_ON_GROUND)
            {
                //getting brakeIndicator
                SimConnect.RequestDataOnSimObject(RequestIdentifier.REQUEST_SIMOBJECT_DATA, DataIdentifier.AIOBJECT_BRAKE_DATA, ai.ObjectID, PERIOD.PERIOD_ONCE);
            }

            // Pitch is copied in the radians requested by the definition, with no conversion to
            // degrees.
            ai.PLANE_PITCH_DEGREES = res.Value.PLANE_PITCH_DEGREES;
            ai.PLANE_ALT_ABOVE_GROUND = res.Value.PLANE_ALT_ABOVE_GROUND;
            ai.SIM_DISABLED = System.Convert.ToBoolean(res.Value.SIM_DISABLED);
            // State starts at INIT, so a string that matches no case is printed to the console and
            // the object falls back to INIT below if it held another state.
            AI_TRAFFIC_STATE state = AI_TRAFFIC_STATE.INIT;
            // Two spellings are accepted, the "state_..." form and spaced words, both lower-cased
            // first. Several map to one value: "state_taxi_to_refuel", "state_taxi_for_takeoff",
            // "state_taxi_holdshort" and "taxi out" all give TAXI_OUT.
            switch (res.Value.AI_TRAFFIC_STATE.ToLower())
            {
                case "state_wait_init_confirm": state = AI_TRAFFIC_STATE.INIT; break;
                case "state_wait_for_engine_start": state = AI_TRAFFIC_STATE.STARTUP; break; ;
                case "state_sleep": state = AI_TRAFFIC_STATE.SLEEP; break; ;
                case "state_file_flight_plan": state = AI_TRAFFIC_STATE.FLT_PLAN; break; ;
                case "state_ifr_clearance": state = AI_TRAFFIC_STATE.CLEARANCE; break; ;
                case "state_push_back_begin": state = AI_TRAFFIC_STATE.PUSH_BACK_1; break; ;
                case "state_push_back_continue": state = AI_TRAFFIC_STATE.PUSH_BACK_2; break; ;
                case "state_engine_start": state = AI_TRAFFIC_STATE.STARTUP; break; ;
                case "state_taxi_to_refuel": state = AI_TRAFFIC_STATE.TAXI_OUT; break; ;
                case "state_pre_taxi_for_takeoff": state = AI_TRAFFIC_STATE.PRE_TAXI_OUT; break; ;
                case "state_taxi_for_takeoff": state = AI_TRAFFIC_STATE.TAXI_OUT; break; ;
                case "state_taxi_holdshort": state = AI_TRAFFIC_STATE.TAXI_OUT; break; ;
                case "state_taxi_onto_runway": state = AI_TRAFFIC_STATE.TAKEOFF_1; break; ;
                case "state_takeoff": state = AI_TRAFFIC_STATE.TAKEOFF_2; break; ;
                case "state_fly_until_next_event": state = AI_TRAFFIC_STATE.ENROUTE; break; ;
                case "state_enroute_as_filed": state = AI_TRAFFIC_STATE.ENROUTE; break; ;
                case "state_traffic_pattern": state = AI_TRAFFIC_STATE.PATTERN; break; ;
                case "state_landing": state = AI_TRAFFIC_STATE.LANDING; break; ;
                case "state_landing_rollout": state = AI_TRAFFIC_STATE.ROLLOUT; break; ;
                case "state_go_around": state = AI_TRAFFIC_STATE.GO_AROUND; break; ;
                case "state_taxi_to_parking": state = AI_TRAFFIC_STATE.TAXI_IN; break; ;
                case "state_wait_for_engine_shutdown": state = AI_TRAFFIC_STATE.SHUTDOWN; break; ;
                case "state_engine_shutdown": state = AI_TRAFFIC_STATE.SHUTDOWN; break; ;
                case "state_support_preflight": state = AI_TRAFFIC_STATE.PREFLIGHT_SUPPORT; break; ;
                case "state_support_postflight": state = AI_TRAFFIC_STATE.POSTFLIGHT_SUPPORT; break; ;
                case "init": state = AI_TRAFFIC_STATE.INIT; break; ;
                case "sleep": state = AI_TRAFFIC_STATE.SLEEP; break; ;
                case "flt plan": state = AI_TRAFFIC_STATE.FLT_PLAN; break; ;
                case "startup": state = AI_TRAFFIC_STATE.STARTUP; break; ;
                case "preflight support": state = AI_TRAFFIC_STATE.PREFLIGHT_SUPPORT; break; ;
                case "clearance": state = AI_TRAFFIC_STATE.CLEARANCE; break; ;
                case "push back 1": state = AI_TRAFFIC_STATE.PUSH_BACK_1; break; ;
                case "push back 2": state = AI_TRAFFIC_STATE.PUSH_BACK_2; break; ;
                case "pre taxi out": state = AI_TRAFFIC_STATE.PRE_TAXI_OUT; break; ;
                case "taxi out": state = AI_TRAFFIC_STATE.TAXI_OUT; break; ;
                case "takeoff 1": state = AI_TRAFFIC_STATE.TAKEOFF_1; break; ;
                case "takeoff 2": state = AI_TRAFFIC_STATE.TAKEOFF_2; break; ;
                case "t&g depart": state = AI_TRAFFIC_STATE.TG_DEPART; break; ;
                case "enroute": state = AI_TRAFFIC_STATE.ENROUTE; break; ;
                case "pattern": state = AI_TRAFFIC_STATE.PATTERN; break; ;
                case "landing": state = AI_TRAFFIC_STATE.LANDING; break; ;
                case "rollout": state = AI_TRAFFIC_STATE.ROLLOUT; break; ;
                case "go around": state = AI_TRAFFIC_STATE.GO_AROUND; break; ;
                case "taxi in": state = AI_TRAFFIC_STATE.TAXI_IN; break; ;
                case "shutdown": state = AI_TRAFFIC_STATE.SHUTDOWN; break; ;
                case "postflight support": state = AI_TRAFFIC_STATE.POSTFLIGHT_SUPPORT; break; ;
                default: Console.WriteLine(res.Value.AI_TRAFFIC_STATE.ToLower());  break; ;
            }
            // The raw string is stored only when the mapped state changes. If
            // "state_taxi_for_takeoff" is followed by "state_taxi_holdshort", both give TAXI_OUT,
            // so AI_TRAFFIC_STATE_STRING keeps the first string.
            if (ai != null && state != ai.AI_TRAFFIC_STATE)
            {
                ai.AI_TRAFFIC_STATE = state;
                ai.AI_TRAFFIC_STATE_STRING = res.Value.AI_TRAFFIC_STATE;
            }
            // Refreshed on every movement reply, which keeps active aircraft out of
            // removeUnusedAiObjects.
            ai.LastUpdate = DateTime.Now;
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readPosistionDataGroundVehiclesStruct(AISimObject ai, object data)
        {
            // Applies ground movement to any AISimObject; speed comes in whole knots, position
            // through the numeric GeoPoint constructor without altitude.
            AIObject_MovementData_GroundVehicles? res = (AIObject_MovementData_GroundVehicles)data;

            if (res == null)
                return;

            if (ai.AIRSPEED_TRUE != res.Value.AIRSPEED_TRUE)
            {
                ai.AIRSPEED_TRUE = res.Value.AIRSPEED_TRUE;
            }
            GeoPoint prevLoc = new GeoPoint(res.Value.PLANE_LATITUDE, res.Value.PLANE_LONGITUDE);
            // The same rule as for aviation: a reading at exactly 0 / 0 leaves CurrentLocation
            // unchanged.
            if (prevLoc.getLAT() != 0 || prevLoc.getLON() != 0)
                ai.CurrentLocation = prevLoc;

            // Converted from radians to degrees the same way as in the aviation reader.
            ai.PLANE_HEADING_DEGREES_TRUE = Constants.RAD_2_DEG * System.Convert.ToDouble(res.Value.PLANE_HEADING_DEGREES_TRUE);
            ai.SIM_DISABLED = System.Convert.ToBoolean(res.Value.SIM_DISABLED);
            // Refreshed on every ground movement reply, which keeps the object from being removed
            // for inactivity.
            ai.LastUpdate = DateTime.Now;
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readFuelDataStruct(AISimObject_Aviation ai, object data)
        {
            // Copies center, left and right main tank values: levels as fractions from 0 to 1,
            // quantities in gallons.
            AIObject_FuelData? res = (AIObject_FuelData)data;

            if (res == null)
                return;
            
            ai.FUEL_TANK_CENTER_LEVEL = res.Value.FUEL_TANK_CENTER_LEVEL;
            ai.FUEL_TANK_LEFT_MAIN_LEVEL = res.Value.FUEL_TANK_LEFT_MAIN_LEVEL;
            ai.FUEL_TANK_RIGHT_MAIN_LEVEL = res.Value.FUEL_TANK_RIGHT_MAIN_LEVEL;
            ai.FUEL_TANK_CENTER_QUANTITY = res.Value.FUEL_TANK_CENTER_QUANTITY;
            ai.FUEL_TANK_LEFT_MAIN_QUANTITY = res.Value.FUEL_TANK_LEFT_MAIN_QUANTITY;
            ai.FUEL_TANK_RIGHT_MAIN_QUANTITY = res.Value.FUEL_TANK_RIGHT_MAIN_QUANTITY;
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readFlapDataStruct(AISimObject_Airplane ai, object data)
        {
            // Flap percentages arrive as fractions, so 0.25 means a quarter extended; the handle
            // index is copied as an integer.
            AIObject_FlapData? res = (AIObject_FlapData)data;

            if (res == null)
                return;
            
            ai.FLAPS_HANDLE_INDEX = res.Value.FLAPS_HANDLE_INDEX;
            ai.TRAILING_EDGE_FLAPS_LEFT_PERCENT = res.Value.TRAILING_EDGE_FLAPS_LEFT_PERCENT;
            ai.TRAILING_EDGE_FLAPS_RIGHT_PERCENT = res.Value.TRAILING_EDGE_FLAPS_RIGHT_PERCENT;
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readPayloadDataStruct(AISimObject_Aviation ai, object data)
        {
            // Copies the weights and the payload station count from the reply.
            AIObject_PayloadData? res = (AIObject_PayloadData)data;

            if (res == null)
                return;

            ai.TOTAL_WEIGHT = res.Value.TOTAL_WEIGHT;
            ai.MAX_GROSS_WEIGHT = res.Value.MAX_GROSS_WEIGHT;
            ai.EMPTY_WEIGHT = res.Value.EMPTY_WEIGHT;
            ai.PAYLOAD_STATION_COUNT = res.Value.PAYLOAD_STATION_COUNT;
        }
        /// <summary>
        /// Method to call with struct that contains Simulator data.
        /// </summary>
        /// <param name="data">Data Contract.</param>
        protected void readBrakeDataStruct(AISimObject_Aviation ai, object data)
        {
            // Stores the raw brake indicator on the 16k scale, for example 16384 for full brakes
            // and 0 for none.
            AIObject_BrakeData? res = (AIObject_BrakeData)data;

            if (res == null)
                return;
            ai.BRAKE_INDICATOR = res.Value.BRAKE_INDICATOR;
        }
    }
}
