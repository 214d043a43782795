/*
 * Loads airline status records from a pipe-separated text file beside the entry assembly into List
 * during construction, keeping only lines marked defunct or renamed, then logs each loaded airline
 * with its status through UtilLogger. AirlineStatusDBEntry holds one record, and NewName is set
 * only for renamed airlines. Because the load runs in the constructor, each new instance reads the
 * file again.
 */
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using GaltaRa.Utilities.Logger;

namespace GaltaRa.Databases.AirlineStatus {

    public class AirlineStatusDB
    {
        public List<AirlineStatusDBEntry> List { get; } = new List<AirlineStatusDBEntry>();

        public AirlineStatusDB()
        {
            // The file name comes from the project resources and is resolved against the entry
            // assembly's folder, not the working directory.
            string dbPath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Properties.Resources.AirlineStatusDBFilename);

            using (StreamReader reader = new StreamReader(dbPath))
            {
                string currentLine = "";

                while ((currentLine = reader.ReadLine()) != null)
                {
                    try
                    {
                        // The first character is dropped, all tabs removed and the rest split on
                        // '|', so "|ABC\t|Name\t|renamed|New" gives ABC, Name, renamed and New.
                        string[] currentLineParts = currentLine.Remove(0, 1).Replace("\t", "").Split('|');


                        // The status must match exactly and other values are ignored; a line with
                        // fewer than three parts throws, and the empty catch skips it.
                        switch (currentLineParts[ 2 ])
                        {
                            case "defunct":
                                List.Add(new AirlineStatusDBEntry()
                                {
                                    ICAO = currentLineParts[ 0 ].Trim(),       // ICAO Code
                                        Airline = currentLineParts[ 1 ].Trim(),       // Airline Name
                                        Status = AirlineStatus.DEFUNCT
                                });
                            break;
                            // A renamed line without a fourth part throws while the entry is
                            // built, before Add, so nothing is added for it.
                            case "renamed":
                                List.Add(new AirlineStatusDBEntry()
                                {
                                    ICAO = currentLineParts[ 0 ].Trim(),       // ICAO Code
                                        Airline = currentLineParts[ 1 ].Trim(),       // Airline Name
                                        Status = AirlineStatus.RENAMED,
                                        NewName = currentLineParts[ 3 ].Trim()        // New Name
                                });
                                break;
                        }
                    }
                    catch { }
                }
            }

            // Writes a header, then one tab-indented "airline - status" line per loaded entry.
            UtilLogger.logStackTrace("Defunct-Status");
            foreach(AirlineStatusDBEntry n in List)
            {
                UtilLogger.logStackTrace("\t" + n.Airline + " - " + n.Status.ToString());
            }
        }
    }
    public class AirlineStatusDBEntry
    {
        public string ICAO;
        public string Airline;
        public AirlineStatus Status;
        public string NewName;
    }
}
