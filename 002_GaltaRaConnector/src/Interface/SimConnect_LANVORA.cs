using System;
using GaltaRa.Connector.General;
using GaltaRa.Connector.Types;
using Microsoft.FlightSimulator.SimConnect;

namespace GaltaRa.Connector.Interface
{
    /// <summary>
    /// One connection to the simulator. Data definitions and requests are passed on with DATATYPE,
    /// PERIOD and SIMOBJECT_TYPE mapped to the simulator's enums by value. What the simulator sends
    /// is raised as RecvEvent, RecvSimobjectData and RecvSimobjectDataBytype: ObjectAdded and
    /// ObjectRemoved as EVENT_AIOBJECT_ADDED and EVENT_AIOBJECT_REMOVED with the object id as Data,
    /// the 1-second event as EVENT_COLLECTION_COLLECT and, every fifth second, after it as
    /// EVENT_COLLECTION_COLLECT_5000MS. The caller's loop calls ReceiveMessage to have it delivered.
    /// </summary>
    public class SimConnect_LANVORA
    {
        private readonly SimConnect simConnect;
        private uint seconds;

        public event EventHandler<EventArgs> RecvEvent;
        public event EventHandler<EventArgs> RecvSimobjectData;
        public event EventHandler<EventArgs> RecvSimobjectDataBytype;

        public SimConnect_LANVORA(SimConnect simConnect)
        {
            this.simConnect = simConnect;
            simConnect.OnRecvEvent += simulator_RecvEvent;
            simConnect.OnRecvEventObjectAddremove += (sender, data) => simulator_RecvEvent(sender, data);
            simConnect.OnRecvSimobjectData += (sender, data) => RecvSimobjectData?.Invoke(this, copy(data, new RECV_SIMOBJECT_DATA()));
            simConnect.OnRecvSimobjectDataBytype += (sender, data) => RecvSimobjectDataBytype?.Invoke(this, copy(data, new RECV_SIMOBJECT_DATA_BYTYPE()));
            simConnect.SubscribeToSystemEvent(EventIDList.EVENT_AIOBJECT_ADDED, "ObjectAdded");
            simConnect.SubscribeToSystemEvent(EventIDList.EVENT_AIOBJECT_REMOVED, "ObjectRemoved");
            simConnect.SubscribeToSystemEvent(EventIDList.EVENT_COLLECTION_COLLECT, "1sec");
        }

        public void AddToDataDefinition(DataIdentifier defineID, string datumName, string unitsName, DATATYPE datumType, float epsilon, uint datumID)
        {
            simConnect.AddToDataDefinition(defineID, datumName, unitsName, (SIMCONNECT_DATATYPE)datumType, epsilon, datumID);
        }

        public void RegisterDataDefineStruct<T>(DataIdentifier defineID)
        {
            simConnect.RegisterDataDefineStruct<T>(defineID);
        }

        public void RequestDataOnSimObject(RequestIdentifier requestID, DataIdentifier defineID, uint objectID, PERIOD period)
        {
            simConnect.RequestDataOnSimObject(requestID, defineID, objectID, (SIMCONNECT_PERIOD)period, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
        }

        public void RequestDataOnSimObjectType(RequestIdentifier requestID, DataIdentifier defineID, uint radiusMeters, SIMOBJECT_TYPE type)
        {
            simConnect.RequestDataOnSimObjectType(requestID, defineID, radiusMeters, (SIMCONNECT_SIMOBJECT_TYPE)type);
        }

        public void ReceiveMessage()
        {
            simConnect.ReceiveMessage();
        }

        private void simulator_RecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT data)
        {
            RecvEvent?.Invoke(this, new RECV_EVENT { EventID = data.uEventID, Data = data.dwData });
            if (data.uEventID == (uint)EventIDList.EVENT_COLLECTION_COLLECT && ++seconds % 5 == 0)
                RecvEvent?.Invoke(this, new RECV_EVENT { EventID = (uint)EventIDList.EVENT_COLLECTION_COLLECT_5000MS });
        }

        private static T copy<T>(SIMCONNECT_RECV_SIMOBJECT_DATA data, T result) where T : RECV_SIMOBJECT_DATA
        {
            result.RequestID = data.dwRequestID;
            result.ObjectID = data.dwObjectID;
            result.DefinitionID = data.dwDefineID;
            result.Data = data.dwData;
            return result;
        }
    }
}
