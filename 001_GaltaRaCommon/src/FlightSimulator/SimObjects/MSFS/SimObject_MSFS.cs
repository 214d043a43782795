/*
 * Bundles an MSFS aircraft configuration with its models and air files, and sets the
 * configuration's back-reference to this object.
 */
using GaltaRa.Common.FlightSimulator.SimObjects.MSFS;
using GaltaRa.Databases.Models;
using GaltaRa.Utilities.FlightSimulator;
using System.Collections.Generic;

namespace GaltaRa.Common.FlightSimulator.SimObjects.MSFS
{
    public class SimObject_MSFS : SimObject
    {
        public SimObject_MSFS(AircraftCFG_MSFS cfg, List<Model> models, List<string> airFiles)
        {
            CFG = cfg;
            CFG.SimObject = this;
            Models = models;
            AirFiles = airFiles;
        }
    }
}
