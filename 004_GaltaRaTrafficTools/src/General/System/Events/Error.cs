/*
 * A record of one problem found while processing input: type, code, source object, message and row
 * and column position, plus a set of related objects in which duplicates are ignored under default
 * equality. It is marked serializable.
 */
using System.Collections.Generic;

namespace GaltaRa.TrafficTools.General.System.Events {
    [global::System.Serializable]
    public class Error {
        public HashSet<object> RelatedObjects;

        public ErrorType Type { get; set; }
        public ErrorCode Code { get; set; }
        public object Source { get; set; }
        public string Message { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }

        public Error() {
            RelatedObjects = new HashSet<object>();
        }
    }
}
