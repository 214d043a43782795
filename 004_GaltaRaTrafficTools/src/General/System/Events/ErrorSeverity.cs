/*
 * Ranks errors by severity, from NOTE (0) up to FATAL_ERROR (3).
 */
namespace GaltaRa.TrafficTools.General.System.Events
{
    public enum ErrorSeverity
    {
        NOTE,

        WARNING,

        ERROR,

        FATAL_ERROR
    }
}
