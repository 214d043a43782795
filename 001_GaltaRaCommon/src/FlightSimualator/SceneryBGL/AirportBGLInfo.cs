/*
 * Serializable record of one airport: simulator type, code, name, file path, latitude, longitude
 * and elevation, two integers named Pointer and RecSize, and an add-on flag. Every property is a
 * DataMember, so the whole object serializes.
 */
using System.Runtime.Serialization;
using GaltaRa.Utilities.FlightSimulator;

namespace GaltaRa.Common.FlightSimualator.SceneryBGL
{
    [DataContract]
    public class AirportBGLInfo
    {
        [DataMember]
        public FSType FSType { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public double Lat { get; set; }
        [DataMember]
        public double Lon { get; set; }
        [DataMember]
        public double Elev { get; set; }
        [DataMember]
        public int Pointer { get; set; }
        [DataMember]
        public int RecSize { get; set; }
        [DataMember]
        public bool IsAddon { get; set; }
    }
}
