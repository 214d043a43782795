/*
 * Names the code kinds an entry can be keyed or looked up by.
 */
namespace GaltaRa.Databases.General
{
    public enum Code
    {
        ID,
        ICAO,
        IATA,
        FAA,
        FS9,
        FSX,
        P3DV5
    }
}
