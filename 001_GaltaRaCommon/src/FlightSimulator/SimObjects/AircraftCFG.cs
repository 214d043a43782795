/*
 * Abstract base for one aircraft configuration file: it keeps the folder, the parsed INI, and an
 * observable list of fltsim entries, and leaves reading, writing, renumbering and key access to
 * derived classes. Category and the other helpers go through the abstract GetValue and SetValue,
 * so they work however a subclass stores the file. A new entry is added to Entries, linked back to
 * this object, named by its index, and only then passed to the subclass's WriteToIni.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using GaltaRa.Common.Logger;
using GaltaRa.Databases.Download;
using GaltaRa.Utilities.FlightSimulator;
using GaltaRa.Utilities.Systems;
using GaltaRa.Utilities.General;
using System.Linq;
using System;
using GaltaRa.Utilities.Files;
using GaltaRa.Databases.Combined;

namespace GaltaRa.Common.FlightSimulator.SimObjects
{
    public abstract class AircraftCFG
    {
        public string Folder { get; set; }
        public string Filename => AircraftCFGFile.file;
        public SimObject SimObject { get; internal set; }
        public INI AircraftCFGFile { get; set; }

        /// <summary>
        /// Reads General/category, lowercases it and strips quotes, so "\"Airplane\"" maps to
        /// Airplane; any unrecognised value, or any exception from the lookup, yields SimpleObject.
        /// </summary>
        public Enum.Category Category
        {
            get
            {
                try
                {
                    switch (GetValue("General", "category").ToLower().Replace("\"", ""))
                    {
                        case "airplane":
                            return Enum.Category.Airplane;
                        case "helicopter":
                            return Enum.Category.Helicopter;
                        case "boat":
                            return Enum.Category.Boat;
                        default:
                            return Enum.Category.SimpleObject;
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    Console.WriteLine(exception.StackTrace);
                    return Enum.Category.SimpleObject;
                }
            }
        }

        public CFGType CFGType { get; set; }
        public abstract bool HasRadioSection { get; }

        public double Wingspace { get; protected set; }
        public bool WasFixed { get; set; }

        private FSGameEngine fstype;

        public ObservableCollection<Fltsim> Entries { get; protected set; } =
            new ObservableCollection<Fltsim>();

        protected AircraftCFG(FSGameEngine fstype)
        {
            this.fstype = fstype;
        }

        public void addNewAircraft(Fltsim aircraft)
        {
            //generate a fltsim section
            Entries.Add(aircraft);
            aircraft.CFG = this;
            // The name is the entry's index after adding, so the first entry becomes fltsim.0;
            // this only matches the file if the existing entries are numbered 0..n-1 with no gaps.
            aircraft.SectionName = "fltsim." + (Entries.Count - 1); // fix section number
            CommonLogger.log("Added entry: " + aircraft.Title + " as " + aircraft.SectionName);
            // WriteToIni runs after CFG and SectionName are set, so it receives an entry that is
            // already named and linked.
            WriteToIni(aircraft);
            
            CommonLogger.logStackTrace(DateTime.Now +
                                 " - Total Section after reloading: " + AircraftCFGFile.SectionNames.Count());
        }

        public abstract void renumberFltsims();
        public abstract void @remove(Fltsim aircraft, bool keepTextureFolder);
        protected abstract void reassignSectionName();
        public abstract void backupAndSave();
        public abstract void updateFltsim(Fltsim old);
        protected abstract void WriteToIni(Fltsim sim);
        public abstract void reload(CombinedDB aircraftDB);
        public abstract void AddRadioSection();
        public abstract void AddExitSection(List<string> exits);
        public abstract void UpdateWingspan(double wingspanInMeter);

        protected void removeTextureFolder(string textureFolder)
        {
            try
            {
                // Deletes Folder\texture.<name> and everything under it; any failure, such as a
                // missing folder, is silently ignored.
                Directory.Delete(Folder + @"\texture." + textureFolder, true);
            }
            catch
            {
                // ignored
            }
        }

        public abstract void readCFGFiles(CombinedDB aircraftDB);

        public override string ToString()
        {
            // The last path segment is the aircraft folder name, e.g. "C:\Sims\Airplanes\B737"
            // gives "B737".
            return Folder.Split('\\').Last();
        }

        public abstract void SetValue(string section, string key, object value);
        public abstract string GetValue(string section, string key);

        public abstract void RemoveKey(string section, string key);
        public abstract void RemoveSection(string section);
    }
}
