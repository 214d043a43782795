/*
 * Plain data holder for one property change: its name, new and old values, and source.
 */
namespace GaltaRa.Utilities.General
{
    public class ChangeEventArgs
    {
        public string Property;
        public object NewValue;
        public object OldValue;
        public object Source;
    }
}
