/*
 * Ties an aircraft configuration, its models and a list of file names into one object. It also
 * builds models from a folder plus one or more file names. The constructor links the configuration
 * back to the new object, so each references the other.
 */
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.SimObjects.ESP
{
    public class SimObject_ESP : SimObject
    {
        public List<Model_ESP> Models_ESP { get; } = new List<Model_ESP>();
        public SimObject_ESP(AircraftCFG_ESP cfg, List<Model> models, List<string> airFiles)
        {
            CFG = cfg;
            CFG.SimObject = this;

            Models = models;
            AirFiles = airFiles;
        }
    }

    public class Model_ESP : Model
    {
        /// <summary>
        /// Copies each name into the inherited Files rather than keeping the caller's list; current
        /// is stored as given.
        /// </summary>
        public Model_ESP(string folder, List<string> files, string current)
        {
            this.Folder = folder;
            foreach (var item in files)            
                Files.Add(item);            
            Current = current;
        }
        public Model_ESP(string folder, string file)
        {
            this.Folder = folder;
            Files.Add(file);
            Current = file;
        }
    }
}
