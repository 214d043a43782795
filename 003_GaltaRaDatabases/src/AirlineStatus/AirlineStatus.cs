/*
 * Defines three airline states, OK, DEFUNCT and RENAMED, valued zero to two.
 */
namespace GaltaRa.Databases.AirlineStatus
{
    public enum AirlineStatus { OK, DEFUNCT, RENAMED }
}
