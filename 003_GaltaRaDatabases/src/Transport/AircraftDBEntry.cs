/*
 * Holds one aircraft record, fills it from a separator-delimited line or an XML element, and
 * writes it back out in either form. Parsing goes field by field through the Parse* methods. These
 * store accepted values straight into the backing fields and add a DatabaseError for each rejected
 * one, so loading raises no change events; only the public setters raise a per-field event
 * followed by PropertyChanged. CalculateFlightLevel derives lower and upper altitude limits from
 * two airports and this entry's separation, climb factors, interval and cruise altitudes.
 * GetFinalAltitude then picks a random level between those limits from the altitude table that
 * AircraftDB loads on first use. The Column* indices, ToCsvString, ToXmlString and
 * GetColumnHeaders all keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using GaltaRa.Utilities.General;
using GaltaRa.Utilities.Other;
using GaltaRa.Databases.General;
using GaltaRa.Databases.Airports;
using GaltaRa.Databases.Properties;
using GaltaRa.Databases.Aviation;
using System.Xml;

namespace GaltaRa.Databases.Transport
{    
    /// <summary>
    /// Implements INotifyPropertyChanged through PropertyChanged and NotifyPropertyChanged. The
    /// backing fields _ID, _IATA, _ICAO, _Name, _RegexPattern, _Speed and _Parking are not declared
    /// in this class, so they come from AviationDBEntry; the fields below hold everything else.
    /// </summary>
    public class AircraftDBEntry : AviationDBEntry, INotifyPropertyChanged, IDatabaseEntry
    {
        public const int Columns = 17;

        /// <summary>
        /// Zero-based positions of each field in a delimited line. Parse reads the split array at
        /// these indices and reports position + 1 as the error column, so ColumnName (4) is
        /// reported as column 5. ToCsvString writes fields in this same order, and GetColumnHeaders
        /// names them in it too.
        /// </summary>
        public const int ColumnID = 0;
        public const int ColumnGroup = 1;
        public const int ColumnIATA = 2;
        public const int ColumnICAO = 3;
        public const int ColumnName = 4;
        public const int ColumnRegexPattern = 5;
        public const int ColumnSpeed = 6;
        public const int ColumnServiceCeiling = 7;
        public const int ColumnParking = 8;
        public const int ColumnWingSpan = 9;
        public const int ColumnLength = 10;
        public const int ColumnMinGroundSeparation = 11;
        public const int ColumnLowerCruiseAlt = 12;
        public const int ColumnUpperCruiseAlt = 13;
        public const int ColumnLowerClimbFactor = 14;
        public const int ColumnUpperClimbFactor = 15;
        public const int ColumnInterval = 16;
        public const int ColumnMinimumApproachSpeed = 17;
        public const int ColumnWakeTurbulenceCategory = 18;
        public const int ColumnApproachCategory = 19;
        public const int ColumnType = 20;

        /// <summary>
        /// Constants for the altitude formulas. ElevationCorrectionDistance returns 30 - (x +
        /// ShiftingDistance) * DistanceDivisor. DistanceFactor halves the distance with
        /// DistanceDivisor and raises the result to Exponent, which at 0.5 is a square root.
        /// </summary>
        public const double DistanceDivisor = 2;
        public const double ShiftingDistance = 10;
        public const double Exponent = 0.5;        

        /// <summary>
        /// Inclusive upper bound that ParseSpeed accepts; the lower bound is 1, so both 0 and 65536
        /// are rejected.
        /// </summary>
        public const int AircraftSpeedLimit = 65535;

        /// <summary>
        /// Starts as an empty string from the constructor rather than null, so an XML entry without
        /// a group element still reports Group as empty.
        /// </summary>
        private string _Group;
        private int _ServiceCeiling;
        private double _WingSpan;
        private double _Length;
        /// <summary>
        /// Added to the higher of the two airport elevations in CalculateFlightLevel to form the
        /// absolute minimum altitude that both limits are kept above.
        /// </summary>
        private int _MinGroundSeparation;
        /// <summary>
        /// Caps the lower altitude limit, but never below the absolute minimum altitude, because
        /// CalculateFlightLevel passes the larger of the two to LowerLimit.
        /// </summary>
        private int _LowerCruiseAlt;
        /// <summary>
        /// Caps the upper altitude limit inside UpperLimit, before CalculateFlightLevel raises the
        /// result again to at least the absolute minimum plus 2000.
        /// </summary>
        private int _UpperCruiseAlt;
        /// <summary>
        /// Multiplies the distance factor to give the candidate lower limit, from which Interval is
        /// then subtracted.
        /// </summary>
        private int _LowerClimbFactor;
        /// <summary>
        /// Multiplies the distance factor for the candidate upper limit, and also divides the lower
        /// airport elevation inside ElevationCorrectionDistance.
        /// </summary>
        private int _UpperClimbFactor;
        /// <summary>
        /// Subtracted from the lower-limit candidate and added to the absolute minimum that the
        /// upper limit may not fall under, which widens the gap between the two limits.
        /// </summary>
        private int _Interval;
        /// <summary>
        /// Parsed with a floor of 0 rather than 1, unlike the other integer fields.
        /// </summary>
        private int _MinimumApproachSpeed;
        private string _WakeTurbulenceCategory;
        private string _ApproachCategory;
        private string _Type;

        #region Parseable Properties
        /// <summary>
        /// Every setter in this region follows the same order: capture the old value in a
        /// ChangeEventArgs, store the new one, raise the field's own event, then raise
        /// PropertyChanged. Both events fire even when the new value equals the old one. No setter
        /// validates; validation lives only in the Parse* methods, which write the fields directly
        /// and so raise no events.
        /// </summary>
        public string ID
        { 
            get 
            {
                return _ID; 
            } 
            set 
            { 
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ID";
                e.NewValue = value;
                e.OldValue = _ID;

                _ID = value;

                OnIDChanged(e);
                NotifyPropertyChanged();
            }
        }
        public string Group 
        { 
            get 
            { 
                return _Group; 
            }
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Group";
                e.NewValue = value;
                e.OldValue = _Group;

                _Group = value;

                OnGroupChanged(e);
                NotifyPropertyChanged();
            }
        }
        public string IATA
        {
            get
            {
                return _IATA;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "IATA";
                e.NewValue = value;
                e.OldValue = _IATA;

                _IATA = value;

                OnIATAChanged(e);
                NotifyPropertyChanged();
            }
        }
        public string ICAO 
        { 
            get 
            { 
                return _ICAO; 
            } 
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ICAO";
                e.NewValue = value;
                e.OldValue = _ICAO;

                _ICAO = value;

                OnICAOChanged(e);
                NotifyPropertyChanged();
            }
        }
        public string Name 
        { 
            get 
            {
                return _Name; 
            } 
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Name";
                e.NewValue = value;
                e.OldValue = _Name;

                _Name = value;

                OnNameChanged(e);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The setter stores any string, including one that is not a valid pattern; only
        /// ParseRegexPattern test-compiles it.
        /// </summary>
        public string RegexPattern
        {
            get
            {
                return _RegexPattern;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "RegexPattern";
                e.NewValue = value;
                e.OldValue = _RegexPattern;

                _RegexPattern = value;

                OnRegexPatternChanged(e);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// No range check here: the range of 1 to AircraftSpeedLimit is applied only by ParseSpeed.
        /// </summary>
        public int Speed 
        { 
            get 
            {
                return _Speed; 
            } 
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Speed";
                e.NewValue = value;
                e.OldValue = _Speed;

                _Speed = value;

                OnSpeedChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int ServiceCeiling
        {
            get
            {
                return _ServiceCeiling;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ServiceCeiling";
                e.NewValue = value;
                e.OldValue = _ServiceCeiling;

                _ServiceCeiling = value;

                OnServiceCeilingChanged(e);
                NotifyPropertyChanged();
            }
        }
        public double Parking 
        { 
            get 
            {
                return _Parking; 
            } 
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Parking";
                e.NewValue = value;
                e.OldValue = _Parking;

                _Parking = value;

                OnParkingChanged(e);
                NotifyPropertyChanged();
            }
        }
        public double WingSpan 
        { 
            get 
            {
                return _WingSpan; 
            } 
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "WingSpan";
                e.NewValue = value;
                e.OldValue = _WingSpan;

                _WingSpan = value;

                OnWingSpanChanged(e);
                NotifyPropertyChanged();
            }
        }
        public double Length 
        { 
            get 
            {
                return _Length; 
            } 
            set 
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Length";
                e.NewValue = value;
                e.OldValue = _Length;

                _Length = value;

                OnLengthChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int MinGroundSeparation
        {
            get
            {
                return _MinGroundSeparation;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "MinGroundSeparation";
                e.NewValue = value;
                e.OldValue = _MinGroundSeparation;

                _MinGroundSeparation = value;

                OnMinGroundSeparationChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int LowerCruiseAlt
        {
            get
            {
                return _LowerCruiseAlt;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "LowerCruiseAlt";
                e.NewValue = value;
                e.OldValue = _LowerCruiseAlt;

                _LowerCruiseAlt = value;

                OnLowerCruiseAltChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int UpperCruiseAlt
        {
            get
            {
                return _UpperCruiseAlt;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "UpperCruiseAlt";
                e.NewValue = value;
                e.OldValue = _UpperCruiseAlt;

                _UpperCruiseAlt = value;

                OnUpperCruiseAltChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int LowerClimbFactor
        {
            get
            {
                return _LowerClimbFactor;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "LowerClimbFactor";
                e.NewValue = value;
                e.OldValue = _LowerClimbFactor;

                _LowerClimbFactor = value;

                OnLowerClimbFactorChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int UpperClimbFactor
        {
            get
            {
                return _UpperClimbFactor;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "UpperClimbFactor";
                e.NewValue = value;
                e.OldValue = _UpperClimbFactor;

                _UpperClimbFactor = value;

                OnUpperClimbFactorChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int Interval
        {
            get
            {
                return _Interval;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Interval";
                e.NewValue = value;
                e.OldValue = _Interval;

                _Interval = value;

                OnIntervalChanged(e);
                NotifyPropertyChanged();
            }
        }
        public int MinimumApproachSpeed
        {
            get
            {
                return _MinimumApproachSpeed;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "MinimumApproachSpeed";
                e.NewValue = value;
                e.OldValue = _MinimumApproachSpeed;

                _MinimumApproachSpeed = value;

                OnMinimumApproachSpeed(e);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// WakeTurbulenceCategory, ApproachCategory and Type are free text; nothing in this class
        /// checks their contents.
        /// </summary>
        public string WakeTurbulenceCategory
        {
            get
            {
                return _WakeTurbulenceCategory;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "WakeTurbulenceCategory";
                e.NewValue = value;
                e.OldValue = _WakeTurbulenceCategory;

                _WakeTurbulenceCategory = value;

                OnWakeTurbulenceCategoryChanged(e);
                NotifyPropertyChanged();
            }
        }
        public string ApproachCategory
        {
            get
            {
                return _ApproachCategory;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "ApproachCategory";
                e.NewValue = value;
                e.OldValue = _ApproachCategory;

                _ApproachCategory = value;

                OnApproachCategoryChanged(e);
                NotifyPropertyChanged();
            }
        }
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                ChangeEventArgs e = new ChangeEventArgs();
                e.Property = "Type";
                e.NewValue = value;
                e.OldValue = _Type;

                _Type = value;

                OnTypeChanged(e);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The Parse* methods add one DatabaseError here for each rejected field. A rejected field
        /// keeps its previous value, which is 0 for numbers on a fresh entry. Parse returns the
        /// entry whatever this list holds, so callers must check it.
        /// </summary>
        public List<DatabaseError> Errors { get; set; }
        #endregion Parseable Properties        

        #region Event Delegates

        /// <summary>
        /// Private, so only code inside this class can attach handlers; each is raised by its
        /// On*Changed method after the field has already been updated.
        /// </summary>
        private event EventHandler<ChangeEventArgs> IDChanged;
        private event EventHandler<ChangeEventArgs> GroupChanged;
        private event EventHandler<ChangeEventArgs> IATAChanged;
        private event EventHandler<ChangeEventArgs> ICAOChanged;
        private event EventHandler<ChangeEventArgs> NameChanged;
        private event EventHandler<ChangeEventArgs> RegexPatternChanged;
        private event EventHandler<ChangeEventArgs> SpeedChanged;
        private event EventHandler<ChangeEventArgs> ParkingChanged;
        private event EventHandler<ChangeEventArgs> WingSpanChanged;
        private event EventHandler<ChangeEventArgs> LengthChanged;
        private event EventHandler<ChangeEventArgs> MinGroundSeparationChanged;
        private event EventHandler<ChangeEventArgs> LowerCruiseAltChanged;
        private event EventHandler<ChangeEventArgs> UpperCruiseAltChanged;
        private event EventHandler<ChangeEventArgs> ServiceCeilingChanged;
        private event EventHandler<ChangeEventArgs> LowerClimbFactorChanged;
        private event EventHandler<ChangeEventArgs> UpperClimbFactorChanged;
        private event EventHandler<ChangeEventArgs> IntervalChanged;
        private event EventHandler<ChangeEventArgs> MinimumApproachSpeedChanged;
        private event EventHandler<ChangeEventArgs> WakeTurbulenceCategoryChanged;
        private event EventHandler<ChangeEventArgs> ApproachCategoryChanged;
        private event EventHandler<ChangeEventArgs> TypeChanged;
        #endregion Event Delegates

        #region PropertyChanged Delegates
        /// <summary>
        /// Raised by every property setter after its per-field event, with the property name
        /// supplied by CallerMemberName.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Creates the error list before any Parse* call needs it and gives Group an empty default;
        /// all other strings start null and all numbers start at 0.
        /// </summary>
        public AircraftDBEntry()
        {
            Errors = new List<DatabaseError>();
            _Group = "";
        }

        /// <summary>
        /// Builds an entry from one delimited line. The line must split into at least 21 fields,
        /// because every column up to ColumnType (index 20) is read without a bounds check; fields
        /// beyond that are ignored. lineNumber is used only to label errors.
        /// </summary>
        public static AircraftDBEntry Parse(string input, int lineNumber)
        {
            AircraftDBEntry entry = new AircraftDBEntry();

            // Split takes the separator's characters as a set, so a multi-character separator
            // splits on any one of them.
            string[] dbLine = input.Split(Resources.DatabaseSeparator.ToCharArray());

            // Fields are parsed in column order and none depends on another. A field that fails
            // validation adds an error rather than stopping the parse, so later fields are still
            // read.
            entry.ParseID(dbLine[ColumnID], ColumnID + 1, lineNumber);
            entry.ParseGroup(dbLine[ColumnGroup], ColumnGroup + 1, lineNumber);
            entry.ParseIATA(dbLine[ColumnIATA], ColumnIATA + 1, lineNumber);
            entry.ParseICAO(dbLine[ColumnICAO], ColumnICAO + 1, lineNumber);
            entry.ParseName(dbLine[ColumnName], ColumnName + 1, lineNumber);
            entry.ParseRegexPattern(dbLine[ColumnRegexPattern], ColumnRegexPattern + 1, lineNumber);
            entry.ParseSpeed(dbLine[ColumnSpeed], ColumnSpeed + 1, lineNumber);
            entry.ParseServiceCeiling(dbLine[ColumnServiceCeiling], ColumnServiceCeiling + 1, lineNumber);
            entry.ParseParking(dbLine[ColumnParking], ColumnParking + 1, lineNumber);
            entry.ParseWingSpan(dbLine[ColumnWingSpan], ColumnWingSpan + 1, lineNumber);
            entry.ParseLength(dbLine[ColumnLength], ColumnLength + 1, lineNumber);
            entry.ParseMinGroundSeparation(dbLine[ColumnMinGroundSeparation], ColumnMinGroundSeparation + 1, lineNumber);
            entry.ParseLowerCruiseAlt(dbLine[ColumnLowerCruiseAlt], ColumnLowerCruiseAlt + 1, lineNumber);
            entry.ParseUpperCruiseAlt(dbLine[ColumnUpperCruiseAlt], ColumnUpperCruiseAlt + 1, lineNumber);
            entry.ParseLowerClimbFactor(dbLine[ColumnLowerClimbFactor], ColumnLowerClimbFactor + 1, lineNumber);
            entry.ParseUpperClimbFactor(dbLine[ColumnUpperClimbFactor], ColumnUpperClimbFactor + 1, lineNumber);
            entry.ParseInterval(dbLine[ColumnInterval], ColumnInterval + 1, lineNumber);
            entry.ParseMinimumApproachSpeed(dbLine[ColumnMinimumApproachSpeed], ColumnMinimumApproachSpeed + 1, lineNumber);
            entry.ParseWakeTurbulenceCategory(dbLine[ColumnWakeTurbulenceCategory], ColumnWakeTurbulenceCategory + 1, lineNumber);
            entry.ParseApproachCategory(dbLine[ColumnApproachCategory], ColumnApproachCategory + 1, lineNumber);
            entry.ParseType(dbLine[ColumnType], ColumnType + 1, lineNumber);

            entry.IntegrityCheck();

            return entry;
        }

        /// <summary>
        /// Builds an entry from an element whose child elements name the fields, as ToXmlString
        /// writes them inside the AircraftDBEntry element. Child order does not matter, and unknown
        /// names, including text and comment nodes, are skipped. A missing child leaves that field
        /// at its default, and a repeated child overwrites the earlier value. Errors carry -1 for
        /// column and row because there is no line position.
        /// </summary>
        public static AircraftDBEntry Parse(XmlNode xmlNode)
        {
            AircraftDBEntry entry = new AircraftDBEntry();

            foreach (XmlNode current in xmlNode.ChildNodes)
            {
                // Lower-casing lets names match regardless of case, so Speed, speed and SPEED all
                // reach ParseSpeed.
                switch(current.Name.ToLower())
                {
                    case "id":
                        entry.ParseID(current.InnerText, -1, -1);
                        break;
                    case "group":
                        entry.ParseGroup(current.InnerText, -1, -1);
                        break;
                    case "iata":
                        entry.ParseIATA(current.InnerText, -1, -1);
                        break;
                    case "icao":
                        entry.ParseICAO(current.InnerText, -1, -1);
                        break;
                    case "name":
                        entry.ParseName(current.InnerText, -1, -1);
                        break;
                    case "regexpattern":
                        entry.ParseRegexPattern(current.InnerText, -1, -1);
                        break;
                    case "speed":
                        entry.ParseSpeed(current.InnerText, -1, -1);
                        break;
                    case "serviceceiling":
                        entry.ParseServiceCeiling(current.InnerText, -1, -1);
                        break;
                    case "parking":
                        entry.ParseParking(current.InnerText, -1, -1);
                        break;
                    case "wingspan":
                        entry.ParseWingSpan(current.InnerText, -1, -1);
                        break;
                    case "length":
                        entry.ParseLength(current.InnerText, -1, -1);
                        break;
                    case "mingroundseparation":
                        entry.ParseMinGroundSeparation(current.InnerText, -1, -1);
                        break;
                    case "lowercruisealt":
                        entry.ParseLowerCruiseAlt(current.InnerText, -1, -1);
                        break;
                    case "uppercruisealt":
                        entry.ParseUpperCruiseAlt(current.InnerText, -1, -1);
                        break;
                    case "lowerclimbfactor":
                        entry.ParseLowerClimbFactor(current.InnerText, -1, -1);
                        break;
                    case "upperclimbfactor":
                        entry.ParseUpperClimbFactor(current.InnerText, -1, -1);
                        break;
                    case "interval":
                        entry.ParseInterval(current.InnerText, -1, -1);
                        break;
                    case "minimumapproachspeed":
                        entry.ParseMinimumApproachSpeed(current.InnerText, -1, -1);
                        break;
                    // The short and the full name both fill the same field; ToXmlString writes
                    // only the full name.
                    case "turbulencecategory":
                    case "waketurbulencecategory":
                        entry.ParseWakeTurbulenceCategory(current.InnerText, -1, -1);
                        break;
                    case "approachcategory":
                        entry.ParseApproachCategory(current.InnerText, -1, -1);
                        break;
                    case "type":
                        entry.ParseType(current.InnerText, -1, -1);
                        break;
                }
            }

            entry.IntegrityCheck();

            return entry;
        }
        #region Event Raisers
        /// <summary>
        /// Each raiser below checks for null first, because an event with no handlers is null.
        /// Because they are protected virtual, a subclass can override one to react to its event or
        /// suppress it.
        /// </summary>
        protected virtual void OnIDChanged(ChangeEventArgs e)
        {
            if (IDChanged != null)
            {
                IDChanged(this, e);
            }
        }
        protected virtual void OnGroupChanged(ChangeEventArgs e)
        {
            if (GroupChanged != null)
            {
                GroupChanged(this, e);
            }
        }
        protected virtual void OnIATAChanged(ChangeEventArgs e)
        {
            if (IATAChanged != null)
            {
                IATAChanged(this, e);
            }
        }
        protected virtual void OnICAOChanged(ChangeEventArgs e)
        {
            if (ICAOChanged != null)
            {
                ICAOChanged(this, e);
            }
        }
        protected virtual void OnNameChanged(ChangeEventArgs e)
        {
            if (NameChanged != null)
            {
                NameChanged(this, e);
            }
        }
        protected virtual void OnRegexPatternChanged(ChangeEventArgs e)
        {
            if (RegexPatternChanged != null)
            {
                RegexPatternChanged(this, e);
            }
        }
        protected virtual void OnSpeedChanged(ChangeEventArgs e)
        {
            if (SpeedChanged != null)
            {
                SpeedChanged(this, e);
            }
        }
        protected virtual void OnParkingChanged(ChangeEventArgs e)
        {
            if (ParkingChanged != null)
            {
                ParkingChanged(this, e);
            }
        }
        protected virtual void OnWingSpanChanged(ChangeEventArgs e)
        {
            if (WingSpanChanged != null)
            {
                WingSpanChanged(this, e);
            }
        }
        protected virtual void OnLengthChanged(ChangeEventArgs e)
        {
            if (LengthChanged != null)
            {
                LengthChanged(this, e);
            }
        }
        protected virtual void OnMinGroundSeparationChanged(ChangeEventArgs e)
        {
            if (MinGroundSeparationChanged != null)
            {
                MinGroundSeparationChanged(this, e);
            }
        }
        protected virtual void OnLowerCruiseAltChanged(ChangeEventArgs e)
        {
            if (LowerCruiseAltChanged != null)
            {
                LowerCruiseAltChanged(this, e);
            }
        }
        protected virtual void OnUpperCruiseAltChanged(ChangeEventArgs e)
        {
            if (UpperCruiseAltChanged != null)
            {
                UpperCruiseAltChanged(this, e);
            }
        }
        protected virtual void OnLowerClimbFactorChanged(ChangeEventArgs e)
        {
            if(LowerClimbFactorChanged != null)
            {
                LowerClimbFactorChanged(this, e);
            }
        }
        protected virtual void OnUpperClimbFactorChanged(ChangeEventArgs e)
        {
            if (UpperClimbFactorChanged != null)
            {
                UpperClimbFactorChanged(this, e);
            }
        }
        protected virtual void OnIntervalChanged(ChangeEventArgs e)
        {
            if (IntervalChanged != null)
            {
                IntervalChanged(this, e);
            }
        }
        protected virtual void OnServiceCeilingChanged(ChangeEventArgs e)
        {
            if (ServiceCeilingChanged != null)
            {
                ServiceCeilingChanged(this, e);
            }
        }
        protected virtual void OnMinimumApproachSpeed(ChangeEventArgs e)
        {
            if (MinimumApproachSpeedChanged != null)
            {
                MinimumApproachSpeedChanged(this, e);
            }
        }
        protected virtual void OnWakeTurbulenceCategoryChanged(ChangeEventArgs e)
        {
            if (WakeTurbulenceCategoryChanged != null)
            {
                WakeTurbulenceCategoryChanged(this, e);
            }
        }
        protected virtual void OnApproachCategoryChanged(ChangeEventArgs e)
        {
            if (ApproachCategoryChanged != null)
            {
                ApproachCategoryChanged(this, e);
            }
        }
        protected virtual void OnTypeChanged(ChangeEventArgs e)
        {
            if(TypeChanged != null)
            {
                TypeChanged(this, e);
            }
        }

        #endregion Event Raisers

        #region Xml Helpers
        /// <summary>
        /// Wraps value in an opening and a closing tag named name, and writes an empty element for
        /// null. The value is inserted as is, so it must already be escaped text or markup;
        /// ToXmlString relies on this to nest the finished field elements inside the outer element.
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
        #endregion Xml Helpers

        /// <summary>
        /// The string fields (ID, Group, ICAO, IATA, Name and the three category fields further
        /// down) are stored exactly as given, with no trimming, and any text, including an empty
        /// one, is accepted without an error.
        /// </summary>
        public void ParseID(string text, int column, int lineNumber)
        {
            _ID = text;
        }
        public void ParseGroup(string text, int column, int lineNumber)
        {
            _Group = text;
        }
        public void ParseICAO(string text, int column, int lineNumber)
        {
            _ICAO = text;
        }
        public void ParseIATA(string text, int column, int lineNumber)
        {
            _IATA = text;
        }
        public void ParseName(string text, int column, int lineNumber)
        {
            _Name = text;
        }
        /// <summary>
        /// Test-compiles the pattern by matching it against an empty string. An invalid pattern
        /// throws, which is caught and recorded as a FORMAT error with the pattern itself as the
        /// message.
        /// </summary>
        public void ParseRegexPattern(string text, int column, int lineNumber)
        {
            try
            {
                // An empty field is not an error and leaves any earlier pattern in place, so a
                // fresh entry keeps RegexPattern as null.
                if(text != "")
                {
                    Regex.IsMatch("", text);
                    // Stored only after the test match returns, so a rejected pattern never
                    // replaces the current one.
                    _RegexPattern = text;
                }
            }
            catch(Exception)
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.FORMAT;
                error.Code = DatabaseErrorCode.AIRCRAFT_REGEX_PATTERN_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = text;
                Errors.Add(error);
            }
        }
        /// <summary>
        /// Accepts whole numbers from 1 to AircraftSpeedLimit. int.TryParse allows surrounding
        /// white space and a sign, so " 250 " stores 250. "250.5" or an empty field fails parsing,
        /// and "70000" or "0" parses but is out of range; the two kinds of failure get different
        /// error codes.
        /// </summary>
        public void ParseSpeed(string text, int column, int lineNumber)
        {
            int result = 0;

            if(int.TryParse(text, out result))
            {
                if(result > 0 && result <= AircraftSpeedLimit)
                {
                    _Speed = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.CRUISE_SPEED_OUT_OF_RANGE;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input cruise speed: {0}. Allowable range is 1 to {1}.", text, AircraftSpeedLimit);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.CRUISE_SPEED_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input cruise speed: {0}. The provided value must be an integer value.", text);
                Errors.Add(error);
            }
        }
        /// <summary>
        /// Parking, WingSpan and Length follow the same pattern: parse with Misc.TryParseDouble and
        /// keep only values above 0. Otherwise they add that field's LESS_THAN_OR_EQUAL_TO_0 or
        /// INVALID error and leave the field unchanged.
        /// </summary>
        public void ParseParking(string text, int column, int lineNumber)
        {
            double result = 0;

            if (Misc.TryParseDouble(text, out result))
            {
                if(result > 0)
                {
                    _Parking = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.PARKING_RADIUS_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input parking radius: {0}. Parking radius must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.PARKING_RADIUS_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input parking radius: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseWingSpan(string text, int column, int lineNumber)
        {
            double result = 0;

            if (Misc.TryParseDouble(text, out result))
            {
                if (result > 0)
                {
                    _WingSpan = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.WING_SPAN_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input wing span: {0}. Wing span must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.WING_SPAN_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input wing span: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseLength(string text, int column, int lineNumber)
        {
            double result = 0;

            if (Misc.TryParseDouble(text, out result))
            {
                if (result > 0)
                {
                    _Length = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.LENGTH_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input length: {0}. Length must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.LENGTH_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input length: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        /// <summary>
        /// This and the integer parsers after it share one shape: int.TryParse, then a strictly
        /// positive check. A zero or negative value gets the LESS_THAN_OR_EQUAL_TO_0 code, and text
        /// that is not a whole number gets the INVALID code, so "0" and "abc" are told apart.
        /// </summary>
        public void ParseMinGroundSeparation(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _MinGroundSeparation = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.MIN_GROUND_SEPARATION_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. MinGroundSeparation must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.MIN_GROUND_SEPARATION_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseLowerCruiseAlt(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _LowerCruiseAlt = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.LOWER_CRUISE_ALT_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. LowerCruiseAlt must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.LOWER_CRUISE_ALT_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseUpperCruiseAlt(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _UpperCruiseAlt = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.UPPER_CRUISE_ALT_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. UpperCruiseAlt must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.UPPER_CRUISE_ALT_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseServiceCeiling(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _ServiceCeiling = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.SERVICE_CEILING_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. ServiceCeiling must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.SERVICE_CEILING_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseLowerClimbFactor(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _LowerClimbFactor = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.LOWER_CLIMB_FACTOR_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. LowerClimbFactor must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.LOWER_CLIMB_FACTOR_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseUpperClimbFactor(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _UpperClimbFactor = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.UPPER_CLIMB_FACTOR_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. UpperClimbFactor must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.UPPER_CLIMB_FACTOR_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseInterval(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result > 0)
                {
                    _Interval = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.INTERVAL_LESS_THAN_OR_EQUAL_TO_0;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. Interval must be greater than 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.INTERVAL_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        /// <summary>
        /// Differs from the other integer parsers: 0 is accepted. A negative value and unparseable
        /// text get the same MIN_APPROACH_SPEED_INVALID code and are told apart only by the
        /// message.
        /// </summary>
        public void ParseMinimumApproachSpeed(string text, int column, int lineNumber)
        {
            int result = 0;

            if (int.TryParse(text, out result))
            {
                if (result >= 0)
                {
                    _MinimumApproachSpeed = result;
                }
                else
                {
                    DatabaseError error = new DatabaseError();
                    error.Type = DatabaseErrorType.PARSE;
                    error.Code = DatabaseErrorCode.MIN_APPROACH_SPEED_INVALID;
                    error.Column = column;
                    error.Row = lineNumber;
                    error.Message = String.Format("Input: {0}. Minimum approach speed must be greater than or equal to 0", text);
                    Errors.Add(error);
                }
            }
            else
            {
                DatabaseError error = new DatabaseError();
                error.Type = DatabaseErrorType.PARSE;
                error.Code = DatabaseErrorCode.MIN_APPROACH_SPEED_INVALID;
                error.Column = column;
                error.Row = lineNumber;
                error.Message = String.Format("Input: {0}. The provided value must be positive decimal value.", text);
                Errors.Add(error);
            }
        }
        public void ParseWakeTurbulenceCategory(string text, int column, int lineNumber)
        {
            _WakeTurbulenceCategory = text;
        }
        public void ParseApproachCategory(string text, int column, int lineNumber)
        {
            _ApproachCategory = text;
        }
        public void ParseType(string text, int column, int lineNumber)
        {
            _Type = text;
        }

        #region Finders
        /// <summary>
        /// Chooses a cruise flight level for a flight from origin to destination. It forms an
        /// absolute minimum from the higher airport plus MinGroundSeparation and a distance factor
        /// from the distance between the airports. From these it derives lower and upper altitude
        /// limits, then hands both, divided by 100, to GetFinalAltitude together with the heading.
        /// </summary>
        public int CalculateFlightLevel(AirportDBEntry origin, AirportDBEntry destination, FlightRules rules)
        {
            // The altitude table is static state on AircraftDB. It is opened and read here on
            // first use so that GetFinalAltitude finds AltitudeRulesHash filled; later calls skip
            // this while IsOpened stays true.
            if(!AircraftDB.AltitudeRules.IsOpened)
            {
                AircraftDB.AltitudeRules.Open();
                AircraftDB.ReadAltitudeRules();
            }
            // Example traced through the next lines: airport heights 0 and 300, distance 220,
            // MinGroundSeparation 1000, LowerClimbFactor 1500, UpperClimbFactor 3000, Interval
            // 2000, LowerCruiseAlt 25000, UpperCruiseAlt 37000. The absolute minimum is 300 + 1000
            // = 1300. The correction distance is 10, since the lower height is 0. The distance
            // factor is the square root of 220 / 2 - 10, which is 10.
            double distance = origin.Distance(destination);
            double absMinAltitude = Math.Max(origin.Height, destination.Height) + _MinGroundSeparation;
            double elevationCorrDist = ElevationCorrectionDistance(origin.Height, destination.Height, _UpperClimbFactor);
            double distanceFactor = DistanceFactor(distance, elevationCorrDist);

            // The cap passed in is the larger of LowerCruiseAlt and the absolute minimum, so the
            // lower limit never drops under the absolute minimum, even when LowerCruiseAlt is set
            // below it. Example: 1500 * 10 - 2000 = 13000, which is above 1300 and under 25000, so
            // the lower limit is 13000.
            double lowerLimit = LowerLimit(_LowerClimbFactor, distanceFactor, _Interval, absMinAltitude, Math.Max(_LowerCruiseAlt, (Math.Max(origin.Height, destination.Height) + _MinGroundSeparation)));
            // The outer Math.Max raises the upper limit to at least the absolute minimum plus
            // 2000, even above UpperCruiseAlt. Example: 3000 * 10 = 30000 beats 3300 and stays
            // under 37000, so the upper limit is 30000.
            double upperLimit = Math.Max(UpperLimit(_UpperClimbFactor, distanceFactor, _Interval, absMinAltitude, _UpperCruiseAlt), (Math.Max(origin.Height, destination.Height) + _MinGroundSeparation + 2000));

            // Dividing by 100 gives the scale of the table values that GetFinalAltitude compares
            // against; the example limits become 130 and 300.
            double lowerFL = lowerLimit / 100;
            double upperFL = upperLimit / 100;
            // The heading from origin to destination decides which half of the altitude table is
            // searched.
            return GetFinalAltitude(lowerFL, upperFL, origin.Heading(destination), rules);
        }

        /// <summary>
        /// Picks a random level from the altitude table for the flight rules and the heading half.
        /// In an ascending table it chooses among the entries from the first one at or above
        /// lowerCruiseAlt up to, but not including, the first one above upperCruiseAlt. With a
        /// table of 110, 130, ..., 290, 310 and bounds 130 and 300, min lands on 130 and max on
        /// 310, so the result is one of 130 to 290.
        /// </summary>
        private int GetFinalAltitude(double lowerCruiseAlt, double upperCruiseAlt, double heading, FlightRules rules)
        {
            // The lookup key is the rules text followed by a heading half, such as the rules text
            // plus "_000-179".
            string direction = rules.ToString();

            // Headings from 0 up to but not including 180 use the first half; every other value,
            // including 360 or a negative heading, falls into "_180-359".
            if (0 <= heading && heading < 180)
            {
                direction += "_000-179";
            }
            else
            {
                direction += "_180-359";
            }

            int min = 0;
            int max = 0;

            if(AircraftDB.AltitudeRulesHash.ContainsKey(direction))
            {                
                double[] rules_from_SO = AircraftDB.AltitudeRulesHash[direction];
                bool found = false;

                // Scans for the first entry at or above the lower bound, then from there for the
                // first entry above the upper bound. Once that entry is found both loops stop,
                // leaving min and max as the ends of the pick range.
                for (min = 0; min < rules_from_SO.Length; min++)
                {
                    if (rules_from_SO[min] >= lowerCruiseAlt)
                    {                        
                        for (max = min; max < rules_from_SO.Length; max++)
                        {
                            if (rules_from_SO[max] > upperCruiseAlt)
                            {
                                // max now points one past the last entry within the upper bound;
                                // if the entry at min already exceeds the upper bound, max equals
                                // min.
                                found = true;
                                break;
                            }
                        }

                        if (found)
                        {
                            break;
                        }
                    }
                }

                // If no entry exceeds the upper bound, min ends at the array length, and so does max
                // when some entry reaches the lower bound. Stepping min back one and setting max to
                // the length makes the pick below return the last entry, also when the lower bound
                // lies above every entry.
                if (!found)
                {
                    min--;
                    max = rules_from_SO.Length;
                }

                // Random.Next returns a value from min up to max - 1, and returns min itself when
                // the two are equal. So when no entry lies between the bounds, the first entry
                // above the lower bound is used.
                int random_cruiseFL = _Random.Next(min, max);                

                return (int)rules_from_SO[random_cruiseFL];
            }                        
            else
            {
                // Reached when AltitudeRulesHash has no table for the key; the caller then
                // receives 1 as the level instead of an exception.
                return 1;
            }
        }

        /// <summary>
        /// Returns 30 - ((lower elevation / UpperClimbFactor)^2 + ShiftingDistance) *
        /// DistanceDivisor, using the entry's UpperClimbFactor. Heights 500 and 1000 with a factor
        /// of 100 give 30 - (25 + 10) * 2 = -40, and a lower elevation of 0 always gives 10. A
        /// factor of 0 makes the result negative infinity, or NaN when the lower elevation is also
        /// 0.
        /// </summary>
        public double ElevationCorrectionDistance(double elevDep, double elevArr, double upperClimbFactor)
        {
            double alt = Math.Pow(Math.Min(elevArr, elevDep) / UpperClimbFactor, 2);
            return 30 - (alt + ShiftingDistance) * DistanceDivisor;
        }        

        /// <summary>
        /// Takes half the distance minus the correction distance, floors it at 0, then raises it to
        /// Exponent. Distance 220 with correction 10 gives the square root of 100, which is 10. A
        /// negative correction lengthens the effective distance: 220 with -40 gives the square root
        /// of 150. Distance 10 with correction 10 floors to 0, leaving both limits to their floors
        /// and caps.
        /// </summary>
        public double DistanceFactor(double GCDistance, double elevationCorrectionDistance)
        {
            return Math.Pow(Math.Max(GCDistance / DistanceDivisor - elevationCorrectionDistance, 0), Exponent);
        }

        /// <summary>
        /// Clamps lowerClimbFactor * distanceFactor - interval into the range absMinAlt to
        /// lowerCruiseAlt, with the cap applied last, so a cap below absMinAlt would win.
        /// CalculateFlightLevel avoids that by passing the larger of the two as the cap.
        /// </summary>
        public double LowerLimit(double lowerClimbFactor, double distanceFactor, double interval, double absMinAlt, double lowerCruiseAlt)
        {
            return Math.Min(Math.Max(lowerClimbFactor * distanceFactor - interval, absMinAlt), lowerCruiseAlt);
        }
        /// <summary>
        /// Clamps upperClimbFactor * distanceFactor between absMinAlt + interval and
        /// upperCruiseAlt, with the cap applied last. With factor 3000, distance factor 2,
        /// absMinAlt 1300 and interval 2000, 6000 beats 3300 and, under a cap of 37000, stays 6000.
        /// </summary>
        public double UpperLimit(double upperClimbFactor, double distanceFactor, double interval, double absMinAlt, double upperCruiseAlt)
        {
            return Math.Min(Math.Max(upperClimbFactor * distanceFactor, absMinAlt + interval), upperCruiseAlt);
        }
        #endregion

        public void IntegrityCheck()
        {
            
        }

        #region Serialization
        /// <summary>
        /// Writes the fields in Column* order, joined by the database separator, so that Parse can
        /// read the line back. Null strings are appended as nothing and integers are written
        /// without decimals. The three decimal fields use the current culture's ToString with any
        /// comma then turned into a dot, so 12,5 under a comma-decimal culture is written as 12.5.
        /// </summary>
        public string ToCsvString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ID);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Group);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(IATA);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(ICAO);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Name);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(RegexPattern);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Speed.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(ServiceCeiling.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Parking.ToString().Replace(",", "."));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(WingSpan.ToString().Replace(",", "."));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Length.ToString().Replace(",", "."));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(MinGroundSeparation.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(LowerCruiseAlt.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(UpperCruiseAlt.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(LowerClimbFactor.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(UpperClimbFactor.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Interval.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(MinimumApproachSpeed.ToString("0"));
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(WakeTurbulenceCategory);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(ApproachCategory);
            sb.Append(Resources.DatabaseSeparator);
            sb.Append(Type);

            return sb.ToString();
        }

        /// <summary>
        /// Writes one element per field, named as GetColumnHeaders names them, inside an
        /// AircraftDBEntry element; Parse(XmlNode) reads those children back by name. Numbers are
        /// formatted the same way as in ToCsvString.
        /// </summary>
        public string ToXmlString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(FormatXmlElementValue("ID", ID));
            sb.Append(FormatXmlElementValue("Group", Group));
            sb.Append(FormatXmlElementValue("IATA", IATA));
            sb.Append(FormatXmlElementValue("ICAO", ICAO));
            // Name and RegexPattern go through SecurityElement.Escape, so characters such as < and
            // & become entities; the other values are written as they are.
            sb.Append(FormatXmlElementValue("Name", System.Security.SecurityElement.Escape(Name)));
            sb.Append(FormatXmlElementValue("RegexPattern", System.Security.SecurityElement.Escape(RegexPattern)));
            sb.Append(FormatXmlElementValue("Speed", Speed.ToString("0")));
            sb.Append(FormatXmlElementValue("ServiceCeiling", ServiceCeiling.ToString("0")));
            sb.Append(FormatXmlElementValue("Parking", Parking.ToString().Replace(",", ".")));
            sb.Append(FormatXmlElementValue("WingSpan", WingSpan.ToString().Replace(",", ".")));
            sb.Append(FormatXmlElementValue("Length", Length.ToString().Replace(",", ".")));
            sb.Append(FormatXmlElementValue("MinGroundSeparation", MinGroundSeparation.ToString("0")));
            sb.Append(FormatXmlElementValue("LowerCruiseAlt", LowerCruiseAlt.ToString("0")));
            sb.Append(FormatXmlElementValue("UpperCruiseAlt", UpperCruiseAlt.ToString("0")));
            sb.Append(FormatXmlElementValue("LowerClimbFactor", LowerClimbFactor.ToString("0")));
            sb.Append(FormatXmlElementValue("UpperClimbFactor", UpperClimbFactor.ToString("0")));
            sb.Append(FormatXmlElementValue("Interval", Interval.ToString("0")));
            sb.Append(FormatXmlElementValue("MinimumApproachSpeed", MinimumApproachSpeed.ToString("0")));
            sb.Append(FormatXmlElementValue("WakeTurbulenceCategory", WakeTurbulenceCategory));
            sb.Append(FormatXmlElementValue("ApproachCategory", ApproachCategory));
            sb.Append(FormatXmlElementValue("Type", Type));

            // The inner string is already markup, so it is wrapped as is rather than escaped.
            return FormatXmlElementValue("AircraftDBEntry", sb.ToString());
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a call from the Speed setter
        /// reports "Speed". The null-conditional invoke skips the call when nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Returns a new array on each call, in the same order as the Column* indices and
        /// ToCsvString, so callers can change it freely.
        /// </summary>
        public static string[] GetColumnHeaders()
        {
            return new string[]
            {
                "ID", "Group", "IATA", "ICAO", "Name", "RegexPattern", "Speed", "ServiceCeiling", "Parking", "WingSpan", "Length", 
                "MinGroundSeparation", "LowerCruiseAlt", "UpperCruiseAlt", "LowerClimbFactor", 
                "UpperClimbFactor", "Interval", "MinimumApproachSpeed", "WakeTurbulenceCategory", "ApproachCategory", "Type"
            };
        }

        /// <summary>
        /// One generator shared by every entry. GetFinalAltitude draws the index of the chosen
        /// level from it, so results can differ between calls with the same inputs.
        /// </summary>
        private static Random _Random = new Random();
    }
}
