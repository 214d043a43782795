/*
 * Builds and parses a binary traffic database made of a fixed header, a block of 20-byte section
 * descriptors, then airport, aircraft, flightplan and sector sections, each an array of 8-byte
 * index entries followed by the records they point to. Writing goes through a MemoryStream:
 * BuildTrafficFile fills and sorts the lists, writes the header, computes every section's start
 * offset from the list sizes, renumbers flightplans, groups sector crossings, seeks to each
 * computed offset to write, and finally copies the stream to disk. Reading loads the whole file,
 * takes counts, offsets and simulator version from the descriptors, then decodes each section
 * through its index. FS9 and FSX layouts differ in their descriptor type IDs and in the width of
 * packed times, 16 versus 32 bits, which changes leg and crossing record sizes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GaltaRa.TrafficTools.Properties;
using GaltaRa.Utilities.General;

namespace GaltaRa.TrafficTools.Aviation.FlightSimulator
{
    public class TrafficFile
    {
        // Readers/Writers
        private BinaryWriter myBinWriter;
        /// <summary>
        /// Holds the whole output image; the writers seek to absolute offsets, and because
        /// MemoryStream zero-fills any gap when writing past its end, bytes never written stay
        /// zero.
        /// </summary>
        private MemoryStream myStream;

        // Database Pointers
        private int myAircraftDatabasePointer;
        /// <summary>
        /// Absolute byte offsets of each section's index, set by SetupDatabasePointers when writing
        /// and by ReadHeaders when reading, and used as the seek base for every write or read of
        /// that section.
        /// </summary>
        private int myAirportDatabasePointer;
        private int myFlightplansDatabasePointer;
        private int myTrafficSectorDatabasePointer;

        // Counts
        private int myDatabaseSectionCount;
        /// <summary>
        /// Record counts taken from the descriptors, filled only by ReadHeaders; the write path
        /// uses the list counts instead.
        /// </summary>
        private int myAirportCount;
        private int myAircraftCount;
        private int myFlightplanCount;
        private int myTrafficSectorCount;

        // Database Descriptors
        private DatabaseDescriptor myAirportDatabaseDescriptor;
        /// <summary>
        /// Record type IDs here match those ReadHeaders switches on: 1 airports, 2 aircraft, 3 or 5
        /// flightplans and 4 or 6 sectors for FS9 or FSX.
        /// </summary>
        private DatabaseDescriptor myAircraftDatabaseDescriptor;
        private DatabaseDescriptor myFlightplanDatabaseDescriptor;
        private DatabaseDescriptor myTrafficSectorDatabaseDescriptor;

        #region ProperTies

        public string Filename { get; set; }

        public FlightSimVersion FlightSimVersion { get; set; }

        /// <summary>
        /// When set, aircraft speeds are halved on write and doubled on read; ReadAirports sets it
        /// when it meets the airport with ID "*#@".
        /// </summary>
        public bool CompileForAIFP { get; set; }
        /// <summary>
        /// Chooses BlockSpeed over CruiseSpeed for the speed field WriteAircraft writes.
        /// </summary>
        public bool UseBlockSpeed { get; set; }

        public byte[] MinimumSafeAltitude { get; set; }
        #endregion

        #region Collections

        /// <summary>
        /// List of all aircraft in traffic file
        /// </summary>
        public List<TTools.AircraftType> Aircraft { get; set; }

        /// <summary>
        /// List of all airports in traffic file
        /// </summary>
        public List<TTools.Airport> Airports { get; set; }

        /// <summary>
        /// List of all flightplans in traffic file
        /// </summary>
        public List<TTools.Flightplan> Flightplans { get; set; }

        /// <summary>
        /// Filled by GetFlightplanFromBytes, keyed by the stored flightplan ID and keeping the
        /// first plan for a repeated ID; GetSectorFromBytes resolves each crossing's flightplan
        /// through it, so flightplans must be read before sectors.
        /// </summary>
        public Dictionary<int,TTools.Flightplan> FlightplanIDs { get; set; }

        /// <summary>
        /// List of all Traffic Sectors in traffic file
        /// </summary>
        public List<Sector> Sectors { get; set; }

        /// <summary>
        /// All routes in traffic file
        /// </summary>
        public Dictionary<string, TTools.Route> Routes;

        /// <summary>
        /// Keys of all sector crossings in traffic file
        /// </summary>
        public HashSet<string> SectorHash;
        #endregion

        #region Constructors

        /// <summary>
        /// The version picks the descriptor IDs for the flightplan and sector sections;
        /// ReadTrafficFile passes FS9 and lets ReadHeaders set the real version from the file.
        /// </summary>
        public TrafficFile(FlightSimVersion flightSimVersion)
        {
            FlightSimVersion = flightSimVersion;
            Aircraft = new List<TTools.AircraftType>();
            Airports = new List<TTools.Airport>();
            Flightplans = new List<TTools.Flightplan>();
            Sectors = new List<Sector>();
            Routes = new Dictionary<string, TTools.Route>();
            FlightplanIDs = new Dictionary<int, TTools.Flightplan>();
            SectorHash = new HashSet<string>();

            // Every Write method seeks within this stream; nothing reaches disk until WriteFile.
            myStream = new MemoryStream();
            myBinWriter = new BinaryWriter(myStream);

            // Setup DatabaseDescriptors
            myAirportDatabaseDescriptor = new DatabaseDescriptor()
            {
                DatabaseID = 1,
                Unknown = 1,
                DatabaseRecordSize = 16
            };
            myAircraftDatabaseDescriptor = new DatabaseDescriptor()
            {
                DatabaseID = 2,
                Unknown = 1,
                DatabaseRecordSize = 0
            };
            myFlightplanDatabaseDescriptor = new DatabaseDescriptor()
            {
                DatabaseID = flightSimVersion == FlightSimVersion.FS9 ? (uint)3 : 5,
                Unknown = 1,
                DatabaseRecordSize = 0
            };
            myTrafficSectorDatabaseDescriptor = new DatabaseDescriptor()
            {
                DatabaseID = flightSimVersion == FlightSimVersion.FS9 ? (uint)4 : 6,
                Unknown = 1,
                DatabaseRecordSize = 0
            };

        }
        #endregion

        #region Compilation/Reading Methods

        /// <summary>
        /// Order matters: lists must be filled and sorted before SetupDatabasePointers sizes the
        /// sections, IDs must be assigned before SetupSectors keys crossings by plan ID, and all
        /// offsets must exist before any section is written. With AIFP on, the flag airport from
        /// GenerateAIFPflag joins the list before sorting, so it is written like any other airport.
        /// </summary>
        public static void BuildTrafficFile(TTools ttools)
        {
            TrafficFile tf = new TrafficFile(ttools.FlightSim);
            tf.CompileForAIFP = TTools.CompileForAIFP;
            tf.UseBlockSpeed = TTools.UseBlockTime;
            tf.FlightSimVersion = ttools.FlightSim;

            tf.Filename = ttools.Filepath + @"\Traffic_" + ttools.Name + ".bgl";

            // Block speeds are computed only when block time is on, since WriteAircraft reads
            // BlockSpeed only in that case.
            if (TTools.UseBlockTime) ttools.Aircraft.CalculateBlockSpeed();
            tf.Aircraft.AddRange(ttools.Aircraft.Data);
            tf.Aircraft.Sort();
            if (TTools.CompileForAIFP) tf.Airports.Add(TTools.Airport.GenerateAIFPflag());
            tf.Airports.AddRange(ttools.Airports.Data);
            tf.Airports.Sort();
            tf.Flightplans.AddRange(ttools.Flightplans.Data);
            tf.Flightplans.Sort();
            tf.WriteFileHeader();
            tf.SetupDatabasePointers();
            tf.SetupFlightPlanIDs();
            tf.SetupSectors();
            tf.WriteDatabaseDescriptors();
            tf.WriteAirports();
            tf.WriteAircraft();
            tf.WriteFlightplans();
            tf.WriteTrafficSectors();
            tf.WriteFile();
        }
        /// <summary>
        /// Decodes in a fixed order: headers give version and offsets, airports set the AIFP flag
        /// that GetAircraftFromBytes uses to double speeds, and flightplans fill FlightplanIDs
        /// before sectors look them up. Any exception during decoding is replaced by a single
        /// generic exception naming the file.
        /// </summary>
        public static TTools ReadTrafficFile(string filename)
        {
            TrafficFile tf = new TrafficFile(FlightSimVersion.FS9);

            if (File.Exists(filename))
            {
                if (IsTrafficFile(filename))
                {
                    tf.Filename = filename;
                    byte[] buffer = File.ReadAllBytes(filename);
                    try
                    {
                        tf.ReadHeaders(buffer);
                        tf.ReadAirports(buffer);
                        tf.ReadAircraft(buffer);
                        tf.ReadFlightplans(buffer);
                        tf.ReadTrafficSectors(buffer);
                    }
                    catch (Exception)
                    {
                        throw new Exception("Fatal error while reading " + filename + "! The file is most likely corrupt.");
                    }
                    
                }
                else
                {
                    throw new Exception("Fatal error while reading " + filename + "! The file is not a traffic file.");
                }
            }
            return TTools.BuildTToolsFromTrafficFile(tf);
        }
        /// <summary>
        /// Accepts the file when the 16-bit value at offset 0 is 1 and the 32-bit values at offsets
        /// 2, 6 and 118 equal the constants WriteFileHeader writes there.
        /// </summary>
        static bool IsTrafficFile(string file)
        {
            byte[] data = File.ReadAllBytes(file);

            short version = BitConverter.ToInt16(data, 0);
            int someInt1 = BitConverter.ToInt32(data, 2);
            int someInt2 = BitConverter.ToInt32(data, 6);
            uint shouldBeHash = BitConverter.ToUInt32(data, 118);
            if (version == 1 && someInt1 == 10001750 && someInt2 == -10001750 && shouldBeHash == 2271560481)
                return true;
            return false;
        }
        /// <summary>
        /// The section count sits at offset 168 and 20-byte descriptors follow from 172, each
        /// holding record count, record size, a field not used here, record type and section
        /// offset; a count of 4 makes the loop visit 172, 192, 212 and 232. Types 3 to 6 also set
        /// FlightSimVersion, which later readers use for leg and crossing sizes, and unknown types
        /// are ignored.
        /// </summary>
        public void ReadHeaders(byte[] buffer)
        {
            myDatabaseSectionCount = BitConverter.ToInt32(buffer, 168);
            for (int i = 172; i < myDatabaseSectionCount * 20 + 172; i += 20)
            {
                int recordCount = BitConverter.ToInt32(buffer, i);
                int recordSize = BitConverter.ToInt32(buffer, i + 4);
                int unknown = BitConverter.ToInt32(buffer, i + 8);
                int recordType = BitConverter.ToInt32(buffer, i + 12);
                int filePosition = BitConverter.ToInt32(buffer, i + 16);
                switch (recordType)
                {
                    case 1:
                        myAirportCount = recordCount;
                        myAirportDatabasePointer = filePosition;
                        break;
                    case 2:
                        myAircraftCount = recordCount;
                        myAircraftDatabasePointer = filePosition;
                        break;
                    case 3:
                        myFlightplanCount = recordCount;
                        myFlightplansDatabasePointer = filePosition;
                        FlightSimVersion = FlightSimVersion.FS9;
                        break;
                    case 4:
                        myTrafficSectorCount = recordCount;
                        myTrafficSectorDatabasePointer = filePosition;
                        FlightSimVersion = FlightSimVersion.FS9;
                        break;
                    case 5:
                        myFlightplanCount = recordCount;
                        myFlightplansDatabasePointer = filePosition;
                        FlightSimVersion = FlightSimVersion.FSX;
                        break;
                    case 6:
                        myTrafficSectorCount = recordCount;
                        myTrafficSectorDatabasePointer = filePosition;
                        FlightSimVersion = FlightSimVersion.FSX;
                        break;
                }
            }
        }
        public void ReadAirports(byte[] buffer)
        {
            // Reset first so the flag reflects only this file's airports.
            CompileForAIFP = false;
            for (int i = 0; i < myAirportCount; i++)
            {
                // Each 8-byte index entry stores its record's absolute offset in its second four
                // bytes, and entry i sits at the section pointer plus 8 times i; the other readers
                // use the same pattern.
                int currentPtr = BitConverter.ToInt32(buffer, myAirportDatabasePointer + (i * 8) + 4);
                var ap = GetAirportFromBytes(buffer, currentPtr);
                // The "*#@" airport only marks AIFP compilation and is kept out of Airports.
                if (ap.ID == "*#@")
                {
                    CompileForAIFP = true;
                }
                else
                {
                    Airports.Add(ap);
                }
            }
        }
        public void ReadAircraft(byte[] buffer)
        {
            for (int i = 0; i < myAircraftCount; i++)
            {
                int currentPtr = BitConverter.ToInt32(buffer, myAircraftDatabasePointer + (i * 8) + 4);
                var ac = GetAircraftFromBytes(buffer, currentPtr);
                Aircraft.Add(ac);
            }
            Aircraft.Sort();
        }
        public void ReadFlightplans(byte[] buffer)
        {
            for (int i = 0; i < myFlightplanCount; i++)
            {
                int currentPtr = BitConverter.ToInt32(buffer, myFlightplansDatabasePointer + (i * 8) + 4);
                var fp = GetFlightplanFromBytes(buffer, currentPtr);
                Flightplans.Add(fp);
            }
            Flightplans.Sort();
        }

        public void ReadTrafficSectors(byte[] buffer)
        {
            for (int i = 0; i < myTrafficSectorCount; i++)
            {
                int currentPtr = BitConverter.ToInt32(buffer, myTrafficSectorDatabasePointer + (i * 8) + 4);
                var sector = GetSectorFromBytes(buffer, currentPtr);
                Sectors.Add(sector);
            }
        }

        /// <summary>
        /// Decodes a 16-byte airport record: four ID bytes with nulls stripped, latitude and
        /// longitude as 32-bit pseudo-degrees converted by the shared Math helpers, and elevation
        /// in whole meters converted to feet and rounded. WriteAirports writes the same layout in
        /// reverse.
        /// </summary>
        public TTools.Airport GetAirportFromBytes(byte[] buffer, int pointer)
        {
            return new TTools.Airport()
            {
                ID = ReadString(buffer, pointer, 4).Replace("\0", ""),
                Latitude = { Value = GaltaRa.Utilities.General.Math.LatitudePsuedoDegreesToDegrees(BitConverter.ToInt32(buffer, pointer + 4)) },
                Longitude = { Value = GaltaRa.Utilities.General.Math.LongitudePsuedoDegreesToDegrees(BitConverter.ToInt32(buffer, pointer + 8)) },
                Elevation = (int)System.Math.Round(BitConverter.ToInt32(buffer, pointer + 12) * Constants.METER_2_FEET, 0)

            };
        }
        /// <summary>
        /// An aircraft record is a 32-bit length, a zero-based index, a 16-bit speed and the title
        /// with a trailing null, so subtracting the 11 fixed bytes gives the title length; a stored
        /// length of 15 means a 4-byte title at offset 10 and the null at 14. The index is shifted
        /// to one-based, and speeds are doubled when AIFP was detected, so ReadAirports must run
        /// first.
        /// </summary>
        public TTools.AircraftType GetAircraftFromBytes(byte[] buffer, int pointer)
        {
            int length = BitConverter.ToInt32(buffer, pointer) - 11;
            TTools.AircraftType temp = new TTools.AircraftType();
            temp.Index = BitConverter.ToInt32(buffer, pointer + 4) + 1;
            temp.CruiseSpeed = BitConverter.ToInt16(buffer, pointer + 8);
            temp.Title = ReadString(buffer, pointer + 10, length);
            if (CompileForAIFP) temp.CruiseSpeed *= 2;
            return temp;
        }
        /// <summary>
        /// A flightplan record starts with its total size, then ID, zero-based index, 8-byte
        /// null-padded tail number, density byte and a packed byte, 22 bytes in all, followed by
        /// fixed-size legs until the size is used up; an FS9 plan with 3 legs has size 22 + 3*12 =
        /// 58.
        /// </summary>
        public TTools.Flightplan GetFlightplanFromBytes(byte[] buffer, int pointer)
        {
            int size = BitConverter.ToInt32(buffer, pointer);
            int legLength = FlightSimVersion == FlightSimVersion.FS9 ? 12 : 16;
            int flightplanMetadataLength = 22;
            TTools.Flightplan temp = new TTools.Flightplan();
            temp.ID = BitConverter.ToInt32(buffer, pointer + 4);
            temp.Index = BitConverter.ToInt32(buffer, pointer + 8) + 1;
            temp.TailNumber = ReadString(buffer, pointer + 12, 8).Replace("\0", "");
            temp.TrafficDensity = buffer[pointer + 20];
            // Flight rules are in the high nibble and repeat period in the low nibble, so 0x16
            // decodes to IFR repeating ONE_DAY.
            temp.FlightRules = (Enums.FlightRules)(buffer[pointer + 21] >> 4);
            temp.RepeatEvery = (Enums.RepeatPeriod)(buffer[pointer + 21] & 0xF);

            if (FlightplanIDs != null)
                if (!FlightplanIDs.ContainsKey(temp.ID))
                    FlightplanIDs.Add(temp.ID, temp);

            TTools.Leg prev = null;
            var iter = pointer + flightplanMetadataLength;
            while (iter < pointer + size) //start of the legs
            {
                TTools.Leg leg = GetLegFromBytes(buffer, iter, temp.RepeatEvery);
                leg.IsFixedArrival = TTools.ApplyFixedArrivalFlagToDecompiledData;
                temp.AddLeg(leg);
                // Origins are not stored; each leg starts at the previous leg's destination.
                if (prev != null) leg.Origin = prev.Destination;
                prev = leg;
                iter = iter + legLength;
            }
            // The leg at index 0 takes the last leg's destination as origin, closing the loop; a
            // one-leg plan gets its own destination as origin.
            temp.Legs[0].Origin = prev.Destination;
            return temp;
        }
        /// <summary>
        /// A sector record is its total size, then east-west and north-south cell coordinates as
        /// 16-bit values, then crossings until the size is used: a flightplan ID and entry and exit
        /// times, 8 bytes per crossing in FS9 and 12 in FSX. aiTimeLength is the offset of the exit
        /// time within a crossing, the 4-byte ID plus one time field.
        /// </summary>
        public Sector GetSectorFromBytes(byte[] buffer, int pointer)
        {
            int size = BitConverter.ToInt32(buffer, pointer);
            int crossLength = FlightSimVersion == FlightSimVersion.FS9 ? 8 : 12;
            int sectorMetadataLength = 8;
            int aiTimeLength = (FlightSimVersion == FlightSimVersion.FSX) ? 8 : 6;
            Sector temp = new Sector();
            temp.EWCoord = BitConverter.ToUInt16(buffer, pointer + 4);
            temp.NSCoord = BitConverter.ToUInt16(buffer, pointer + 6);
            var iter = pointer + sectorMetadataLength;
            while (iter < pointer + size)
            {
                var newSectorCrossing = new SectorCrossing();
                newSectorCrossing.Parent = temp;
                newSectorCrossing.EWCoord = temp.EWCoord;
                newSectorCrossing.NSCoord = temp.NSCoord;
                int flightplanID = BitConverter.ToInt32(buffer, iter);
                // A crossing whose ID matches no read flightplan is still added, without a
                // ParentFlightplan.
                if (FlightplanIDs.ContainsKey(flightplanID))
                {
                    newSectorCrossing.ParentFlightplan =
                        FlightplanIDs[flightplanID];
                }
                newSectorCrossing.EntryTime = CalculateTimeFromAITime(buffer, iter + 4, FlightSimVersion);
                newSectorCrossing.ExitTime = CalculateTimeFromAITime(buffer, iter + aiTimeLength, FlightSimVersion);
                temp.Crossings.Add(newSectorCrossing);
                iter += crossLength;
            }
            return temp;

        }
        /// <summary>
        /// offset is the width of one packed time, 2 bytes in FS9 and 4 in FSX, so departure is at
        /// 0, arrival at offset, the 4-byte destination at twice offset and the packed flag word
        /// right after it. Both times use the plan's repeat period.
        /// </summary>
        public TTools.Leg GetLegFromBytes(byte[] buffer, int pointer, Enums.RepeatPeriod period)
        {
            TTools.Leg leg = new TTools.Leg();
            int offset = FlightSimVersion == FlightSimVersion.FS9 ? 2 : 4;
            leg.DepartureTime = new TTools.TimeString()
            {
                FlightSim = FlightSimVersion,
                RepeatEvery = period,
                TotalSeconds = CalculateTimeFromAITime(buffer, pointer, FlightSimVersion)
            };



            leg.ArrivalTime = new TTools.TimeString()
            {
                FlightSim = FlightSimVersion,
                RepeatEvery = period,
                TotalSeconds = CalculateTimeFromAITime(buffer, pointer + offset, FlightSimVersion)
            };

            leg.Destination = ReadString(buffer, pointer + (offset * 2), 4);
            // Flag word bits: 0-9 flight level, 10-23 flight number, 24 use-flight-number, 25
            // touch-and-goes, matching PackLastLegField; 18041182 decodes to level 350, number
            // 1234, with the flight number flag set.
            leg.FlightLevel = BitConverter.ToInt32(buffer, pointer + (offset * 2) + 4) & 0x3FF;
            leg.FlightNumber = BitConverter.ToInt32(buffer, pointer + (offset * 2) + 4) >> 10 & 0x3FFF;
            leg.UseFlightNumber = (BitConverter.ToInt32(buffer, pointer + (offset * 2) + 4) >> 24 & 0x1) == 1;
            leg.DoTNGs = (BitConverter.ToInt32(buffer, pointer + (offset * 2) + 4) >> 25) == 1;
            return leg;
        }

        /// <summary>
        /// Returns numberOfBits bits starting at bit position; ReadBits(0x16, 4, 4) gives 1.
        /// </summary>
        public static int ReadBits(int input, int position, int numberOfBits)
        {
            // Shift by position, mask out for length
            int mask = (int)System.Math.Pow(2, numberOfBits) - 1;
            return (input >> position) & mask;
        }

        public static byte[] ReadMSAfile()
        {
            return Resources.msa;
        }

        /// <summary>
        /// Decodes length bytes as UTF-8 and drops every null character, so a 4-byte field holding
        /// "ABC" and a null returns "ABC".
        /// </summary>
        public static string ReadString(byte[] buffer, int pointer, int length)
        {
            return System.Text.Encoding.UTF8.GetString(buffer, pointer, length).Replace("\0", "");
        }

        /// <summary>
        /// The resource is read as a grid of 16-bit values, one per whole-degree cell, in rows of
        /// 360 longitudes starting at latitude -90 and longitude -180. Latitude 51.5 and longitude
        /// -0.4 give row 141, column 179, cell 141*360+179 = 50939, read at byte 101878. For valid
        /// coordinates the sums are non-negative, so the int casts act as floor.
        /// </summary>
        public static int CalculateMSA(double latitude, double longitude)
        {
            int i = ((int)(latitude + 90)) * 360;
            int j = ((int)(longitude + 180));
            int k = i + j;

            return BitConverter.ToUInt16(Resources.msa, k * 2);
        }
        #endregion

        #region Writer Methods
        /// <summary>
        /// Writes the header values IsTrafficFile checks at offsets 0, 2, 6 and 118, plus values at
        /// 10 and 46; seeking past the current end is allowed because the stream zero-fills the
        /// gap. The last write at 167 extends the stream through the header before the descriptors
        /// go in at 168.
        /// </summary>
        public void WriteFileHeader()
        {
            myBinWriter.Write((ushort)1);
            myBinWriter.Write(10001750);
            myBinWriter.Write(-10001750);
            myBinWriter.Write(-1);
            myBinWriter.Seek(46, SeekOrigin.Begin);
            myBinWriter.Write(168);
            myBinWriter.Seek(118, SeekOrigin.Begin);
            myBinWriter.Write((uint)2271560481);
            myBinWriter.Seek(167, SeekOrigin.Begin);
            myBinWriter.Write(0);
        }
        /// <summary>
        /// Writes four 20-byte descriptors at 172, 192, 212 and 232, so the block ends at 252,
        /// where SetupDatabasePointers places the airport section. Airports get record size 16; the
        /// others are written with size 0.
        /// </summary>
        public void WriteDatabaseDescriptors()
        {
            myBinWriter.Seek(168, SeekOrigin.Begin);
            myBinWriter.Write(4);

            WriteDatabaseDescriptor(172, Airports.Count, 16, 1, myAirportDatabasePointer);

            WriteDatabaseDescriptor(192, Aircraft.Count, 0, 2, myAircraftDatabasePointer);

            WriteDatabaseDescriptor(212, Flightplans.Count, 0, FlightSimVersion == FlightSimVersion.FS9 ? 3 : 5,
                myFlightplansDatabasePointer);

            WriteDatabaseDescriptor(232, Sectors.Count, 0, FlightSimVersion == FlightSimVersion.FS9 ? 4 : 6,
                myTrafficSectorDatabasePointer);

        }
        /// <summary>
        /// Field order matches what ReadHeaders reads: count, record size, a constant 1, type ID,
        /// section offset.
        /// </summary>
        public void WriteDatabaseDescriptor(int offset, int count, int size, int id, int pointer)
        {
            myBinWriter.Seek(offset, SeekOrigin.Begin);
            myBinWriter.Write((uint)count);
            myBinWriter.Write((uint)size); //record size
            myBinWriter.Write(1u);
            myBinWriter.Write((uint)id); //id
            myBinWriter.Write((uint)pointer); //pointer
        }
        /// <summary>
        /// The index of 8-byte entries comes first, then the 16-byte records, so record i starts
        /// after all entries; with 3 airports at 252, entries fill 252-275 and records start at
        /// 276, 292 and 308, 72 bytes as CalculateAirportDatabaseLength expects. Entries and
        /// records both begin with the ID characters, which must come to 4 bytes for the pointer to
        /// land at entry offset 4.
        /// </summary>
        public void WriteAirports()
        {
            int totalOffset = Airports.Count * 8;
            for (int i = 0; i < Airports.Count; i++)
            {
                int recordStart = (i * 16) + myAirportDatabasePointer + totalOffset;
                myBinWriter.Seek(myAirportDatabasePointer + (i * 8), SeekOrigin.Begin);
                myBinWriter.Write(Airports[i].NullTerminatedID.ToCharArray());
                myBinWriter.Write(recordStart);
                myBinWriter.Seek(recordStart, SeekOrigin.Begin);
                myBinWriter.Write(Airports[i].NullTerminatedID.ToCharArray());
                myBinWriter.Write(GaltaRa.Utilities.General.Math.LatitudeDegreesToPsuedoDegrees(Airports[i].Latitude.Value));
                myBinWriter.Write(GaltaRa.Utilities.General.Math.LongitudeDegreesToPsuedoDegrees(Airports[i].Longitude.Value));
                myBinWriter.Write((int)System.Math.Round(Airports[i].Elevation * Constants.FEET_2_METER));
            }
        }
        /// <summary>
        /// Records vary in length, so recordStart advances by each record's length after writing
        /// it; titles of 4 and 6 characters give records of 15 and 17 bytes, the second starting 15
        /// bytes after the first. Under AIFP the speed is halved and then truncated to ushort, so
        /// 451 is stored as 225.
        /// </summary>
        public void WriteAircraft()
        {
            int totalOffset = Aircraft.Count * 8;
            int length = 0;
            int recordStart = myAircraftDatabasePointer + totalOffset + length;
            for (int i = 0; i < Aircraft.Count; i++)
            {
                myBinWriter.Seek(myAircraftDatabasePointer + (i * 8), SeekOrigin.Begin);
                myBinWriter.Write(Aircraft[i].Index - 1);
                myBinWriter.Write(recordStart);
                myBinWriter.Seek(recordStart, SeekOrigin.Begin);
                length = Aircraft[i].Title.Length + 11;
                myBinWriter.Write(length);
                myBinWriter.Write(Aircraft[i].Index - 1);
                double speed = UseBlockSpeed ? Aircraft[i].BlockSpeed : Aircraft[i].CruiseSpeed;
                if (CompileForAIFP)
                    myBinWriter.Write((ushort)(speed / 2));
                else
                    myBinWriter.Write((ushort)speed);
                myBinWriter.Write(Aircraft[i].Title.Replace("\"", "").ToCharArray());
                myBinWriter.Write('\0');
                recordStart += length;

            }
        }
        /// <summary>
        /// totalOffset starts just past the index and advances by 22 for each plan header and by
        /// the leg length for each leg, tracking the stream position so the next index entry points
        /// at the next record. The stored size is 22 plus the leg count times 12 for FS9 or 16 for
        /// FSX.
        /// </summary>
        public void WriteFlightplans()
        {
            int totalOffset = myFlightplansDatabasePointer + Flightplans.Count * 8;
            int legLength = FlightSimVersion == FlightSimVersion.FS9 ? 12 : 16;
            int flightplanMetadataLength = 22;
            for (int i = 0; i < Flightplans.Count; i++)
            {
                myBinWriter.Seek(myFlightplansDatabasePointer + (i * 8), SeekOrigin.Begin);
                myBinWriter.Write(Flightplans[i].ID);
                myBinWriter.Write(totalOffset);

                myBinWriter.Seek(totalOffset, SeekOrigin.Begin);
                myBinWriter.Write((uint)(flightplanMetadataLength + Flightplans[i].Legs.Count * legLength));
                myBinWriter.Write(Flightplans[i].ID);
                myBinWriter.Write((uint)(Flightplans[i].Index - 1));
                myBinWriter.Write(Flightplans[i].TailNumber.PadRight(8, '\0').ToCharArray());
                myBinWriter.Write((byte)Flightplans[i].TrafficDensity);
                myBinWriter.Write(PackLastFlightplanField(Flightplans[i].RepeatEvery, Flightplans[i].FlightRules));

                totalOffset += flightplanMetadataLength;

                // Sorts the plan's own Legs list in place before writing.
                Flightplans[i].Legs.Sort();
                for (int j = 0; j < Flightplans[i].Legs.Count; j++)
                {
                    var currentLeg = Flightplans[i].Legs[j];
                    // write leg to binary
                    if (FlightSimVersion == FlightSimVersion.FS9)
                    {
                        // FS9 packs each time into 16 bits and FSX into 32, both using the plan's
                        // repeat period.
                        myBinWriter.Write(CalculateAITime(currentLeg.DepartureTime.TotalSeconds,
                            (int)Flightplans[i].RepeatEvery));
                        myBinWriter.Write(CalculateAITime(currentLeg.ArrivalTime.TotalSeconds,
                            (int)Flightplans[i].RepeatEvery));
                    }
                    else
                    {
                        myBinWriter.Write(CalculateAITimeFSX(currentLeg.DepartureTime.TotalSeconds,
                            (int)Flightplans[i].RepeatEvery));
                        myBinWriter.Write(CalculateAITimeFSX(currentLeg.ArrivalTime.TotalSeconds,
                            (int)Flightplans[i].RepeatEvery));
                    }

                    // write Destination
                    myBinWriter.Write(currentLeg.NullTerminatedDestination.ToCharArray());
                    myBinWriter.Write(PackLastLegField(currentLeg.FlightLevel, currentLeg.FlightNumber,
                        currentLeg.DoTNGs, currentLeg.UseFlightNumber));
                    totalOffset += legLength;

                }

            }
        }
        /// <summary>
        /// Each index entry holds the two coordinates and the record offset; each record holds its
        /// size, the coordinates and the sorted crossings, so an FS9 sector with 2 crossings has
        /// size 8 + 2*8 = 24. Crossings are written with their ParentFlightplan's ID, already
        /// renumbered by SetupFlightPlanIDs, and with each crossing's own repeat period.
        /// </summary>
        public void WriteTrafficSectors()
        {
            int totalOffset = myTrafficSectorDatabasePointer + Sectors.Count * 8;
            int crossSize = FlightSimVersion == FlightSimVersion.FS9 ? 8 : 12;
            int sectorMetadataSize = 8;
            for (int i = 0; i < Sectors.Count; i++)
            {
                var currentSector = Sectors[i];

                myBinWriter.Seek(myTrafficSectorDatabasePointer + (i * 8), SeekOrigin.Begin);
                myBinWriter.Write(currentSector.EWCoord);
                myBinWriter.Write(currentSector.NSCoord);
                myBinWriter.Write(totalOffset);

                myBinWriter.Seek(totalOffset, SeekOrigin.Begin);
                myBinWriter.Write(sectorMetadataSize + currentSector.Crossings.Count * crossSize);
                myBinWriter.Write(currentSector.EWCoord);
                myBinWriter.Write(currentSector.NSCoord);

                totalOffset += sectorMetadataSize;
                currentSector.Crossings.Sort();
                for (int j = 0; j < currentSector.Crossings.Count; j++)
                {
                    var currentCross = currentSector.Crossings[j];
                    myBinWriter.Write(currentCross.ParentFlightplan.ID);
                    if (FlightSimVersion == FlightSimVersion.FS9)
                    {
                        myBinWriter.Write(CalculateAITime(currentCross.EntryTime, (int)currentCross.RepeatPeriod));
                        myBinWriter.Write(CalculateAITime(currentCross.ExitTime, (int)currentCross.RepeatPeriod));
                    }
                    else
                    {
                        myBinWriter.Write(CalculateAITimeFSX(currentCross.EntryTime, (int)currentCross.RepeatPeriod));
                        myBinWriter.Write(CalculateAITimeFSX(currentCross.ExitTime, (int)currentCross.RepeatPeriod));
                    }
                    totalOffset += crossSize;
                }
            }
        }

        /// <summary>
        /// Sections are laid out back to back after the descriptor block at 252, each start being
        /// the previous start plus that section's computed length; 3 airports take 72 bytes, so
        /// aircraft start at 324. The sector section comes last, so its length is not needed here.
        /// The lengths must equal what the Write methods emit, or sections overlap or leave gaps.
        /// </summary>
        public void SetupDatabasePointers()
        {
            var aircraftLength = CalculateAircraftDatabaseLength();
            var airportLength = CalculateAirportDatabaseLength();
            var flightplanLength = CalculateFlightplansDatabaseLength();

            myAirportDatabasePointer = 252;
            myAircraftDatabasePointer = myAirportDatabasePointer + airportLength;
            myFlightplansDatabasePointer = myAircraftDatabasePointer + aircraftLength;
            myTrafficSectorDatabasePointer = myFlightplansDatabasePointer + flightplanLength;


        }

        /// <summary>
        /// Gives the sorted plans consecutive negative IDs ending at -2; with 3 plans they become
        /// -4, -3 and -2. Previous IDs are overwritten, and sector crossing keys and written
        /// crossings use the new values.
        /// </summary>
        public void SetupFlightPlanIDs()
        {
            int nextValidID = -1 - Flightplans.Count;
            for (int i = 0; i < Flightplans.Count; i++)
            {
                Flightplans[i].ID = nextValidID++;
            }
        }
        /// <summary>
        /// Groups every plan's crossings into one Sector per coordinate pair, keyed by a name such
        /// as U12_V34, and sets each kept crossing's Parent. A crossing that repeats an earlier
        /// one's coordinates, plan ID, entry and exit time is dropped; SectorHash records the keys
        /// seen and is not cleared here.
        /// </summary>
        public void SetupSectors()
        {
            Dictionary<string, Sector> sectors = new Dictionary<string, Sector>();
            for (int i = 0; i < Flightplans.Count; i++)
            {
                var flightplan = Flightplans[i];
                foreach (var crossing in flightplan.SectorCrossings)
                {
                    var name = "U" + crossing.EWCoord + "_V" + crossing.NSCoord;
                    var keyName = String.Join("_", crossing.EWCoord, crossing.NSCoord, crossing.ParentFlightplan.ID,
                        crossing.EntryTime, crossing.ExitTime);
                    if (!sectors.ContainsKey(name))
                    {
                        var sector = new Sector()
                        {
                            EWCoord = crossing.EWCoord,
                            NSCoord = crossing.NSCoord
                        };
                        sectors.Add(name, sector);
                    }
                    if (!SectorHash.Contains(keyName))
                    {
                        sectors[name].Crossings.Add(crossing);
                        crossing.Parent = sectors[name];
                        SectorHash.Add(keyName);
                    }
                }
            }
            Sectors.AddRange(sectors.Values);
            Sectors.Sort();
        }
        private int CalculateAirportDatabaseLength()
        {
            return 24 * Airports.Count;
        }
        /// <summary>
        /// Each aircraft needs an 8-byte index entry plus a record of title length plus 11 bytes,
        /// the same amount WriteAircraft advances by; titles of 4 and 6 characters give 16 + 15 +
        /// 17 = 48.
        /// </summary>
        private int CalculateAircraftDatabaseLength()
        {
            int metadataLength = 8 * Aircraft.Count;
            int namesLength = 0;
            for (int i = 0; i < Aircraft.Count; i++)
            {
                namesLength += Aircraft[i].Title.Length + 11;
            }
            return metadataLength + namesLength;
        }
        /// <summary>
        /// Index entries plus 22-byte plan headers plus all legs; 2 FS9 plans with 5 legs in total
        /// take 16 + 44 + 60 = 120 bytes.
        /// </summary>
        private int CalculateFlightplansDatabaseLength()
        {
            var legCount = GetLegCount();
            int count = Flightplans.Count;
            int legLength = FlightSimVersion == FlightSimVersion.FS9 ? 12 : 16;
            int pointerSize = count * 8;
            int flightplanMetadataLength = 22;
            return legLength * legCount + count * flightplanMetadataLength + pointerSize;
        }
        private int CalculateSectorsDatabaseLength()
        {
            int crossCount = GetSectorCrossingCount();
            int aiTimeLength = FlightSimVersion == FlightSimVersion.FS9 ? 2 : 4;
            int sectorSizing = 0;
            return (4 + aiTimeLength + aiTimeLength) * crossCount + sectorSizing * 8;

        }

        /// <summary>
        /// The top bits select the repeat period (3 bits in FS9, 8 in FSX), and the low 13 or 24
        /// bits give the time as a fraction of that period in units of 1/8192 or 1/16777216. The
        /// result is that fraction of Constants.RepeatTime for the period, rounded; an FS9 value of
        /// 53248 has period 6 and fraction 4096, giving half of RepeatTime[6]. Any other version
        /// gives 0.
        /// </summary>
        public static int CalculateTimeFromAITime(byte[] buffer, int pointer, FlightSimVersion version)
        {
            int time = 0;
            long aiTime = 0;
            double realTime = 0;
            switch (version)
            {
                case FlightSimVersion.FS9:
                    {
                        time = BitConverter.ToUInt16(buffer, pointer) >> 13;
                        aiTime = BitConverter.ToUInt16(buffer, pointer) & 8191;
                        realTime = 8192;
                        break;
                    }
                case FlightSimVersion.FSX:
                    {
                        time = BitConverter.ToInt32(buffer, pointer) >> 24;
                        aiTime = BitConverter.ToUInt32(buffer, pointer) & 16777215;
                        realTime = 16777216;
                        break;
                    }
                default:
                    return 0;
            }
            return (int)System.Math.Round((double)aiTime * (double)Constants.RepeatTime[time] / realTime, 0);
        }
        /// <summary>
        /// Inverse of the FS9 decode: the time is scaled to 1/8192 of the period and masked to 13
        /// bits, so a full period or more wraps around, and the period index goes in the top 3
        /// bits. Half a ONE_DAY period encodes as 4096 + (6 &lt;&lt; 13) = 53248.
        /// </summary>
        public static ushort CalculateAITime(double time, int TimePeriod)
        {
            int realTime = Constants.RepeatTime[TimePeriod];
            ushort shiftedTime = (ushort)(TimePeriod << 13);
            return (ushort)((ushort)((uint)((time * 8192) / realTime) & 8191) + shiftedTime);
        }
        /// <summary>
        /// Same scheme with 24 bits of fraction and the period index in the top 8 bits; half a
        /// ONE_DAY period gives 8388608 + (6 &lt;&lt; 24) = 109051904.
        /// </summary>
        public static uint CalculateAITimeFSX(double time, int TimePeriod)
        {
            int realTime = Constants.RepeatTime[TimePeriod];
            uint shiftedTime = (uint)(TimePeriod << 24);
            return ((uint)((time * 16777216) / realTime) & 16777215) + shiftedTime;
        }
        private int GetLegCount()
        {
            int legCount = 0;
            for (int i = 0; i < Flightplans.Count; i++)
            {
                legCount += Flightplans[i].Legs.Count;
            }
            return legCount;
        }
        private int GetSectorCrossingCount()
        {

            int crossCount = 0;
            for (int i = 0; i < Flightplans.Count; i++)
            {
                crossCount += Flightplans[i].Legs.Count;
            }
            return crossCount;
        }
        /// <summary>
        /// Low nibble repeat period, high nibble flight rules; IFR with ONE_DAY gives 6 | 16 = 22.
        /// </summary>
        private byte PackLastFlightplanField(Enums.RepeatPeriod repeatPeriod, Enums.FlightRules flightRules)
        {
            return (byte)((int)repeatPeriod | ((int)flightRules << 4));
        }
        /// <summary>
        /// Fields are added, not OR-ed, so each must fit its bit range (flight level below 1024,
        /// flight number below 16384) or it spills into the next field.
        /// </summary>
        private uint PackLastLegField(int flightLevel, int flightNumber, bool doTouchAndGoes, bool useFlightNumber)
        {
            return (uint)(flightLevel +
                           (doTouchAndGoes ? 1 << 25 : 0) +
                           (useFlightNumber ? 1 << 24 : 0) +
                           (flightNumber << 10));
        }
        private Sector GetSector(UInt16 EWCoord, UInt16 NSCoord)
        {
            for (int i = 0; i < Sectors.Count; i++)
            {
                if (Sectors[i].EWCoord == EWCoord && Sectors[i].NSCoord == NSCoord)
                {
                    return Sectors[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Copies the entire in-memory image to Filename, replacing any existing file; with no
        /// filename nothing is written.
        /// </summary>
        public void WriteFile()
        {
            if (Filename != null)
            {
                var newFile = new FileStream(Filename, FileMode.Create, FileAccess.Write);
                myStream.WriteTo(newFile);
                newFile.Close();
            }
        }
        #endregion
    }
    #region Enums
    /// <summary>
    /// Picks record sizes and the descriptor type IDs written, and is set from the descriptor types
    /// read.
    /// </summary>
    public enum FlightSimVersion { FS9, FSX }
    #endregion
}
