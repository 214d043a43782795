/*
 * Adds nothing to the base runway beyond a parameterless constructor.
 */
using GaltaRa.Common.Aviation.Airports;

namespace GaltaRa.Common.FlightSimulator.Airports
{
    public class Runway_Flightsimulator : Runway
    {
        public Runway_Flightsimulator() : base()
        {

        }
    }
}
