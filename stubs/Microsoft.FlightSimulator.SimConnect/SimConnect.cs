// STAND-IN for the simulator's managed SimConnect client library: not the simulator, but a small
// world of simulated objects. Its extra members (PlaceUserAircraft, PlaceObject, SetVariable,
// RemoveObject, AdvanceTime) let a caller place, change and remove objects, each with a category
// and its simulation variables by name, given in the units that the data definitions ask for, and
// let time pass. Everything it sends is queued and delivered by ReceiveMessage. A by-type request
// honours its radius as the SDK documents it: 0 gives the user's aircraft only; otherwise the
// objects of the type within that many metres (great-circle, from PLANE LATITUDE / PLANE
// LONGITUDE in degrees) of the user's aircraft; the USER type ignores it.
// Not modelled: units conversion, repeated periods (any period but NEVER is answered once) and
// system events other than "1sec", "ObjectAdded" and "ObjectRemoved".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Microsoft.FlightSimulator.SimConnect
{
    public class SimConnect : IDisposable
    {
        /// <summary>
        /// A request for object 0 asks for the user's aircraft, which is object 1.
        /// </summary>
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;
        private const uint UserAircraftID = 1;

        private static readonly Dictionary<string, SIMCONNECT_SIMOBJECT_TYPE> typeOfCategory = new Dictionary<string, SIMCONNECT_SIMOBJECT_TYPE>(StringComparer.OrdinalIgnoreCase)
        {
            { "Airplane", SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT },
            { "Helicopter", SIMCONNECT_SIMOBJECT_TYPE.HELICOPTER },
            { "Boat", SIMCONNECT_SIMOBJECT_TYPE.BOAT },
            { "GroundVehicle", SIMCONNECT_SIMOBJECT_TYPE.GROUND },
            { "Weapon", SIMCONNECT_SIMOBJECT_TYPE.WEAPON },
            { "Animal", SIMCONNECT_SIMOBJECT_TYPE.ANIMAL },
            { "Avatar", SIMCONNECT_SIMOBJECT_TYPE.AVATAR },
            { "Human", SIMCONNECT_SIMOBJECT_TYPE.HUMAN }
        };

        private class SimObject
        {
            public uint ID;
            public SIMCONNECT_SIMOBJECT_TYPE Type;
            public Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        private class Datum
        {
            public string Name;
            public SIMCONNECT_DATATYPE Type;
        }

        private readonly SortedDictionary<uint, SimObject> objects = new SortedDictionary<uint, SimObject>();
        private readonly Dictionary<uint, List<Datum>> definitions = new Dictionary<uint, List<Datum>>();
        private readonly Dictionary<uint, Type> structs = new Dictionary<uint, Type>();
        private readonly Dictionary<string, uint> subscriptions = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
        private readonly Queue<Action> pending = new Queue<Action>();
        private uint nextObjectID = 100;

        public event RecvEventEventHandler OnRecvEvent;
        public event RecvEventObjectAddremoveEventHandler OnRecvEventObjectAddremove;
        public event RecvSimobjectDataEventHandler OnRecvSimobjectData;
        public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype;

        public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32, WaitHandle hEventHandle, uint ConfigIndex)
        {
        }

        public void AddToDataDefinition(Enum DefineID, string DatumName, string UnitsName, SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID)
        {
            uint id = Convert.ToUInt32(DefineID);
            if (!definitions.ContainsKey(id))
                definitions[id] = new List<Datum>();
            definitions[id].Add(new Datum { Name = DatumName, Type = DatumType });
        }

        public void RegisterDataDefineStruct<T>(Enum dwID)
        {
            structs[Convert.ToUInt32(dwID)] = typeof(T);
        }

        public void SubscribeToSystemEvent(Enum EventID, string SystemEventName)
        {
            subscriptions[SystemEventName] = Convert.ToUInt32(EventID);
        }

        public void RequestDataOnSimObject(Enum RequestID, Enum DefineID, uint ObjectID, SIMCONNECT_PERIOD Period, SIMCONNECT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit)
        {
            SimObject simObject;
            if (Period == SIMCONNECT_PERIOD.NEVER || !objects.TryGetValue(ObjectID == SIMCONNECT_OBJECT_ID_USER ? UserAircraftID : ObjectID, out simObject))
                return;
            SIMCONNECT_RECV_SIMOBJECT_DATA data = reply(new SIMCONNECT_RECV_SIMOBJECT_DATA(), RequestID, DefineID, simObject, 1, 1);
            pending.Enqueue(() => OnRecvSimobjectData?.Invoke(this, data));
        }

        /// <summary>
        /// Answers with one message for each object of the type within the radius of the user's
        /// aircraft, that aircraft included; with no user's aircraft, none is within it.
        /// </summary>
        public void RequestDataOnSimObjectType(Enum RequestID, Enum DefineID, uint dwRadiusMeters, SIMCONNECT_SIMOBJECT_TYPE type)
        {
            SimObject user;
            objects.TryGetValue(UserAircraftID, out user);
            List<SimObject> matches = objects.Values.Where(o => type == SIMCONNECT_SIMOBJECT_TYPE.USER || dwRadiusMeters == 0 ? o.ID == UserAircraftID
                : (type == SIMCONNECT_SIMOBJECT_TYPE.ALL || o.Type == type) && user != null && metresBetween(user, o) <= dwRadiusMeters).ToList();
            for (int i = 0; i < matches.Count; i++)
            {
                SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data = reply(new SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE(), RequestID, DefineID, matches[i], (uint)i + 1, (uint)matches.Count);
                pending.Enqueue(() => OnRecvSimobjectDataBytype?.Invoke(this, data));
            }
        }

        /// <summary>
        /// Delivers everything sent so far, and what the handlers' own requests bring, in order.
        /// </summary>
        public void ReceiveMessage()
        {
            while (pending.Count > 0)
                pending.Dequeue()();
        }

        public void Dispose()
        {
            pending.Clear();
        }

        /// <summary>
        /// Places the user's aircraft, object 1. It raises no ObjectAdded.
        /// </summary>
        public void PlaceUserAircraft(IDictionary<string, object> variables)
        {
            place(UserAircraftID, "Airplane", variables);
        }

        /// <summary>
        /// Places an object of the category ("Airplane", "Helicopter", "Boat", "GroundVehicle",
        /// "Animal", "Avatar", "Human", ...) and raises ObjectAdded; returns its object id.
        /// </summary>
        public uint PlaceObject(string category, IDictionary<string, object> variables)
        {
            SimObject simObject = place(nextObjectID++, category, variables);
            raiseAddRemove("ObjectAdded", simObject);
            return simObject.ID;
        }

        public void SetVariable(uint objectID, string name, object value)
        {
            objects[objectID].Variables[name] = value;
        }

        public void RemoveObject(uint objectID)
        {
            SimObject simObject = objects[objectID];
            objects.Remove(objectID);
            raiseAddRemove("ObjectRemoved", simObject);
        }

        /// <summary>
        /// Lets whole seconds pass, raising the "1sec" system event once for each.
        /// </summary>
        public void AdvanceTime(int seconds)
        {
            uint eventID;
            for (int i = 0; i < seconds; i++)
            {
                if (subscriptions.TryGetValue("1sec", out eventID))
                {
                    SIMCONNECT_RECV_EVENT data = new SIMCONNECT_RECV_EVENT { uEventID = eventID };
                    pending.Enqueue(() => OnRecvEvent?.Invoke(this, data));
                }
            }
        }

        private SimObject place(uint id, string category, IDictionary<string, object> variables)
        {
            SIMCONNECT_SIMOBJECT_TYPE type;
            SimObject simObject = new SimObject { ID = id, Type = typeOfCategory.TryGetValue(category, out type) ? type : SIMCONNECT_SIMOBJECT_TYPE.ALL };
            foreach (KeyValuePair<string, object> variable in variables)
                simObject.Variables[variable.Key] = variable.Value;
            simObject.Variables["CATEGORY"] = category;
            objects[id] = simObject;
            return simObject;
        }

        private void raiseAddRemove(string systemEvent, SimObject simObject)
        {
            uint eventID;
            if (!subscriptions.TryGetValue(systemEvent, out eventID))
                return;
            SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE data = new SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE { uEventID = eventID, dwData = simObject.ID, eObjType = simObject.Type };
            pending.Enqueue(() => OnRecvEventObjectAddremove?.Invoke(this, data));
        }

        /// <summary>
        /// Fills the struct registered for the definition, field by field in declaration order,
        /// from the variables in the order of the definition's AddToDataDefinition calls.
        /// </summary>
        private T reply<T>(T data, Enum requestID, Enum defineID, SimObject simObject, uint entry, uint outOf) where T : SIMCONNECT_RECV_SIMOBJECT_DATA
        {
            uint define = Convert.ToUInt32(defineID);
            Type structType = structs[define];
            object filled = Activator.CreateInstance(structType);
            FieldInfo[] fields = structType.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
            List<Datum> datums = definitions[define];
            for (int i = 0; i < fields.Length && i < datums.Count; i++)
            {
                object value;
                simObject.Variables.TryGetValue(datums[i].Name, out value);
                fields[i].SetValue(filled, Convert.ChangeType(convert(value, datums[i].Type), fields[i].FieldType));
            }
            data.dwRequestID = Convert.ToUInt32(requestID);
            data.dwObjectID = simObject.ID;
            data.dwDefineID = define;
            data.dwentrynumber = entry;
            data.dwoutof = outOf;
            data.dwDefineCount = 1;
            data.dwData = new object[] { filled };
            return data;
        }

        /// <summary>
        /// Haversine distance on a sphere of the earth's mean radius.
        /// </summary>
        private static double metresBetween(SimObject a, SimObject b)
        {
            double lat1 = radians(a, "PLANE LATITUDE"), lat2 = radians(b, "PLANE LATITUDE");
            double dLon = radians(b, "PLANE LONGITUDE") - radians(a, "PLANE LONGITUDE");
            double h = Math.Pow(Math.Sin((lat2 - lat1) / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
        }

        private static double radians(SimObject simObject, string name)
        {
            object value;
            simObject.Variables.TryGetValue(name, out value);
            return Convert.ToDouble(value ?? 0) * Math.PI / 180;
        }

        private static object convert(object value, SIMCONNECT_DATATYPE type)
        {
            switch (type)
            {
                case SIMCONNECT_DATATYPE.INT32: return Convert.ToInt32(value ?? 0);
                case SIMCONNECT_DATATYPE.INT64: return Convert.ToInt64(value ?? 0);
                case SIMCONNECT_DATATYPE.FLOAT32: return Convert.ToSingle(value ?? 0);
                case SIMCONNECT_DATATYPE.FLOAT64: return Convert.ToDouble(value ?? 0);
            }
            string text = Convert.ToString(value ?? "");
            int size = type == SIMCONNECT_DATATYPE.STRING8 ? 8 : type == SIMCONNECT_DATATYPE.STRING32 ? 32 : type == SIMCONNECT_DATATYPE.STRING64 ? 64
                : type == SIMCONNECT_DATATYPE.STRING128 ? 128 : type == SIMCONNECT_DATATYPE.STRING256 ? 256 : type == SIMCONNECT_DATATYPE.STRING260 ? 260 : int.MaxValue;
            return text.Length < size ? text : text.Substring(0, size - 1);
        }
    }
}
