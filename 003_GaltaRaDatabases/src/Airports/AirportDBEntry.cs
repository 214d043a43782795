/*
 * Holds one airport record from a delimited text or XML database, adding identifier codes, place
 * names, time-zone offsets and taxi times to the coordinates kept by the Location base class. Each
 * static Parse overload builds a fresh entry and hands each raw column or child element to the
 * matching Parse* method, which validates it and stores it in the backing field. Bad values are
 * appended to Errors rather than thrown, and parsing continues, so callers must check Errors to
 * know whether the entry is complete; failed fields keep their defaults. ToCsvString and
 * ToXmlString write the values back out, converting stored meters and seconds back to feet, hours
 * and minutes so the output can be parsed again.
 */
#region Using Statements

using GaltaRa.Databases.General;
using GaltaRa.Databases.Properties;
using GaltaRa.Databases.Transport;
using GaltaRa.Utilities.General;
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Globalization;

#endregion //Using Statements

namespace GaltaRa.Databases.Airports
{
    /// <summary>
    /// Contains data related to an airport.
    /// </summary>
    /// <remarks>
    /// Object that holds a single entry of the airport database.
    /// </remarks>
    public class AirportDBEntry : Location, INotifyPropertyChanged, IDatabaseEntry
    {
        #region Fields
        #endregion //Fields

        #region Constants
        /// <summary>
        /// The total number of columns in the table.
        /// </summary>
        public const int Columns = 19;

        /// <summary>
        /// Zero-based positions of each field in a split text line; Parse(string, int), ToCsvString
        /// and GetColumnHeaders all use this same order, so the three must change together.
        /// </summary>
        public const int ColumnID = 0;

        public const int ColumnICAO = 1;

        public const int ColumnIATA = 2;

        public const int ColumnFAA = 3;

        public const int ColumnFS9 = 4;

        public const int ColumnFSX = 5;

        public const int ColumnP3DV5 = 6;

        public const int ColumnCountry = 7;

        public const int ColumnState = 8;

        public const int ColumnCity = 9;

        public const int ColumnName = 10;

        public const int ColumnLatitude = 11;

        public const int ColumnLongitude = 12;

        public const int ColumnElevation = 13;

        public const int ColumnZuluOffset = 14;

        public const int ColumnDaylightOffset = 15;

        public const int ColumnDaylightID = 16;

        public const int ColumnTaxiOutTime = 17;

        public const int ColumnTaxiInTime = 18;
        #endregion //Constants

        #region Properties
        private string _ID;
        /// <summary>
        /// Every setter below follows one pattern: capture the old value, assign the new one, raise
        /// the per-property change event, then raise PropertyChanged. Both events fire even when
        /// the new value equals the old one, and the Parse* methods write the backing fields
        /// directly, so loading data raises no events.
        /// </summary>
        public string ID
        {
            get => _ID;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ID";
                e.NewValue = value;
                e.OldValue = _ID;
                _ID = value;
                OnIDChanged(e);
                NotifyPropertyChanged(nameof(ID));
            }
        }

        private string _ICAO;
        public string ICAO
        {
            get => _ICAO;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ICAO";
                e.NewValue = value;
                e.OldValue = _ICAO;
                _ICAO = value;
                OnICAOChanged(e);
                NotifyPropertyChanged(nameof(ICAO));
            }
        }

        private string _IATA;
        public string IATA
        {
            get => _IATA;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "IATA";
                e.NewValue = value;
                e.OldValue = _IATA;
                _IATA = value;
                OnIATAChanged(e);
                NotifyPropertyChanged(nameof(IATA));
            }
        }

        private string _FAA;
        public string FAA
        {
            get => _FAA;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "FAA";
                e.NewValue = value;
                e.OldValue = _FAA;
                _FAA = value;
                OnFAAChanged(e);
                NotifyPropertyChanged(nameof(FAA));
            }
        }

        private string _FS9;
        public string FS9
        {
            get => _FS9;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "FS9";
                e.NewValue = value;
                e.OldValue = _FS9;
                _FS9 = value;
                OnFS9Changed(e);
                NotifyPropertyChanged(nameof(FS9));
            }
        }

        private string _FSX;
        public string FSX
        {
            get => _FSX;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "FSX";
                e.NewValue = value;
                e.OldValue = _FSX;
                _FSX = value;
                OnFSXChanged(e);
                NotifyPropertyChanged(nameof(FSX));
            }
        }

        private string _P3DV5;
        public string P3DV5
        {
            get => _P3DV5;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "P3DV5";
                e.NewValue = value;
                e.OldValue = _P3DV5;
                _P3DV5 = value;
                OnP3DV5Changed(e);
                NotifyPropertyChanged(nameof(P3DV5));
            }
        }

        private string _Country;
        public string Country
        {
            get => _Country;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Country";
                e.NewValue = value;
                e.OldValue = _Country;
                _Country = value;
                OnCountryChanged(e);
                NotifyPropertyChanged(nameof(Country));
            }
        }

        private string _State;
        public string State
        {
            get => _State;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "State";
                e.NewValue = value;
                e.OldValue = _State;
                _State = value;
                OnStateChanged(e);
                NotifyPropertyChanged(nameof(State));
            }
        }

        private string _City;
        public string City
        {
            get => _City;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "City";
                e.NewValue = value;
                e.OldValue = _City;
                _City = value;
                OnCityChanged(e);
                NotifyPropertyChanged(nameof(City));
            }
        }

        private string _Name;
        public string Name
        {
            get => _Name;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Name";
                e.NewValue = value;
                e.OldValue = _Name;
                _Name = value;
                OnNameChanged(e);
                NotifyPropertyChanged(nameof(Name));
            }
        }

        private int _ZuluOffset;
        /// <summary>
        /// Stored in seconds, not hours: ParseZuluOffset multiplies the file's hour value by 3600,
        /// and the writers divide by 3600.0.
        /// </summary>
        public int ZuluOffset
        {
            get => _ZuluOffset;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ZuluOffset";
                e.NewValue = value;
                e.OldValue = _ZuluOffset;
                _ZuluOffset = value;
                OnZuluOffsetChanged(e);
                NotifyPropertyChanged(nameof(ZuluOffset));
            }
        }

        private int _DaylightOffset;
        public int DaylightOffset
        {
            get => _DaylightOffset;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "DaylightOffset";
                e.NewValue = value;
                e.OldValue = _DaylightOffset;
                _DaylightOffset = value;
                OnDaylightOffsetChanged(e);
                NotifyPropertyChanged(nameof(DaylightOffset));
            }
        }

        private string _DaylightZoneID;
        public string DaylightZoneID
        {
            get => _DaylightZoneID;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "DaylightZoneID";
                e.NewValue = value;
                e.OldValue = _DaylightZoneID;
                _DaylightZoneID = value;
                OnDaylightZoneIDChanged(e);
                NotifyPropertyChanged(nameof(DaylightZoneID));
            }
        }

        private int _TaxiOutTime;
        /// <summary>
        /// Stored in seconds; ParseTaxiOutTime multiplies the file's minute count by 60, and the
        /// writers divide by 60 to restore minutes.
        /// </summary>
        public int TaxiOutTime
        {
            get => _TaxiOutTime;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "TaxiOutTime";
                e.NewValue = value;
                e.OldValue = _TaxiOutTime;
                _TaxiOutTime = value;
                OnTaxiOutTimeChanged(e);
                NotifyPropertyChanged(nameof(TaxiOutTime));
            }
        }

        private int _TaxiInTime;
        public int TaxiInTime
        {
            get => _TaxiInTime;
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "TaxiInTime";
                e.NewValue = value;
                e.OldValue = _TaxiInTime;
                _TaxiInTime = value;
                OnTaxiInTimeChanged(e);
                NotifyPropertyChanged(nameof(TaxiInTime));
            }
        }

        private AirportTimeZone _TimeZone;
        /// <summary>
        /// Unlike the other properties, this setter only assigns and raises no change event; no
        /// Parse* method or writer in this class reads or sets it.
        /// </summary>
        public AirportTimeZone TimeZone
        {
            get => _TimeZone;
            set
            {
                _TimeZone = value;
            }
        }

        /// <summary>
        /// Collects every parse and format problem found while building this entry; an empty list
        /// after parsing means every field was accepted.
        /// </summary>
        public List<DatabaseError> Errors { get; set; }

        #endregion //Properties
        #region Events
        /// <summary>
        /// Per-property change events raised by the matching On*Changed methods with the old and
        /// new value; being private, they can only be subscribed from inside this class.
        /// </summary>
        private event EventHandler<ChangeEventArgs> IDChanged;
        private event EventHandler<ChangeEventArgs> ICAOChanged;
        private event EventHandler<ChangeEventArgs> IATAChanged;
        private event EventHandler<ChangeEventArgs> FAAChanged;
        private event EventHandler<ChangeEventArgs> FS9Changed;
        private event EventHandler<ChangeEventArgs> FSXChanged;
        private event EventHandler<ChangeEventArgs> P3DV5Changed;
        private event EventHandler<ChangeEventArgs> CountryChanged;
        private event EventHandler<ChangeEventArgs> StateChanged;
        private event EventHandler<ChangeEventArgs> CityChanged;
        private event EventHandler<ChangeEventArgs> NameChanged;
        private event EventHandler<ChangeEventArgs> ZuluOffsetChanged;
        private event EventHandler<ChangeEventArgs> DaylightOffsetChanged;
        private event EventHandler<ChangeEventArgs> DaylightZoneIDChanged;
        private event EventHandler<ChangeEventArgs> TaxiOutTimeChanged;
        private event EventHandler<ChangeEventArgs> TaxiInTimeChanged;

        /// <summary>
        /// Raised by NotifyPropertyChanged after every property setter call, for data-binding
        /// consumers through INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //Events

        #region Constructor
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public AirportDBEntry()
        {
            // String fields start as empty strings rather than null, so the fallbacks in
            // GetCodeForFS9 and GetCodeForFSX can test against "" and the Replace calls in
            // ToXmlString have a value to work on.
            Errors = new List<DatabaseError>();
            _ID = "";
            _ICAO = "";
            _IATA = "";
            _FAA = "";
            _FS9 = "";
            _FSX = "";
            _P3DV5 = "";
            _Country = "";
            _State = "";
            _City = "";
            _Name = "";
            _DaylightZoneID = "";
        }
        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Splits one text line into columns and parses each into a new entry. Line-level problems
        /// (wrong column count) add one error with no column set and skip all field parsing, so the
        /// returned entry then holds only defaults. lineNumber is only copied into error records.
        /// </summary>
        public static AirportDBEntry Parse(string input, int lineNumber)
        {
            AirportDBEntry entry = new AirportDBEntry();

            // Splits on every character of the separator string, so a multi-character separator
            // acts as a set of alternative delimiters.
            string[] segments = input.Split(Resources.DatabaseSeparator.ToCharArray());

            // A single error object is prepared up front and only added when the column count is
            // rejected; it records the whole line as its message.
            DatabaseError e = new DatabaseError();
            e.Type = DatabaseErrorType.PARSE;
            e.Row = lineNumber;
            e.Message = input;

            // The check accepts 18 or 19 segments: more than 19 is TOO_MANY_COLUMNS, fewer than 18
            // is TOO_FEW_COLUMNS. So a line may leave off the final taxi-in column.
            if (segments.Length > Columns)
            {
                e.Code = DatabaseErrorCode.TOO_MANY_COLUMNS;
                entry.Errors.Add(e);
            }
            else if (segments.Length < ColumnTaxiInTime)
            {
                e.Code = DatabaseErrorCode.TOO_FEW_COLUMNS;
                entry.Errors.Add(e);
            }
            else
            {
                // Each field is parsed independently; a failure in one adds its own error and does
                // not stop the remaining columns from being read.
                entry.ParseID(segments[ColumnID], lineNumber, ColumnID);
                entry.ParseICAO(segments[ColumnICAO], lineNumber, ColumnICAO);
                entry.ParseIATA(segments[ColumnIATA], lineNumber, ColumnIATA);
                entry.ParseFAA(segments[ColumnFAA], lineNumber, ColumnFAA);
                entry.ParseFS9(segments[ColumnFS9], lineNumber, ColumnFS9);
                entry.ParseFSX(segments[ColumnFSX], lineNumber, ColumnFSX);
                entry.ParseP3DV5(segments[ColumnP3DV5], lineNumber, ColumnP3DV5);
                entry.ParseCountry(segments[ColumnCountry], lineNumber, ColumnCountry);
                entry.ParseState(segments[ColumnState], lineNumber, ColumnState);
                entry.ParseCity(segments[ColumnCity], lineNumber, ColumnCity);
                entry.ParseName(segments[ColumnName], lineNumber, ColumnName);
                entry.ParseLatitude(segments[ColumnLatitude], lineNumber, ColumnLatitude);
                entry.ParseLongitude(segments[ColumnLongitude], lineNumber, ColumnLongitude);
                entry.ParseHeight(segments[ColumnElevation], lineNumber, ColumnElevation);
                entry.ParseZuluOffset(segments[ColumnZuluOffset], lineNumber, ColumnZuluOffset);
                entry.ParseDaylightOffset(segments[ColumnDaylightOffset], lineNumber, ColumnDaylightOffset);
                // Guards against indexing past the end of the array; with 18 segments only the
                // taxi-in column is absent and TaxiInTime stays 0.
                if (ColumnDaylightID < segments.Length)
                {
                    entry.ParseDaylightZoneID(segments[ColumnDaylightID], lineNumber, ColumnDaylightID);
                }
                if (ColumnTaxiOutTime < segments.Length)
                {
                    entry.ParseTaxiOutTime(segments[ColumnTaxiOutTime], lineNumber, ColumnTaxiOutTime);
                }
                if (ColumnTaxiInTime < segments.Length)
                {
                    entry.ParseTaxiInTime(segments[ColumnTaxiInTime], lineNumber, ColumnTaxiInTime);
                }
            }

            return entry;
        }

        /// <summary>
        /// Builds an entry from the child elements of an XML node, matching element names
        /// case-insensitively. Unknown elements are ignored, missing ones leave defaults, and if an
        /// element repeats, the later one is applied afterwards: plain fields are overwritten,
        /// while an invalid repeat of a validated field adds an error and keeps the earlier value.
        /// </summary>
        public static AirportDBEntry Parse(XmlNode xmlNode)
        {
            AirportDBEntry entry = new AirportDBEntry();

            foreach(XmlNode node in xmlNode.ChildNodes)
            {
                // Names are lowercased so that the mixed-case names written by ToXmlString, such
                // as "ZuluOffset" and "Height", match these lowercase cases.
                switch(node.Name.ToLower())
                {
                    case "id":
                        // XML input has no row or column, so -1 is passed for both and ends up in
                        // any error record.
                        entry.ParseID(node.InnerText, -1, -1);
                        break;
                    case "icao":
                        entry.ParseICAO(node.InnerText, -1, -1);
                        break;
                    case "iata":
                        entry.ParseIATA(node.InnerText, -1, -1);
                        break;
                    case "faa":
                        entry.ParseFAA(node.InnerText, -1, -1);
                        break;
                    case "fs9":
                        entry.ParseFS9(node.InnerText, -1, -1);
                        break;
                    case "fsx":
                        entry.ParseFSX(node.InnerText, -1, -1);
                        break;
                    case "p3dv5":
                        entry.ParseP3DV5(node.InnerText, -1, -1);
                        break;
                    case "country":
                        entry.ParseCountry(node.InnerText, -1, -1);
                        break;
                    case "state":
                        entry.ParseState(node.InnerText, -1, -1);
                        break;
                    case "city":
                        entry.ParseCity(node.InnerText, -1, -1);
                        break;
                    case "name":
                        entry.ParseName(node.InnerText, -1, -1);
                        break;
                    case "latitude":
                        entry.ParseLatitude(node.InnerText, -1, -1);
                        break;
                    case "longitude":
                        entry.ParseLongitude(node.InnerText, -1, -1);
                        break;
                    case "height":
                        entry.ParseHeight(node.InnerText, -1, -1);
                        break;
                    case "zuluoffset":
                        entry.ParseZuluOffset(node.InnerText, -1, -1);
                        break;
                    case "daylightoffset":
                        entry.ParseDaylightOffset(node.InnerText, -1, -1);
                        break;
                    case "daylightzoneid":
                        entry.ParseDaylightZoneID(node.InnerText, -1, -1);
                        break;
                    case "taxiouttime":
                        entry.ParseTaxiOutTime(node.InnerText, -1, -1);
                        break;
                    case "taxiintime":
                        entry.ParseTaxiInTime(node.InnerText, -1, -1);
                        break;
                }
            }

            return entry;
        }

        /// <summary>
        /// Raises IDChanged with the prepared arguments when it has subscribers; the other
        /// On*Changed methods below do the same for their own events and can be overridden by
        /// subclasses to react to a change.
        /// </summary>
        protected virtual void OnIDChanged(ChangeEventArgs e)
        {
            if (IDChanged != null)
                IDChanged?.Invoke(this, e);
        }

        protected virtual void OnICAOChanged(ChangeEventArgs e)
        {
            if (ICAOChanged != null)
                ICAOChanged?.Invoke(this, e);
        }

        protected virtual void OnIATAChanged(ChangeEventArgs e)
        {
            if (IATAChanged != null)
                IATAChanged?.Invoke(this, e);
        }

        protected virtual void OnFAAChanged(ChangeEventArgs e)
        {
            if (FAAChanged != null)
                FAAChanged?.Invoke(this, e);
        }

        protected virtual void OnFS9Changed(ChangeEventArgs e)
        {
            if (FS9Changed != null)
                FS9Changed?.Invoke(this, e);
        }

        protected virtual void OnFSXChanged(ChangeEventArgs e)
        {
            if (FSXChanged != null)
                FSXChanged?.Invoke(this, e);
        }

        protected virtual void OnP3DV5Changed(ChangeEventArgs e)
        {
            if (P3DV5Changed != null)
                P3DV5Changed?.Invoke(this, e);
        }

        protected virtual void OnCountryChanged(ChangeEventArgs e)
        {
            if (CountryChanged != null)
                CountryChanged?.Invoke(this, e);
        }

        protected virtual void OnStateChanged(ChangeEventArgs e)
        {
            if (StateChanged != null)
                StateChanged?.Invoke(this, e);
        }

        protected virtual void OnCityChanged(ChangeEventArgs e)
        {
            if (CityChanged != null)
                CityChanged?.Invoke(this, e);
        }

        protected virtual void OnNameChanged(ChangeEventArgs e)
        {
            if (NameChanged != null)
                NameChanged?.Invoke(this, e);
        }

        protected virtual void OnZuluOffsetChanged(ChangeEventArgs e)
        {
            if (ZuluOffsetChanged != null)
                ZuluOffsetChanged?.Invoke(this, e);
        }

        protected virtual void OnDaylightOffsetChanged(ChangeEventArgs e)
        {
            if (DaylightOffsetChanged != null)
                DaylightOffsetChanged?.Invoke(this, e);
        }

        protected virtual void OnDaylightZoneIDChanged(ChangeEventArgs e)
        {
            if (DaylightZoneIDChanged != null)
                DaylightZoneIDChanged?.Invoke(this, e);
        }

        protected virtual void OnTaxiOutTimeChanged(ChangeEventArgs e)
        {
            if (TaxiOutTimeChanged != null)
                TaxiOutTimeChanged?.Invoke(this, e);
        }

        protected virtual void OnTaxiInTimeChanged(ChangeEventArgs e)
        {
            if (TaxiInTimeChanged != null)
                TaxiInTimeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is given, but every
        /// setter in this class passes nameof explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Scans character by character and stops at the first hit; Char.IsNumber is true for any
        /// Unicode numeric character, not only ASCII 0-9. An empty string returns false.
        /// </summary>
        private static bool ContainsNumbers(string input)
        {
            for(int i = 0; i < input.Length; i++)
            {
                if (Char.IsNumber(input[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps value in an opening and closing tag named name, writing an empty element for a
        /// null value. The value is inserted as is, so any escaping must be done by the caller.
        /// </summary>
        private static string FormatXmlElementValue(string name, string value)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<");
            sb.Append(name);
            sb.Append(">");
            sb.Append(value == null ? "" : value);
            sb.Append("</");
            sb.Append(name);
            sb.Append(">");
            return sb.ToString();
        }

        /// <summary>
        /// Stores the value unchanged, with no checks; an empty ID is accepted.
        /// </summary>
        public void ParseID(string input, int row, int column)
        {
            _ID = input;
        }

        /// <summary>
        /// Accepts only exactly 4 characters with no numeric character, for example "ABCD"; "ABC",
        /// "ABCDE", "AB1D" and an empty string are all rejected, and on rejection _ICAO keeps its
        /// previous value.
        /// </summary>
        public void ParseICAO(string input, int row, int column)
        {
            if (input.Length < 4 || input.Length > 4 || ContainsNumbers(input))
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.ICAO_CODE_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
            else
            {
                _ICAO = input;
            }
        }

        /// <summary>
        /// Same rule as ParseICAO but with a length of exactly 3, for example "ABC" passes while
        /// "AB1" or "ABCD" add IATA_CODE_INVALID.
        /// </summary>
        public void ParseIATA(string input, int row, int column)
        {
            if (input.Length < 3 || input.Length > 3 || ContainsNumbers(input))
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.IATA_CODE_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
            else
            {
                _IATA = input;
            }
        }

        /// <summary>
        /// Accepts 3 or 4 characters of any kind, digits included; an empty column therefore adds
        /// FAA_CODE_INVALID rather than being treated as absent.
        /// </summary>
        public void ParseFAA(string input, int row, int column)
        {
            if (input.Length < 3 || input.Length > 4)
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.FAA_CODE_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
            else
            {
                _FAA = input;
            }
        }

        /// <summary>
        /// Same 3-to-4-character rule as ParseFAA, reporting FS9_ID_INVALID; an empty value fails
        /// and leaves _FS9 as it was, which GetCodeForFS9 and GetCodeForFSX rely on to fall back to
        /// another code.
        /// </summary>
        public void ParseFS9(string input, int row, int column)
        {
            if (input.Length < 3 || input.Length > 4)
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.FS9_ID_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
            else
            {
                _FS9 = input;
            }
        }

        /// <summary>
        /// Same 3-to-4-character rule, reporting FSX_ID_INVALID on failure.
        /// </summary>
        public void ParseFSX(string input, int row, int column)
        {
            if (input.Length < 3 || input.Length > 4)
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.FSX_ID_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
            else
            {
                _FSX = input;
            }
        }

        /// <summary>
        /// Same 3-to-4-character rule, reporting P3DV5_ID_INVALID on failure.
        /// </summary>
        public void ParseP3DV5(string input, int row, int column)
        {
            if (input.Length < 3 || input.Length > 4)
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.P3DV5_ID_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
            else
            {
                _P3DV5 = input;
            }
        }

        /// <summary>
        /// Country, State, City and Name are stored as given without validation; ToXmlString later
        /// escapes ampersands in these four.
        /// </summary>
        public void ParseCountry(string input, int row, int column)
        {
            _Country = input;
        }

        public void ParseState(string input, int row, int column)
        {
            _State = input;
        }

        public void ParseCity(string input, int row, int column)
        {
            _City = input;
        }

        public void ParseName(string input, int row, int column)
        {
            _Name = input;
        }

        /// <summary>
        /// Requires a decimal point with digits on both sides, so "45.5" and "-12.0" parse while
        /// "45", ".5" or "45." add LATITUDE_INVALID. A well-formed value outside -90 to 90 adds
        /// LATITUDE_OUT_OF_RANGE instead; only an accepted value reaches the base-class Latitude.
        /// </summary>
        public void ParseLatitude(string input, int row, int column)
        {
            DatabaseError e = new DatabaseError();
            e.Row = row;
            e.Column = column;
            e.Type = DatabaseErrorType.FORMAT;
            e.Message = input;
            if (Regex.IsMatch(input, @"^-?[0-9]+\.[0-9]+$"))
            {
                // The regex has already rejected anything but an optional minus, digits, one dot
                // and digits, so the parse here sees only that shape.
                double latitude = Misc.ParseDouble(input);
                if (latitude < -90 || latitude > 90)
                {
                    e.Code = DatabaseErrorCode.LATITUDE_OUT_OF_RANGE;
                    Errors.Add(e);
                }
                else
                {
                    Latitude = latitude;
                }
            }
            else
            {
                e.Code = DatabaseErrorCode.LATITUDE_INVALID;
                Errors.Add(e);
            }
        }

        /// <summary>
        /// Same decimal-point format rule as ParseLatitude, with an inclusive range of -180 to 180;
        /// for example "-179.5" is accepted and "180.1" adds LONGITUDE_OUT_OF_RANGE.
        /// </summary>
        public void ParseLongitude(string input, int row, int column)
        {
            DatabaseError e = new DatabaseError();
            e.Row = row;
            e.Column = column;
            e.Type = DatabaseErrorType.FORMAT;
            e.Message = input;
            if (Regex.IsMatch(input, @"^-?[0-9]+\.[0-9]+$"))
            {
                double longitude = Misc.ParseDouble(input);
                if (longitude < -180 || longitude > 180)
                {
                    e.Code = DatabaseErrorCode.LONGITUDE_OUT_OF_RANGE;
                    Errors.Add(e);
                }
                else
                {
                    Longitude = longitude;
                }
            }
            else
            {
                e.Code = DatabaseErrorCode.LONGITUDE_INVALID;
                Errors.Add(e);
            }
        }

        /// <summary>
        /// Reads elevation in feet and stores meters. Unlike the coordinates there is no regex, so
        /// any text Misc.TryParseDouble accepts is taken, for example "1000" becomes 304.8.
        /// </summary>
        public void ParseHeight(string input, int row, int column)
        {
            double height = 0;
            if (Misc.TryParseDouble(input, out height))
            {
                // 0.3048 meters per foot; ToCsvString and ToXmlString multiply by the reciprocal
                // 3.2808... to write feet again.
                height *= 0.3048;
                // The converted value must fit in the int range or ELEVATION_OUT_OF_RANGE is added
                // and Height is left untouched.
                if (int.MinValue <= height && height <= int.MaxValue)
                {
                    Height = height;
                }
                else
                {
                    DatabaseError e = new DatabaseError();
                    e.Row = row;
                    e.Column = column;
                    e.Type = DatabaseErrorType.FORMAT;
                    e.Code = DatabaseErrorCode.ELEVATION_OUT_OF_RANGE;
                    e.Message = input;
                    Errors.Add(e);
                }
            }
            else
            {
                DatabaseError e = new DatabaseError();
                e.Row = row;
                e.Column = column;
                e.Type = DatabaseErrorType.FORMAT;
                e.Code = DatabaseErrorCode.ELEVATION_INVALID;
                e.Message = input;
                Errors.Add(e);
            }
        }

        public void ParseZuluOffset(string input, int row, int column)
        {
            DatabaseError e = new DatabaseError();
            e.Row = row;
            e.Column = column;
            e.Type = DatabaseErrorType.FORMAT;
            e.Message = input;
            // The pattern accepts only a number, such as "-5.5", "1" or "14". The value is then
            // handed to Misc.ParseDouble.
            if (Regex.IsMatch(input, @"^-?\d+(\.\d+)?$"))
            {
                // Range check runs on the hour value, inclusive at both ends: -12 and 14 pass,
                // -12.5 or 14.5 add TIMEZONE_OUT_OF_RANGE.
                double d = Misc.ParseDouble(input);
                if (d < -12 || 14 < d)
                {
                    e.Code = DatabaseErrorCode.TIMEZONE_OUT_OF_RANGE;
                    Errors.Add(e);
                }
                else
                {
                    // Hours become seconds, with the cast truncating toward zero: "-5.5" gives
                    // -19800 and "5.75" gives 20700.
                    _ZuluOffset = (int)(d * 3600);
                }
            }
            else
            {
                e.Code = DatabaseErrorCode.TIMEZONE_INVALID;
                Errors.Add(e);
            }
        }

        /// <summary>
        /// Same format, range and hours-to-seconds conversion as ParseZuluOffset, stored in
        /// _DaylightOffset; both report errors under the TIMEZONE codes, so only the column tells
        /// them apart.
        /// </summary>
        public void ParseDaylightOffset(string input, int row, int column)
        {
            DatabaseError e = new DatabaseError();
            e.Row = row;
            e.Column = column;
            e.Type = DatabaseErrorType.FORMAT;
            e.Message = input;
            if (Regex.IsMatch(input, @"^-?\d+(\.\d+)?$"))
            {
                double d = Misc.ParseDouble(input);
                if (d < -12 || 14 < d)
                {
                    e.Code = DatabaseErrorCode.TIMEZONE_OUT_OF_RANGE;
                    Errors.Add(e);
                }
                else
                {
                    _DaylightOffset = (int)(d * 3600);
                }
            }
            else
            {
                e.Code = DatabaseErrorCode.TIMEZONE_INVALID;
                Errors.Add(e);
            }
        }

        /// <summary>
        /// Stored without validation; an empty value is kept as the empty string.
        /// </summary>
        public void ParseDaylightZoneID(string input, int row, int column)
        {
            _DaylightZoneID = input;
        }

        /// <summary>
        /// An empty string means no taxi time and leaves the field at its current value (0 on a new
        /// entry) without an error. Otherwise only plain digits are accepted and converted from
        /// minutes to seconds, for example "12" becomes 720.
        /// </summary>
        public void ParseTaxiOutTime(string input, int row, int column)
        {
            if (input != "")
            {
                if (Regex.IsMatch(input, @"^\d+$"))
                {
                    // The regex guarantees digits only, but a value too large for int would make
                    // int.Parse throw OverflowException, and the multiplication by 60 runs
                    // unchecked by default.
                    _TaxiOutTime = int.Parse(input) * 60;
                }
                else
                {
                    DatabaseError e = new DatabaseError();
                    e.Row = row;
                    e.Column = column;
                    e.Type = DatabaseErrorType.FORMAT;
                    e.Message = input;
                    e.Code = DatabaseErrorCode.TAXI_OUT_TIME_INVALID;
                    Errors.Add(e);
                }
            }
        }

        /// <summary>
        /// Same rules as ParseTaxiOutTime: empty is skipped, digits-only minutes become seconds,
        /// anything else adds TAXI_IN_TIME_INVALID.
        /// </summary>
        public void ParseTaxiInTime(string input, int row, int column)
        {
            if (input != "")
            {
                if (Regex.IsMatch(input, @"^\d+$"))
                {
                    _TaxiInTime = int.Parse(input) * 60;
                }
                else
                {
                    DatabaseError e = new DatabaseError();
                    e.Row = row;
                    e.Column = column;
                    e.Type = DatabaseErrorType.FORMAT;
                    e.Message = input;
                    e.Code = DatabaseErrorCode.TAXI_IN_TIME_INVALID;
                    Errors.Add(e);
                }
            }
        }

        /// <summary>
        /// Picks the code to use for FS9 by falling back in order: FS9 if non-empty, then FSX, then
        /// ID. An entry with neither simulator code returns its ID.
        /// </summary>
        public string GetCodeForFS9()
        {
            if (_FS9 != "")
            {
                return _FS9;
            }
            else if (_FSX != "")
            {
                return _FSX;
            }
            else
            {
                return ID;
            }
        }

        /// <summary>
        /// Same fallback chain as GetCodeForFS9 with the first two swapped: FSX, then FS9, then ID.
        /// </summary>
        public string GetCodeForFSX()
        {
            if (_FSX != "")
            {
                return _FSX;
            }
            else if (_FS9 != "")
            {
                return _FS9;
            }
            else
            {
                return ID;
            }
        }

        /// <summary>
        /// Orders entries by ID using string.Compare's culture-sensitive comparison; a null other
        /// compares as a null ID, which string.Compare sorts before any non-null string.
        /// </summary>
        public int CompareTo(AirportDBEntry other)
        {
            return string.Compare(this.ID, other?.ID);
        }

        /// <summary>
        /// Writes the fields in Column* order, joined by the separator, in units and formats that
        /// Parse(string, int) accepts again.
        /// </summary>
        public string ToCsvString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ID);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(ICAO);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(IATA);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(FAA);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(FS9);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(FSX);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(P3DV5);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Country);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(State);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(City);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Name);
            sb.Append(Resources.DatabaseSeparator);
            // The fixed fraction always includes a decimal point, which ParseLatitude and
            // ParseLongitude require; for example 5.5 becomes "05.500000" and -73.25 becomes
            // "-073.250000".
            sb.Append(Latitude.ToString("00.000000", CultureInfo.InvariantCulture));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Longitude.ToString("000.000000", CultureInfo.InvariantCulture));
            sb.Append(Resources.DatabaseSeparator);
            // Meters back to whole feet, rounded by the "0" format: a Height of 304.8 writes
            // "1000".
            sb.Append((Height * 3.280839895013123).ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            // Seconds back to hours with two decimals: -19800 writes "-5.50".
            sb.Append((ZuluOffset / 3600.0).ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append((DaylightOffset / 3600.0).ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(DaylightZoneID);
            sb.Append(Resources.DatabaseSeparator);
            // Integer division of seconds by 60 restores minutes, for example 720 writes "12"; a
            // TaxiOutTime of 0 writes "0", which ParseTaxiOutTime reads back as 0 minutes.
            sb.Append((TaxiOutTime / 60).ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append((TaxiInTime / 60).ToString("0"));

            return sb.ToString();
        }

        /// <summary>
        /// Builds a flat XML fragment of one element per field, wrapped in an AirportDBEntry
        /// element, using element names that Parse(XmlNode) recognizes after lowercasing; number
        /// formats and units match ToCsvString.
        /// </summary>
        public string ToXmlString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(FormatXmlElementValue("ID", ID));
            sb.Append(FormatXmlElementValue("ICAO", ICAO));
            sb.Append(FormatXmlElementValue("IATA", IATA));
            sb.Append(FormatXmlElementValue("FAA", FAA));
            sb.Append(FormatXmlElementValue("FS9", FS9));
            sb.Append(FormatXmlElementValue("FSX", FSX));
            sb.Append(FormatXmlElementValue("P3DV5", P3DV5));
            // Ampersands in the free-text fields are replaced so the wrapped text stays valid XML
            // for the value types shown; the code fields and DaylightZoneID are written as they
            // are.
            sb.Append(FormatXmlElementValue("Country", Country.Replace("&", "&amp;")));
            sb.Append(FormatXmlElementValue("State", State.Replace("&", "&amp;")));
            sb.Append(FormatXmlElementValue("City", City.Replace("&", "&amp;")));
            sb.Append(FormatXmlElementValue("Name", Name.Replace("&", "&amp;")));
            sb.Append(FormatXmlElementValue("Latitude", Latitude.ToString("00.000000", CultureInfo.InvariantCulture)));
            sb.Append(FormatXmlElementValue("Longitude", Longitude.ToString("000.000000", CultureInfo.InvariantCulture)));
            sb.Append(FormatXmlElementValue("Height", (Height * 3.280839895013123).ToString("0")));
            sb.Append(FormatXmlElementValue("ZuluOffset", (ZuluOffset / 3600.0).ToString("0.00", CultureInfo.InvariantCulture)));
            sb.Append(FormatXmlElementValue("DaylightOffset", (DaylightOffset / 3600.0).ToString("0.00", CultureInfo.InvariantCulture)));
            sb.Append(FormatXmlElementValue("DaylightZoneID", DaylightZoneID));
            sb.Append(FormatXmlElementValue("TaxiOutTime", (TaxiOutTime / 60).ToString("0")));
            sb.Append(FormatXmlElementValue("TaxiInTime", (TaxiInTime / 60).ToString("0")));
            // The assembled child elements are wrapped in one outer element, so the result is a
            // single node that Parse(XmlNode) can receive.
            return FormatXmlElementValue("AirportDBEntry", sb.ToString());
        }

        /// <summary>
        /// Header names in Column* order for display or export; elevation is listed as "Height",
        /// the same name used by the XML writer and reader.
        /// </summary>
        public static string[] GetColumnHeaders()
        {
            return new string[]
            {
                "ID",
                "ICAO",
                "IATA",
                "FAA",
                "FS9",
                "FSX",
                "P3DV5",
                "Country",
                "State",
                "City",
                "Name",
                "Latitude",
                "Longitude",
                "Height",
                "ZuluOffset",
                "DaylightOffset",
                "DaylightZoneID",
                "TaxiOutTime",
                "TaxiInTime"
            };
        }
        #endregion
    }
}
