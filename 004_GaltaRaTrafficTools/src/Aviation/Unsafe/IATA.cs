using System;
using System.Collections.Generic;
using System.IO;


namespace GaltaRa.TrafficTools.Aviation.Unsafe {
    /// <summary>
    /// Indexer falls back to the key itself when the code is unknown.
    /// </summary>
    public class IATA {
        private Dictionary<string, string> myData;

        public string this[string key] {
            get {
                if (myData.ContainsKey(key))
                    return myData[key];
                else
                    return key;
            }
        }

        public IATA() {
            myData = new Dictionary<string, string>();
            string l;
            // The path is relative to the process working directory, and the file is read in the
            // system default code page.
            // The reader is closed even when a line throws.
            using (StreamReader sr = new StreamReader("Resources\\AirportDB.txt", System.Text.Encoding.Default)) {
                while ((l = sr.ReadLine()) != null) {
                    // Lines of two characters or fewer and those starting with '/' are skipped. A
                    // kept line with no '|' throws on row[1].
                    if (l.Length > 2 && l[0] != '/') {
                        string[] row = l.Split('|');
                        // The first entry for a code wins, and names of two characters or fewer
                        // are ignored.
                        if (!myData.ContainsKey(row[0]) && row[1].Length > 2)
                            myData.Add(row[0], row[1]);
                    }
                }
                sr.Close();
            }
        }
    }
}
