/*
 * EventArgs carrying an EventType with old, new and current values and a related object, all as
 * public fields.
 */
namespace GaltaRa.Utilities.General
{
    public class EventData : System.EventArgs
    {
        public EventType Type;
        public System.Object OldValue;
        public System.Object NewValue;
        public System.Object Value;
        public System.Object RelatedObject;
    }
}
