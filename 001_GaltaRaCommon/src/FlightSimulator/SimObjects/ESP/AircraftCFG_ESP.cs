/*
 * Wraps the ESP-format configuration file (aircraft.cfg or sim.cfg) of one aircraft folder. It
 * loads the numbered fltsim sections into Fltsim_ESP entries and writes edits back to the file.
 * Nearly every change edits the in-memory INI and then calls backupAndSave. That method renames
 * the current file to a ".cfgaig" backup, saves, reopens a fresh INI and re-matches entries to
 * section names by title. Section names held by entries can therefore change after any save.
 * readCFGFiles must run after construction for Entries to be filled.
 */
using GaltaRa.Common;
using GaltaRa.Common.FlightSimulator.SimObjects;
using GaltaRa.Common.FlightSimulator.SimObjects.ESP;
using GaltaRa.Common.Logger;
using GaltaRa.Databases.Combined;
using GaltaRa.Utilities.FlightSimulator;
using GaltaRa.Utilities.FlightSimulator.ESP;
using GaltaRa.Utilities.Systems;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace GaltaRa.Common.FlightSimulator.SimObjects.ESP
{
    public class AircraftCFG_ESP : AircraftCFG
    {
        public override bool HasRadioSection => AircraftCFGFile.HasSection("Radios");

        /// <summary>
        /// Starts with an empty entry list; the wing span is read here, but fltsim sections are
        /// loaded only later by readCFGFiles.
        /// </summary>
        public AircraftCFG_ESP(INI i, string folder) : base(FSGameEngine.ESP)
        {
            Entries = new ObservableCollection<Fltsim>();
            Folder = folder;

            AircraftCFGFile = i;
            try
            {
                // The file stores the span in feet and Wingspace holds metres, so 100 ft becomes
                // 30.48 m; if the value is missing or not a number, the message is printed and
                // Wingspace keeps its previous value.
                Wingspace = double.Parse(AircraftCFGFile["Airplane_Geometry", "wing_span"].ToString()) * 0.3048;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the file and loads its entries, each looked up in the aircraft database.
        /// </summary>
        public override void readCFGFiles(CombinedDB aircraftDB)
        {
            AircraftCFGFile.Open();
            // The path check is case-insensitive; marking the file as SIM makes backupAndSave back
            // up and write sim.cfg instead of aircraft.cfg.
            if (AircraftCFGFile.file.ToLower().EndsWith("\\sim.cfg"))
            {
                CFGType = CFGType.SIM;
            }
            if (AircraftCFGFile.GetSectionsMatching("fltsim.").Count != 0)
            {
                // If any section throws, the loop stops with the exception swallowed, and entries
                // added before it remain.
                try
                {
                    foreach (string section in AircraftCFGFile.GetSectionsMatching("fltsim.\\d+"))
                    {
                        Fltsim fltsim = new Fltsim_ESP(section, this, AircraftCFGFile);
                        fltsim.findAircraftDbEntry(aircraftDB);
                        Entries.Add(fltsim);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Sets every radio key to 1, overwriting any existing values, then saves at once.
        /// </summary>
        public override void AddRadioSection()
        {
            AircraftCFGFile["Radios", "Audio.1"] = "1";
            AircraftCFGFile["Radios", "Com.1"] = "1";
            AircraftCFGFile["Radios", "Com.2"] = "1";
            AircraftCFGFile["Radios", "Nav.1"] = "1";
            AircraftCFGFile["Radios", "Nav.2"] = "1";
            AircraftCFGFile["Radios", "Adf.1"] = "1";
            AircraftCFGFile["Radios", "Transponder.1"] = "1";
            AircraftCFGFile["Radios", "Marker.1"] = "1";
            CommonLogger.log("Added Radio-Section to" + Folder.Split('\\').Last());
            backupAndSave();
        }

        /// <summary>
        /// Exit keys are zero-based, so two exits give exit.0 and exit.1 with number_of_exits 2; an
        /// empty list writes only number_of_exits 0.
        /// </summary>
        public override void AddExitSection(List<string> exits)
        {
            AircraftCFGFile["exits", "number_of_exits"] = exits.Count;
            for (int i = 0; i <= exits.Count - 1; i++)
            {
                AircraftCFGFile["exits", "exit." + i.ToString()] = exits[i];
            }
            CommonLogger.log("Added Exit-Section to" + Folder.Split('\\').Last());
            backupAndSave();
        }

        /// <summary>
        /// Takes metres but writes whole feet, rounded down: 35.8 m is 117.45 ft and is stored as
        /// 117, while Wingspace keeps the exact 35.8.
        /// </summary>
        public override void UpdateWingspan(double wingspan)
        {
            Wingspace = wingspan;
            double wingFT = wingspan / 0.3048;
            wingFT = Math.Floor(wingFT);
            AircraftCFGFile["Airplane_Geometry", "wing_span"] = wingFT;
            CommonLogger.log("Updated wingspan for: " + Folder.Split('\\').Last() + " to " + wingFT + "ft");
            backupAndSave();
        }

        protected override void WriteToIni(Fltsim fltsim)
        {
            // Throws InvalidCastException for any Fltsim that is not a Fltsim_ESP.
            Fltsim_ESP file = (Fltsim_ESP)fltsim;
            // Title, sim, model and texture are always written; each later key is written only
            // when non-empty or true, so an existing key is left unchanged when the new value is
            // empty or false.
            AircraftCFGFile[file.SectionName, "title"] = file.Title;
            AircraftCFGFile[file.SectionName, "sim"] = file.Sim;
            AircraftCFGFile[file.SectionName, "model"] = file.Model;
            AircraftCFGFile[file.SectionName, "texture"] = file.Texture;
            if (file.Panel != "")
            {
                AircraftCFGFile[file.SectionName, "panel"] = file.Panel;
            }
            if (file.ATCID != "")
            {
                AircraftCFGFile[file.SectionName, "atc_id"] = file.ATCID;
            }
            if (file.Callsign != "")
            {
                AircraftCFGFile[file.SectionName, "atc_airline"] = file.Callsign;
            }
            if (file.Heavy)
            {
                AircraftCFGFile[file.SectionName, "atc_heavy"] = 1;
            }
            if (file.ParkingTypes != "")
            {
                AircraftCFGFile[file.SectionName, "atc_parking_types"] = file.ParkingTypes;
            }
            if (file.ParkingCode != "")
            {
                AircraftCFGFile[file.SectionName, "atc_parking_codes"] = file.ParkingCode;
            }
            if (file.ATCModel != "")
            {
                AircraftCFGFile[file.SectionName, "atc_model"] = file.ATCModel;
            }
            if (file.UIManufacturer != "")
            {
                AircraftCFGFile[file.SectionName, "ui_manufacturer"] = file.UIManufacturer;
            }
            if (file.UIType != "")
            {
                AircraftCFGFile[file.SectionName, "ui_type"] = file.UIType;
            }
            if (file.UIVariation != "")
            {
                AircraftCFGFile[file.SectionName, "ui_variation"] = file.UIVariation;
            }
            if (file.UITyperole != "")
            {
                AircraftCFGFile[file.SectionName, "ui_typerole"] = file.UITyperole;
            }
            if (file.UICreatedBy != "")
            {
                AircraftCFGFile[file.SectionName, "ui_createdby"] = file.UICreatedBy;
            }
            if (file.PropAnimRatio != "")
            {
                AircraftCFGFile[file.SectionName, "prop_anim_ratio"] = file.PropAnimRatio;
            }
            if (file.VisualDamage)
            {
                AircraftCFGFile[file.SectionName, "visual_damage"] = 1;
            }
            if (file.Description != "")
            {
                AircraftCFGFile[file.SectionName, "description"] = file.Description;
            }
            backupAndSave();
        }

        /// <summary>
        /// Closes numbering gaps in fltsim sections; the save that follows reassigns entry section
        /// names to match.
        /// </summary>
        public override void renumberFltsims()
        {
            AircraftCFGFile.RenumberSections("fltsim");
            backupAndSave();
        }

        /// <summary>
        /// Drops the entry from the list, deletes its section, renumbers, and may delete its
        /// texture folder; any failure is logged rather than thrown.
        /// </summary>
        public override void remove(Fltsim aircraft, bool keepTextureFolder)
        {
            try
            {
                // Nothing happens unless the entry was actually in Entries.
                if (Entries.Remove(aircraft))
                {
                    CommonLogger.log("Remove: " + aircraft.Title + " from: " + this.Folder + "\\aircraft.cfg [" + aircraft.SectionName + "]");
                    CommonLogger.logStackTrace(DateTime.Now.ToString() + " - Total Section before removeing: " + AircraftCFGFile.SectionNames.Count().ToString());
                    // The section is deleted only when its stored title matches the entry's title
                    // exactly, or after trimming; otherwise the entry has left the list but the
                    // section stays in the file.
                    if (AircraftCFGFile[aircraft.SectionName, "title"].ToString() == aircraft.Title || AircraftCFGFile[aircraft.SectionName, "title"].ToString().Trim() == aircraft.Title)
                    {
                        AircraftCFGFile.DeleteSection(aircraft.SectionName);
                        CommonLogger.logStackTrace(DateTime.Now.ToString() + " - Total Section after removeing: " + AircraftCFGFile.SectionNames.Count().ToString());
                        // Renumbering after deletion removes the gap, so removing fltsim.1 out of
                        // 0–2 turns fltsim.2 into fltsim.1.
                        AircraftCFGFile.RenumberSections("fltsim");
                        CommonLogger.logStackTrace(DateTime.Now.ToString() + " - Removed");
                        try
                        {
                            // The folder is removed only when deletion is requested and no
                            // remaining entry uses the same texture; a failure here is logged and
                            // the save still runs.
                            if (!keepTextureFolder && this.Entries.Where(n => n.Texture == aircraft.Texture).Count() == 0)
                            {
                                removeTextureFolder(aircraft.Texture);
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonLogger.logStackTrace(DateTime.Now.ToString() + " - Could not remove Texture folder");
                            CommonLogger.logStackTrace(ex.Message);
                            CommonLogger.logStackTrace(ex.StackTrace);
                        }

                        backupAndSave();
                        reassignSectionName();
                        CommonLogger.logStackTrace(DateTime.Now.ToString() + " - Total Section after reloading: " + AircraftCFGFile.SectionNames.Count().ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLogger.log("Error while removing: " + aircraft.Title);
                CommonLogger.logStackTrace(ex.Message);
                CommonLogger.logStackTrace(ex.StackTrace);
            }
        }

        /// <summary>
        /// Re-reads the file and re-links existing entries to their sections by case-insensitive
        /// title, adding entries for unmatched sections; entries whose sections are gone are not
        /// removed.
        /// </summary>
        public override void reload(CombinedDB aircraftDB)
        {
            AircraftCFGFile.Open();
            foreach (string section in AircraftCFGFile.GetSectionsMatching("fltsim.\\d+"))
            {
                string title = AircraftCFGFile[section, "title"].ToString();
                try
                {
                    // Single throws when there are no matches or several matches, so a title
                    // shared by two entries falls to the catch and adds another entry.
                    Entries.Where(n => n.Title.ToLower().Equals(title.ToLower())).Single().SectionName = section;
                }
                catch
                {
                    Fltsim fltsim = new Fltsim_ESP(section, this, AircraftCFGFile);
                    fltsim.findAircraftDbEntry(aircraftDB);
                    Entries.Add(fltsim);
                }
            }
            CommonLogger.log("Updated: " + Folder);
        }

        /// <summary>
        /// Writes the edited entry (which saves and reassigns section names), rebuilds it from the
        /// file, and swaps it into the list.
        /// </summary>
        public override void updateFltsim(Fltsim old)
        {
            WriteToIni(old);
            Fltsim newEntry = new Fltsim_ESP(old.SectionName, this, AircraftCFGFile);
            // The list index comes from the section suffix, so "fltsim.3" inserts at index 3; an
            // index above Entries.Count makes Insert throw.
            int i = int.Parse(old.SectionName.Split('.').Last());
            Entries.Insert(i, newEntry);
            Entries.Remove(old);
        }

        /// <summary>
        /// Clears every entry's section name, then gives each fltsim section to the first
        /// still-unassigned entry with the same exact title, so duplicate titles are paired in file
        /// order.
        /// </summary>
        protected override void reassignSectionName()
        {
            foreach (Fltsim fltsim in this.Entries)
            {
                fltsim.SectionName = null;
            }
            foreach (string section in AircraftCFGFile.SectionNames)
            {
                if (section.ToLower().StartsWith("fltsim"))
                {
                    try
                    {
                        string title = AircraftCFGFile[section, "title"].ToString();
                        // First throws when no unassigned entry has this title; the catch logs it,
                        // and an entry whose title has no section keeps a null section name.
                        Fltsim left = this.Entries.Where(x => x.Title.Equals(title)).Where(n => n.SectionName == null).First();
                        if (left != null)
                        {
                            left.SectionName = section;
                        }
                    }
                    catch (Exception ex){
                        CommonLogger.log("Error while assigning new sectionname: " + section + " in " + Folder);
                        CommonLogger.logStackTrace(ex.Message);
                        CommonLogger.logStackTrace(ex.StackTrace);
                    }
                }
            }
        }

        public override void backupAndSave()
        {
            // Sections with an empty name or a name starting with "." are dropped before each
            // save.
            foreach (string section in AircraftCFGFile.SectionNames)
            {
                if (section == "" || section.StartsWith("."))
                {
                    AircraftCFGFile.DeleteSection(section);
                }
            }

            string sourceFile = "aircraft.cfg";
            string targetFile = "aircraft.cfgaig";
            if (CFGType == CFGType.SIM) {
                sourceFile = "sim.cfg";
                targetFile = "sim.cfgaig";
            }
            // Any earlier backup is replaced, so only one backup per file is kept.
            if (File.Exists(Folder + "\\" + targetFile))
            {
                File.Delete(Folder + "\\" + targetFile);
            }
            // The current file is moved aside before Save, so the file at the original path holds
            // exactly the in-memory contents.
            File.Move(Folder + "\\" + sourceFile, Folder + "\\" + targetFile);
            AircraftCFGFile.Save();
            CommonLogger.logStackTrace(DateTime.Now.ToString() + " - Saved: " + Folder + "\\" + sourceFile);
            // Reopening from disk makes the in-memory INI match what was written before section
            // names are reassigned.
            AircraftCFGFile = new INI(System.IO.Path.Combine(Folder, sourceFile));
            AircraftCFGFile.Open();
            reassignSectionName();
        }

        /// <summary>
        /// Each setter and remover saves at once, so every call rewrites the file and replaces the
        /// backup.
        /// </summary>
        public override void SetValue(string section, string key, object value)
        {
            AircraftCFGFile[section, key] = value;
            backupAndSave();
        }

        public override string GetValue(string section, string key)
        {
            // Returns the value's ToString, with no save.
            return AircraftCFGFile[section, key].ToString();
        }

        public override void RemoveKey(string section, string key)
        {
            AircraftCFGFile.DeleteKey(section, key);
            backupAndSave();
        }

        public override void RemoveSection(string section)
        {
            AircraftCFGFile.DeleteSection(section);
            backupAndSave();
        }
    }
}
