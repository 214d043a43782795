/*
 * Holds one section descriptor's fields; TrafficFile sets its record type ID, record size and
 * Unknown.
 */
namespace GaltaRa.TrafficTools.Aviation.FlightSimulator
{
    public struct DatabaseDescriptor
    {
        public uint DatabaseIndexLength;
        public uint DatabaseRecordSize;
        public uint Unknown;
        public uint DatabaseID;
        public uint DatabaseIndexFilePos;
    }
}
