namespace GaltaRa.Connector.Types
{
    /// <summary>
    /// The events that SimConnect_LANVORA raises as RecvEvent: an AI object added or removed (Data
    /// is its object id), the collection tick every second and the one every fifth second.
    /// </summary>
    public enum EventIDList
    {
        EVENT_AIOBJECT_ADDED,
        EVENT_AIOBJECT_REMOVED,
        EVENT_COLLECTION_COLLECT,
        EVENT_COLLECTION_COLLECT_5000MS
    }
}
