/*
 * Loads airport entries from text lines or XML nodes and indexes each one by its ID and by six
 * other codes, with one dictionary per code type. Each parsed entry goes through
 * PostParsingActions, which strips a '*' priority mark from the ID, seeds a per-code duplicate
 * list with the first entry seen for a code, and then files the entry into the lookup
 * dictionaries, sending later clashes to those lists. PostLoadActions then reports each code whose
 * list holds more than one entry. It also gives every entry in Data a shared AirportTimeZone built
 * from an INI file of daylight rules.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;

using GaltaRa.Databases.General;
using GaltaRa.Databases.Properties;

using GaltaRa.Utilities.General;
using GaltaRa.Utilities.Systems;

#pragma warning disable IDE1006

namespace GaltaRa.Databases.Airports
{
    public class AirportDB : Database<AirportDBEntry>
    {
        /// <summary>
        /// Lookup maps from one code type to its entry; Data plays the same role for IDs. The ICAO,
        /// IATA and FAA maps keep the first entry seen for a code, while the FS9, FSX and P3DV5
        /// maps let an entry whose ID ended in '*' replace the holder. Entries with an empty code
        /// are left out of the matching map.
        /// </summary>
        private Dictionary<string, AirportDBEntry> _ICAOs;
        private Dictionary<string, AirportDBEntry> _IATAs;
        private Dictionary<string, AirportDBEntry> _FAAs;
        private Dictionary<string, AirportDBEntry> _FS9s;
        private Dictionary<string, AirportDBEntry> _FSXs;
        private Dictionary<string, AirportDBEntry> _P3DV5s;

        /// <summary>
        /// Per-code lists used only for reporting. AddToDupeChecks puts the first entry for a code
        /// in a new list, and AddData appends each later entry that lost the lookup slot, so a
        /// count above one marks a clash.
        /// </summary>
        private Dictionary<string, List<AirportDBEntry>> _IDDupes;
        private Dictionary<string, List<AirportDBEntry>> _ICAODupes;
        private Dictionary<string, List<AirportDBEntry>> _IATADupes;
        private Dictionary<string, List<AirportDBEntry>> _FAADupes;
        private Dictionary<string, List<AirportDBEntry>> _FS9Dupes;
        private Dictionary<string, List<AirportDBEntry>> _FSXDupes;
        private Dictionary<string, List<AirportDBEntry>> _P3DV5Dupes;

        /// <summary>
        /// Keyed by "DaylightZoneID|DaylightOffset|ZuluOffset"; it stays null until
        /// SetupAirportTimeZones runs.
        /// </summary>
        private Dictionary<string, AirportTimeZone> _AirportTimeZones;

        private INI _DaylightRulesINI;

        private DateTime _StartOfWeek;

        public INI DaylightRulesINI { get => _DaylightRulesINI; set => _DaylightRulesINI = value; }

        /// <summary>
        /// Looks up a single code in the map chosen by inputCode, with Code.ID reading Data; a
        /// missing code or any other Code value yields null rather than throwing.
        /// </summary>
        public AirportDBEntry this[string code, Code inputCode]
        {
            get
            {
                switch (inputCode)
                {
                    case Code.ID:
                        if (Data.ContainsKey(code))
                            return Data[code];
                        else
                            return null;
                    case Code.ICAO:
                        if (_ICAOs.ContainsKey(code))
                            return _ICAOs[code];
                        else
                            return null;
                    case Code.IATA:
                        if (_IATAs.ContainsKey(code))
                            return _IATAs[code];
                        else
                            return null;
                    case Code.FAA:
                        if (_FAAs.ContainsKey(code))
                            return _FAAs[code];
                        else
                            return null;
                    case Code.FS9:
                        if (_FS9s.ContainsKey(code))
                            return _FS9s[code];
                        else
                            return null;
                    case Code.FSX:
                        if (_FSXs.ContainsKey(code))
                            return _FSXs[code];
                        else
                            return null;
                    case Code.P3DV5:
                        if (_P3DV5s.ContainsKey(code))
                            return _P3DV5s[code];
                        else
                            return null;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Searches only the ICAO, IATA and FAA maps, in that order, and lists an entry once even
        /// when it holds the code in several of them. For example, one entry whose IATA and FAA
        /// both equal the code appears once, while two different entries found under ICAO and IATA
        /// give two elements. Returns an empty list when nothing matches.
        /// </summary>
        public List<AirportDBEntry> this[string code]
        {
            get
            {
                List<AirportDBEntry> airports = new List<AirportDBEntry>();

                if (_ICAOs.ContainsKey(code) && !airports.Contains(_ICAOs[code]))
                    airports.Add(_ICAOs[code]);
                if (_IATAs.ContainsKey(code) && !airports.Contains(_IATAs[code]))
                    airports.Add(_IATAs[code]);
                if (_FAAs.ContainsKey(code) && !airports.Contains(_FAAs[code]))
                    airports.Add(_FAAs[code]);
                
                return airports;
            }
        }

        public AirportDB()
        {
            // Both files are resolved against the folder of the entry assembly, not the working
            // directory.
            XmlRootName = "AirportDBEntries";
            Filename = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Resources.AirportDBFilename);
            _DaylightRulesINI = new INI(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Resources\\LANVORA_DaylightSavingTime.ini"));

            _ICAOs = new Dictionary<string, AirportDBEntry>();
            _IATAs = new Dictionary<string, AirportDBEntry>();
            _FAAs = new Dictionary<string, AirportDBEntry>();
            _FS9s = new Dictionary<string, AirportDBEntry>();
            _FSXs = new Dictionary<string, AirportDBEntry>();
            _P3DV5s = new Dictionary<string, AirportDBEntry>();

            _IDDupes = new Dictionary<string, List<AirportDBEntry>>();
            _ICAODupes = new Dictionary<string, List<AirportDBEntry>>();
            _IATADupes = new Dictionary<string, List<AirportDBEntry>>();
            _FAADupes = new Dictionary<string, List<AirportDBEntry>>();
            _FS9Dupes = new Dictionary<string, List<AirportDBEntry>>();
            _FSXDupes = new Dictionary<string, List<AirportDBEntry>>();
            _P3DV5Dupes = new Dictionary<string, List<AirportDBEntry>>();

            _StartOfWeek = new DateTime(1, 1, 1, 0, 0, 0);
        }

        protected override void ProcessLine(string line, int lineNumber)
        {
            // Null, empty and '/'-prefixed lines are skipped, so '/' starts a comment line;
            // lineNumber is handed to the parser alongside the text.
            if ((line != null) && (line.Length > 0) && (line[0] != '/'))
            {
                AirportDBEntry airport = AirportDBEntry.Parse(line, lineNumber);
                PostParsingActions(airport);
            }
        }

        protected override void ProcessXmlNode(XmlNode xmlNode)
        {
            AirportDBEntry airport = AirportDBEntry.Parse(xmlNode);
            PostParsingActions(airport);
        }

        private void PostParsingActions(AirportDBEntry airport)
        {
            // The entry joins BindingList, and its parse errors join Errors, even when it has no
            // ID and so never reaches Data.
            BindingList.Add(airport);
            Errors.AddRange(airport.Errors);
            bool hasPriority = false;

            // Only a trailing '*' grants priority, but every '*' is removed: "ABC*" gives ID "ABC"
            // with priority, and "A*BC" gives "ABC" without it. The stripping must happen before
            // the next two calls because both key on the cleaned ID.
            if (airport.ID != "")
                hasPriority = airport.ID.Last() == '*';

            airport.ID = airport.ID.Replace("*", "");

            // AddToDupeChecks must come first, because AddData appends clashes by indexing the
            // duplicate lists directly, which works only for codes already seeded there.
            AddToDupeChecks(airport);
            AddData(airport, hasPriority);
        }

        /// <summary>
        /// Creates a one-entry duplicate list for each non-empty code not yet seen; for a code
        /// already seen it does nothing and leaves the append to AddData.
        /// </summary>
        private void AddToDupeChecks(AirportDBEntry airport)
        {
            if ((airport.ID != "") && (!_IDDupes.ContainsKey(airport.ID)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _IDDupes.Add(airport.ID, list);
            }

            if ((airport.ICAO != "") && (!_ICAODupes.ContainsKey(airport.ICAO)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _ICAODupes.Add(airport.ICAO, list);
            }

            if ((airport.IATA != "") && (!_IATADupes.ContainsKey(airport.IATA)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _IATADupes.Add(airport.IATA, list);
            }

            if ((airport.FAA != "") && (!_FAADupes.ContainsKey(airport.FAA)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _FAADupes.Add(airport.FAA, list);
            }

            if ((airport.FS9 != "") && (!_FS9Dupes.ContainsKey(airport.FS9)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _FS9Dupes.Add(airport.FS9, list);
            }

            if ((airport.FSX != "") && (!_FSXDupes.ContainsKey(airport.FSX)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _FSXDupes.Add(airport.FSX, list);
            }

            if ((airport.P3DV5 != "") && (!_P3DV5Dupes.ContainsKey(airport.P3DV5)))
            {
                List<AirportDBEntry> list = new List<AirportDBEntry>();
                list.Add(airport);
                _P3DV5Dupes.Add(airport.P3DV5, list);
            }
        }

        /// <summary>
        /// Example: entries X then Y share ICAO "ABCD". X takes _ICAOs["ABCD"] and seeds the list,
        /// Y is appended, and the list count of 2 later yields DUPLICATE_ICAO.
        /// </summary>
        private void AddData(AirportDBEntry airport, bool hasPriority)
        {
            if (airport.ID != "")
            {
                if (!Data.ContainsKey(airport.ID))
                    Data.Add(airport.ID, airport);
                else
                    _IDDupes[airport.ID].Add(airport);
            }

            if (airport.ICAO != "")
            {
                if (!_ICAOs.ContainsKey(airport.ICAO))
                    _ICAOs.Add(airport.ICAO, airport);
                else
                    _ICAODupes[airport.ICAO].Add(airport);
            }

            if (airport.IATA != "")
            {
                if (!_IATAs.ContainsKey(airport.IATA))
                    _IATAs.Add(airport.IATA, airport);
                else
                    _IATADupes[airport.IATA].Add(airport);
            }

            if (airport.FAA != "")
            {
                if (!_FAAs.ContainsKey(airport.FAA))
                    _FAAs.Add(airport.FAA, airport);
                else
                    _FAADupes[airport.FAA].Add(airport);
            }

            if (airport.FS9 != "")
            {
                // A priority entry takes the FS9 slot whether or not it is already held and is not
                // appended to the duplicate list. Example: X holds "ABCD", then Y with ID "Y*"
                // arrives; Y replaces X, the list stays at one entry, and no error is raised. If Y
                // came first, a later X would be appended and reported.
                if (hasPriority)
                {
                    if (_FS9s.ContainsKey(airport.FS9))
                        _FS9s[airport.FS9] = airport;
                    else
                        _FS9s.Add(airport.FS9, airport);
                }
                else
                {
                    if (!_FS9s.ContainsKey(airport.FS9))
                        _FS9s.Add(airport.FS9, airport);
                    else
                        _FS9Dupes[airport.FS9].Add(airport);
                }
            }

            if (airport.FSX != "")
            {
                // Same priority rule as for FS9 codes.
                if (hasPriority)
                {
                    if (_FSXs.ContainsKey(airport.FSX))
                        _FSXs[airport.FSX] = airport;
                    else
                        _FSXs.Add(airport.FSX, airport);
                }
                else
                {
                    if (!_FSXs.ContainsKey(airport.FSX))
                        _FSXs.Add(airport.FSX, airport);
                    else
                        _FSXDupes[airport.FSX].Add(airport);
                }
            }

            if (airport.P3DV5 != "")
            {
                // Same priority rule as for FS9 codes.
                if (hasPriority)
                {
                    if (_P3DV5s.ContainsKey(airport.P3DV5))
                        _P3DV5s[airport.P3DV5] = airport;
                    else
                        _P3DV5s.Add(airport.P3DV5, airport);
                }
                else
                {
                    if (!_P3DV5s.ContainsKey(airport.P3DV5))
                        _P3DV5s.Add(airport.P3DV5, airport);
                    else
                        _P3DV5Dupes[airport.P3DV5].Add(airport);
                }
            }
        }
                
        /// <summary>
        /// Adds one DatabaseError per code whose list has more than one entry, carrying the code as
        /// its message. It must run after every entry has passed through AddData, or later clashes
        /// are missed.
        /// </summary>
        private void CheckDuplicates()
        {
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _IDDupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_ID, Message = pair.Key });
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _ICAODupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_ICAO, Message = pair.Key });
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _IATADupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_IATA, Message = pair.Key });
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _FAADupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_FAA, Message = pair.Key });
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _FS9Dupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_FS9, Message = pair.Key });
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _FSXDupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_FSX, Message = pair.Key });
            foreach (KeyValuePair<string, List<AirportDBEntry>> pair in _P3DV5Dupes)
                if (pair.Value.Count > 1)
                    Errors.Add(new DatabaseError() { Type = DatabaseErrorType.DATABASE, Code = DatabaseErrorCode.DUPLICATE_P3DV5, Message = pair.Key });
        }

        protected override void PreLoadActions() { }

        protected override void PostLoadActions()
        {
            CheckDuplicates();
            SetupAirportTimeZones();
        }

        /// <summary>
        /// Recomputes intervals once per shared zone object, which updates every airport holding
        /// that object. SetupAirportTimeZones must run first, since the dictionary is null before
        /// then.
        /// </summary>
        public void UpdateAirportTimeZones(DateTime dateTime)
        {
            foreach (AirportTimeZone timeZone in _AirportTimeZones.Values)
                timeZone.CalculateIntervals(dateTime);
        }

        /// <summary>
        /// Each call rebuilds the zone dictionary, reopens the INI and gives every entry in Data a
        /// fresh zone object. Entries without an ID are not in Data and get no zone.
        /// </summary>
        public void SetupAirportTimeZones()
        {
            _AirportTimeZones = new Dictionary<string, AirportTimeZone>();

            _DaylightRulesINI.Open();

            foreach (AirportDBEntry airport in Data.Values)
            {
                // Example: zone ID "Z1", daylight offset 2 and zulu offset 1 give the key
                // "Z1|2|1", and every airport with those three values shares one AirportTimeZone.
                string key = airport.DaylightZoneID + "|" + airport.DaylightOffset + "|" + airport.ZuluOffset;

                if (_AirportTimeZones.ContainsKey(key))
                    airport.TimeZone = _AirportTimeZones[key];
                else
                {
                    AirportTimeZone newTimeZone = new AirportTimeZone();
                    newTimeZone.StandardOffset = airport.ZuluOffset;
                    newTimeZone.DaylightOffset = airport.DaylightOffset;
                    airport.TimeZone = newTimeZone;
                    _AirportTimeZones.Add(key, newTimeZone);

                    // Daylight intervals are read only for a new zone that uses DST and whose zone
                    // ID names a section in the INI. Each key in that section is parsed as one
                    // interval; in every other case the zone is left with none.
                    if (newTimeZone.UsesDST)
                    {
                        string zoneID = airport.DaylightZoneID;

                        if ((zoneID != null) && _DaylightRulesINI.HasSection(zoneID))
                        {
                            foreach (string keyName in _DaylightRulesINI.GetAllKeyNames(zoneID))
                                newTimeZone.ParseInterval(_DaylightRulesINI[zoneID, keyName]);
                        }
                    }
                }
            }
        }

        public void ResetAirportTimeZones()
        {
        }

        /// <summary>
        /// Unlike the single-argument indexer, this checks all seven maps and does not merge
        /// repeats, so an entry holding the code as both ID and ICAO appears twice.
        /// </summary>
        public List<AirportDBEntry> GetAirports(string code)
        {
            List<AirportDBEntry> airports = new List<AirportDBEntry>();

            if (Data.ContainsKey(code)) airports.Add(Data[code]);
            if (_ICAOs.ContainsKey(code)) airports.Add(_ICAOs[code]);
            if (_IATAs.ContainsKey(code)) airports.Add(_IATAs[code]);
            if (_FAAs.ContainsKey(code)) airports.Add(_FAAs[code]);
            if (_FS9s.ContainsKey(code)) airports.Add(_FS9s[code]);
            if (_FSXs.ContainsKey(code)) airports.Add(_FSXs[code]);
            if (_P3DV5s.ContainsKey(code)) airports.Add(_P3DV5s[code]);

            return airports;
        }

        public AirportDBEntry GetAirportFromID(string code)
        {
            if (Data.ContainsKey(code)) return Data[code];

            return null;
        }

        public AirportDBEntry GetAirportFromICAO(string code)
        {
            if (_ICAOs.ContainsKey(code)) return _ICAOs[code];

            return null;
        }

        public AirportDBEntry GetAirportFromIATA(string code)
        {
            if (_IATAs.ContainsKey(code)) return _IATAs[code];

            return null;
        }

        public AirportDBEntry GetAirportFromFAA(string code)
        {
            if (_FAAs.ContainsKey(code)) return _FAAs[code];

            return null;
        }

        public AirportDBEntry GetAirportFromFS9(string code)
        {
            if (_FS9s.ContainsKey(code)) return _FS9s[code];

            return null;
        }

        public AirportDBEntry GetAirportFromFSX(string code)
        {
            if (_FSXs.ContainsKey(code)) return _FSXs[code];

            return null;
        }

        public AirportDBEntry GetAirportFromP3DV5(string code)
        {
            if (_P3DV5s.ContainsKey(code)) return _P3DV5s[code];

            return null;
        }

        public AirportDBEntry GetClosestAirport(GeoPoint geoPoint)
        {
            return GetClosestAirport(geoPoint.getLAT(), geoPoint.getLON());
        }

        public AirportDBEntry GetClosestAirport(Location location)
        {
            return GetClosestAirport(location.Latitude, location.Longitude);
        }
        /// <summary>
        /// Linear scan over Data, so entries without an ID are never considered. The strict
        /// comparison keeps the first entry met on a tie, and an empty Data returns null.
        /// </summary>
        public AirportDBEntry GetClosestAirport(double latitude, double longitude)
        {
            AirportDBEntry closestDB = null;
            double distance = 99999999999.9;

            foreach (AirportDBEntry airportDB in Data.Values)
            {
                double tempDistance = GaltaRa.Utilities.General.Math.Distance(airportDB.Latitude, airportDB.Longitude, latitude, longitude);

                if (tempDistance < distance)
                {
                    closestDB = airportDB;
                    distance = tempDistance;
                }
            }

            return closestDB;
        }

        protected override string GetColumnHeaders() { return String.Join(Resources.DatabaseSeparator, AirportDBEntry.GetColumnHeaders()); }
    }
}
