/*
 * Describes a simulator installation by its type and two location strings, with internal setters.
 */
using GaltaRa.Utilities.FlightSimulator;

namespace GaltaRa.Common.FlightSimulator
{
    public class InstalledFSVersion
    {
        public FSType FSType { get; internal set; }
        public string Location { get; internal set; }
        public string PackageLocation { get; internal set; }

        /// <summary>
        /// Shows the installation by its type name alone, leaving out both locations.
        /// </summary>
        public override string ToString()
        {
            return FSType.ToString();
        }
    }
}
