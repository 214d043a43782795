using System;

namespace GaltaRa.Connector.Interface
{
    /// <summary>
    /// An event from the simulator; EventID is a member of EventIDList.
    /// </summary>
    public class RECV_EVENT : EventArgs
    {
        public uint EventID { get; set; }
        public uint Data { get; set; }
    }

    /// <summary>
    /// A reply to a data request: Data[0] is the struct registered for DefinitionID.
    /// </summary>
    public class RECV_SIMOBJECT_DATA : EventArgs
    {
        public uint RequestID { get; set; }
        public uint ObjectID { get; set; }
        public uint DefinitionID { get; set; }
        public object[] Data { get; set; }
    }

    /// <summary>
    /// A reply to a request by object type, one for each object of that type.
    /// </summary>
    public class RECV_SIMOBJECT_DATA_BYTYPE : RECV_SIMOBJECT_DATA
    {
    }
}
