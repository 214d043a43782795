/*
 * Loads aircraft entries through the base database's line and XML hooks and indexes each entry by
 * ID, IATA, ICAO and group code, where the first entry seen for a key wins. Entries sharing an ID
 * are gathered so that a DUPLICATE_ID error is raised once per ID after loading. The indexer
 * resolves a code against the IATA, ICAO, group and ID tables in that order. A static section
 * loads cruise altitude lists from an INI file into a shared table once ReadAltitudeRules is
 * called.
 */
using GaltaRa.Databases.General;
using GaltaRa.Utilities.General;
using GaltaRa.Utilities.Systems;
using GaltaRa.Utilities.TextParsing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace GaltaRa.Databases.Transport
{
    public class AircraftDB : Database<AircraftDBEntry>
    {
        /// <summary>
        /// Both statics are shared by every instance, and AltitudeRulesHash stays empty until
        /// ReadAltitudeRules fills it.
        /// </summary>
        public static INI AltitudeRules = new INI(@"Resources\Database\LANVORA_AltitudeRules.ini");
        public static Dictionary<string, double[]> AltitudeRulesHash = new Dictionary<string, double[]>();

        private HashSet<string> _IATACodes;

        private Dictionary<string, AircraftDBEntry> _IATA;
        private Dictionary<string, AircraftDBEntry> _ICAO;
        private Dictionary<string, AircraftDBEntry> _Group;
        /// <summary>
        /// Each ID maps to every entry that carried it, the first one included, so a list longer
        /// than one marks a duplicated ID.
        /// </summary>
        private Dictionary<string, List<AircraftDBEntry>> _IDDupes;

        public AircraftDBEntry this[string code]
        {
            get
            {
                // The lookup order decides clashes: if one entry's IATA equals another's ICAO, the
                // IATA entry is returned. A code found nowhere gives null.
                if (_IATA.ContainsKey(code))
                    return _IATA[code];
                else if (_ICAO.ContainsKey(code))
                    return _ICAO[code];
                else if (_Group.ContainsKey(code))
                    return _Group[code];
                else if (Data.ContainsKey(code))
                    return Data[code];
                else
                    return null;
            }
        }

        public AircraftDB()
        {
            XmlRootName = "AircraftDBEntries";
            // The database file is resolved in the entry assembly's directory.
            Filename = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Properties.Resources.AircraftDBFilename);
            _IATACodes = new HashSet<string>();

            _IATA = new Dictionary<string, AircraftDBEntry>();
            _ICAO = new Dictionary<string, AircraftDBEntry>();
            _Group = new Dictionary<string, AircraftDBEntry>();
            _IDDupes = new Dictionary<string, List<AircraftDBEntry>>();
        }



        protected override void ProcessLine(string line, int lineNumber)
        {
            // Null lines, empty lines and lines starting with '/', such as "// note", are skipped
            // as comments.
            if (line != null && line.Length > 0 && line[0] != '/')
            {
                AircraftDBEntry aircraft = AircraftDBEntry.Parse(line, lineNumber);
                PostParsingActions(aircraft);
            }
        }

        protected override void ProcessXmlNode(XmlNode xmlNode)
        {
            AircraftDBEntry aircraft = AircraftDBEntry.Parse(xmlNode);
            PostParsingActions(aircraft);
        }

        /// <summary>
        /// Every parsed entry is added to BindingList and its errors are copied, even when its ID
        /// is empty. An entry with an empty ID is left out of Data, and the ID, IATA, ICAO and
        /// group indexes each keep only the first entry per key.
        /// </summary>
        private void PostParsingActions(AircraftDBEntry aircraft)
        {
            BindingList.Add(aircraft);
            Errors.AddRange(aircraft.Errors);

            if (aircraft.ID != string.Empty)
            {
                if (!_IDDupes.ContainsKey(aircraft.ID))
                {
                    List<AircraftDBEntry> entriesList = new List<AircraftDBEntry>();
                    entriesList.Add(aircraft);
                    _IDDupes.Add(aircraft.ID, entriesList);
                }

                // Example: two entries with ID "B738". The first goes into Data and starts the
                // list [first]. The second is only appended, so the list reaches count 2 and Data
                // keeps the first.
                if (!Data.ContainsKey(aircraft.ID))
                    Data.Add(aircraft.ID, aircraft);
                else
                    _IDDupes[aircraft.ID].Add(aircraft);
            }

            if (aircraft.IATA != string.Empty && !_IATA.ContainsKey(aircraft.IATA))
            {
                _IATA.Add(aircraft.IATA, aircraft);
            }

            if (aircraft.ICAO != string.Empty && !_ICAO.ContainsKey(aircraft.ICAO))
            {
                _ICAO.Add(aircraft.ICAO, aircraft);
            }

            if (aircraft.Group != string.Empty && !_Group.ContainsKey(aircraft.Group))
            {
                _Group.Add(aircraft.Group, aircraft);
            }
        }

        private void CheckDuplicates()
        {
            // One error per duplicated ID, carrying the ID as message, whatever the number of
            // extra copies.
            foreach (KeyValuePair<string, List<AircraftDBEntry>> pair in _IDDupes)
            {
                if (pair.Value.Count > 1)
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.DATABASE;
                    error.Code = DatabaseErrorCode.DUPLICATE_ID;
                    error.Message = pair.Key;

                    Errors.Add(error);
                }
            }
        }

        public AircraftDBEntry InterpretAircraft(string input)
        {
            // Only entries in Data are tested, so an entry whose ID repeats an earlier one is
            // never matched. The first pattern that matches in the dictionary's enumeration order
            // wins, and null is returned when none match.
            foreach (AircraftDBEntry entry in Data.Values)
            {
                if (entry.RegexPattern != null && Regex.IsMatch(input, entry.RegexPattern))
                    return entry;
            }

            return null;
        }

        public static void ReadAltitudeRules()
        {
            string[] keys = AltitudeRules.GetAllKeyNames("Cruise");
            foreach (string key in keys)
            {
                // Keys are upper-cased, so keys differing only in case collapse to the first one
                // read, and a later call never overwrites a stored array.
                string key2 = key.ToUpper();
                // The value is split on runs of non-digits and sorted ascending, e.g.
                // "390,350/370" gives {350, 370, 390}.
                double[] arr = Misc.StringArrayToDouble(Regex.Split(AltitudeRules["Cruise", key2], @"[^\d]+"));
                Array.Sort(arr);

                if (!AltitudeRulesHash.ContainsKey(key2))
                {
                    AltitudeRulesHash.Add(key2, arr);
                }
            }
        }

        protected override void PostLoadActions()
        {
            // The check runs after loading because it needs every entry's ID list complete.
            CheckDuplicates();
        }

        protected override void PreLoadActions()
        {
        }

        protected override string GetColumnHeaders()
        {
            // The entry column headers are joined with the configured database separator.
            return string.Join(Properties.Resources.DatabaseSeparator, AircraftDBEntry.GetColumnHeaders());
        }
    }
}
