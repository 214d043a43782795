namespace GaltaRa.Utilities.General
{
    /// <summary>
    /// The kind of event an EventData carries.
    /// </summary>
    public enum EventType
    {
    }
}
