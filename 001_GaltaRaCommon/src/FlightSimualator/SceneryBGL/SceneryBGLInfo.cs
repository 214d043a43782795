/*
 * Serializable record of one scenery file: the simulator it belongs to, its path, and when it last
 * changed.
 */
using System;
using System.Runtime.Serialization;
using GaltaRa.Utilities.FlightSimulator;

namespace GaltaRa.Common.FlightSimualator.SceneryBGL
{
    [DataContract]
    public class SceneryBGLInfo
    {
        [DataMember]
        public FSType FSType { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public DateTime LastChanged { get; set; }
    }
}
