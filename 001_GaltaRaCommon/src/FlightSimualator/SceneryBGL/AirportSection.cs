/*
 * Holds no state; its only member is an empty parameterless constructor.
 */
namespace GaltaRa.Common.FlightSimualator.SceneryBGL
{
    public class AirportSection
    {
        public AirportSection()
        {
        }
    }
}
