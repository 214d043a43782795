/*
 * Holds the airport parts read from a scenery file: parking spots, jetways, taxi points and paths,
 * and runways. Most of these derive from Subrecord and so carry its ID and Size. TaxiPointBGLEntry
 * and TaxiPathBGLEntry are standalone classes. Nearly every setter is internal, so only code in
 * the same assembly fills these values. AirportBGL_FSX first passes the raw buffer, a pointer and
 * a size to AirportBGLRecord. It then marks itself as FSX and calls mainRecord.
 */
using System;
using System.Collections.Generic;
using GaltaRa.Common.FlightSimulator.Airports;
using GaltaRa.Utilities.General;

namespace GaltaRa.Common.FlightSimualator.SceneryBGL
{
    public class ParkingBGLEntry : Subrecord
    {
        /// <summary>
        /// Index has a public setter, unlike the other parking values, so code outside the assembly
        /// can also set it.
        /// </summary>
        public int Index { get; set; }
        public double Radius { get; internal set; }
        public string Name { get; internal set; }
        public int Number { get; internal set; }
        /// <summary>
        /// Suffix starts as an empty string rather than null, so it can be appended to a name or
        /// number without a null check unless it is later set to null.
        /// </summary>
        public string Suffix { get; internal set; } = "";
        public GeoPoint Location { get; internal set; }
        public double Heading { get; internal set; }
        public ParkingType Type { get; internal set; }
        /// <summary>
        /// Get-only list created empty with the object; callers add codes to it but cannot replace
        /// it, so it is never null.
        /// </summary>
        public List<string> ParkingCodes { get; } = new List<string>();
    }

    public class JetwayBGLEntry : Subrecord
    {
        public string Name { get; internal set; }
        public int Number { get; internal set; }
        public string Suffix { get; internal set; } = "";
    }

    public class TaxiPointBGLCollection : Subrecord
    {
    }

    /// <summary>
    /// TaxiPointBGLEntry does not inherit Subrecord and so has no ID or Size;
    /// TaxiPointBGLCollection is the Subrecord type.
    /// </summary>
    public class TaxiPointBGLEntry
    {
        public int Index { get; set; }
        public int Type { get; internal set; }
        public int Direction { get; internal set; }
        public GeoPoint Location { get; internal set; }
    }

    public class TaxiPathBGLCollection : Subrecord
    {
    }

    public class TaxiPathBGLEntry
    {
        public int StartIndex { get; internal set; }
        public int EndIndex { get; internal set; }
        public string RunwayDesignnator { get; internal set; }
        public int Type { get; internal set; }
        public double Width { get; internal set; }

        /// <summary>
        /// Shows only the type number, for example "Type: 2"; indices, runway and width are left
        /// out.
        /// </summary>
        public override string ToString()
        {
            return "Type: " + Type;
        }
    }

    public class RunwayBGLEntry : Subrecord
    {
        public string Surface { get; internal set; }
        public string Number_Primary { get; internal set; }
        public string Designator_Primary { get; internal set; }
        public string Number_Secondary { get; internal set; }
        public string Designator_Secondary { get; internal set; }
        public GeoPoint Location { get; internal set; }
        public double Lenght { get; internal set; }
        public double Widht { get; internal set; }
        public double Heading { get; internal set; }
        public int EdgeLight_Intensity { get; internal set; }
        public int CenterLight_Intensity { get; internal set; }
    }

    public class AirportBGL_FSX : AirportBGLRecord
    {
        public AirportBGL_FSX(byte[] data, int pointer, int size) : base(data, pointer, size)
        {
            // Set after the base constructor has stored the buffer, pointer and size, and before
            // mainRecord runs, so FSType already reads FSX during that call.
            FSType = GaltaRa.Utilities.FlightSimulator.FSType.FSX;
            mainRecord();
        }
    }
}
