/*
 * Holds one error as a type, code and severity level, plus the object it concerns and a message.
 * Every value is set once in the constructor and cannot be changed from outside.
 */
using GaltaRa.TrafficTools.General.System.Events;
using ErrorLevel = GaltaRa.TrafficTools.General.System.Events.ErrorSeverity;

namespace GaltaRa.Common.Errors
{
    public class FlightplanError
    {
        public ErrorCode Code { get; private set; }

        public ErrorLevel Level { get; private set; }

        public ErrorType Type { get; private set; }

        public object ErrorObject { get; private set; }

        public string Message { get; private set; }

        public FlightplanError(ErrorType type, ErrorCode code, ErrorLevel level, object errorObject, string message)
        {
            Type = type;
            Level = level;
            Code = code;
            ErrorObject = errorObject;
            Message = message;
        }
    }
}
