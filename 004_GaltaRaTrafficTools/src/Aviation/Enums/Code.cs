/*
 * Named code kinds; member values follow declaration order, starting at zero.
 */
namespace GaltaRa.TrafficTools.Aviation.Enums
{
    public enum Code
    {
        ID,
        ICAO,
        IATA,
        FAA,
        FS9,
        FSX
    }
}
