/*
 * IFR_RVSM is set to 3, so the values are 0, 1 and 3.
 */
namespace GaltaRa.Databases.Transport
{
    public enum FlightRules { VFR, IFR, IFR_RVSM = 3 }
}
