/*
 * Loads and saves a fleet archive: a zip holding a fleet XML with one Aircraft element per title
 * and, optionally, a LANVORA.xml configuration. Open chooses the fleet-data kind from the
 * archive's contents. It then builds one variation per listed title, resolving each title in the
 * combined database and in either the installed fltsims or the configuration's aircraft sets. Save
 * writes the variations' titles into a temporary folder, zips that folder to the target path and
 * then removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Reflection;

using GaltaRa.Common.FlightSimulator.Flightplans;
using GaltaRa.Common.Flightplans.FleetData;
using GaltaRa.Common.Flightplans.Configuration;
using GaltaRa.Databases.Combined;
using GaltaRa.Common.FlightSimulator.SimObjects;

namespace GaltaRa.Common.Flightplans.AIGFLEET
{
    public class LANVORAFleetFile
    {
        public FleetData.FleetData FleetData { get; set; }
        public string Location { get; private set; }

        public void Open(string location, CombinedDB combinedDB, List<Fltsim> fltsims)
        {
            Location = location;

            string gfname = new FileInfo(location).Name.Replace(".aigfleet", "");

            byte[] decompressedData = File.ReadAllBytes(location);
            MemoryStream ms = new MemoryStream(decompressedData);

            Stream fS_FP = null;
            Stream fS_LANVORA = null;

            ZipArchive za = new ZipArchive(ms);

            // When several entries share a suffix, the last one wins, since each match overwrites
            // the stream variable.
            foreach (ZipArchiveEntry za_entry in za.Entries)
            {
                if (za_entry.FullName.EndsWith(".aigxml", StringComparison.OrdinalIgnoreCase))
                {
                    fS_FP = za_entry.Open();
                }

                if (za_entry.FullName.EndsWith("LANVORA.xml", StringComparison.OrdinalIgnoreCase))
                {
                    fS_LANVORA = za_entry.Open();
                }
            }

            // An archive with no LANVORA.xml entry loads as installed fleet data; one that has it
            // loads as setup data with its flight plan configuration.
            if(fS_LANVORA == null)
            {
                FleetData = new FleetData_Installed();
            } else
            {
                FleetData = new FleetData_Setup();

                (FleetData as FleetData_Setup).FlightplanConfiguration = new Configuration.FlightplanConfiguration(fS_LANVORA);
            }

            XmlDocument XMLDoc = new XmlDocument();
            // The archive must contain an entry ending in .aigxml, because that stream is the one
            // parsed here.
            XMLDoc.Load(fS_FP);

            XmlNodeList pNL = XMLDoc.GetElementsByTagName("Aircraft");

            foreach (XmlNode pN in pNL)
            {
                string title = pN.Attributes["title"].Value;

                CombinedDBEntry dbEntry = combinedDB.getEntry(title);


                if (FleetData is FleetData_Installed)
                {
                    // First throws if no fltsim carries this title, so every title in the fleet
                    // XML must be present in fltsims; with duplicate titles, the first match is
                    // used.
                    Variation_Installed newVar = new Variation_Installed(title, dbEntry, fltsims.Where(n => n.Title == title).First(), FleetData as FleetData_Installed);
                    newVar.Status = GaltaRa.Common.Flightplans.Configuration.Enum.Status.ASSIGNED;
                }
                else
                {
                    // Single throws unless exactly one aircraft set has this title; the new
                    // variation is handed the fleet data and is not kept in a local.
                    new Variation_Setup(title, dbEntry, (FleetData as FleetData_Setup).FlightplanConfiguration.AircraftSets.Where(n => n.Title == title).Single(), FleetData as FleetData_Setup);
                }
            }
        }

        public void Save(String location)
        {
            string id = "LANVORAFleet";

            string assLoc = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            // The temporary folder is relative to the current working directory, and any existing
            // one is removed first so leftovers from an earlier save do not end up in the archive.
            if (Directory.Exists(id))
            {
                Directory.Delete(id, true);
            }

            Directory.CreateDirectory(id);

            XmlWriter xw_fleet = XmlWriter.Create(Path.Combine(id, "Fleet.aigxml"));

            xw_fleet.WriteStartElement("Fleet");
            xw_fleet.WriteAttributeString("version", "1.0");

            foreach(Variation Var in FleetData.Variations)
            {
                xw_fleet.WriteStartElement("Aircraft");
                xw_fleet.WriteAttributeString("title", Var.Title);
                xw_fleet.WriteEndElement();
            }

            xw_fleet.WriteEndElement();

            xw_fleet.Close();

            if(FleetData is FleetData_Setup)
            {
                (FleetData as FleetData_Setup).FlightplanConfiguration.saveAsLANVORA(id);
            }

            // ZipFile.CreateFromDirectory throws if the destination file exists, so the old
            // archive is deleted first.
            if (File.Exists(location))
            {
                File.Delete(location);
            }

            ZipFile.CreateFromDirectory(id, location);

            Directory.Delete(id, true);
        }
    }
}
