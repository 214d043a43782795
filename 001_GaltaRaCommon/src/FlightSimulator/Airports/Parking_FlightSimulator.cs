/*
 * A parking spot built from a scenery parking entry. The constructor copies the entry's type,
 * codes, radius, number, name, location, heading, index and suffix into the base fields. HasJetway
 * starts false and is set separately.
 */
using GaltaRa.Common.Aviation.Airports;
using GaltaRa.Common.FlightSimualator.SceneryBGL;
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.Airports
{
    public class Parking_FlightSimulator : ParkingSpot
    {
        public ParkingType Type { get; set; }

        public List<string> ParkingCodes { get; set; }

        public int Index { get; set; }

        public bool HasJetway { get; set; }

        public Parking_FlightSimulator(ParkingBGLEntry bglInfo)
        {
            Type = bglInfo.Type;
            // Assigns the entry's list itself rather than a copy, so changes made through either
            // object show in both.
            ParkingCodes = bglInfo.ParkingCodes;
            Radius = bglInfo.Radius;
            Number = bglInfo.Number;
            Name = bglInfo.Name;
            Location = bglInfo.Location;
            Heading = bglInfo.Heading;
            Index = bglInfo.Index;
            Suffix = bglInfo.Suffix;
        }

        public Parking_FlightSimulator() : base()
        {

        }

        public override string ToString()
        {
            // The number and suffix run together, so 12 and A read 12A, followed by (Jetway:True)
            // or (Jetway:False).
            return Name + " " + Number.ToString() + Suffix + " (Jetway:" + HasJetway.ToString() + ")";
        }
    }
}
