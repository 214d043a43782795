using GaltaRa.Common.Aviation.Airports;
using GaltaRa.Utilities.General;
using GaltaRa.Common.FlightSimualator.SceneryBGL;
using GaltaRa.Common.FlightSimulator.Flightplans;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GaltaRa.Common.FlightSimulator.Airports
{
    /// <summary>
    /// An airport built from scenery BGL files, with its parking spots, taxiway points, taxi paths
    /// and the flight plans that serve it.
    /// </summary>
    public class Airport_FlightSimulator : Airport
    {
        private List<AirportBGLInfo> airportbgls = new List<AirportBGLInfo>();

        /// <summary>
        /// Gets all the known BGL files for this airport.
        /// </summary>
        public ReadOnlyCollection<AirportBGLInfo> AirportBGLs => airportbgls.AsReadOnly();

        /// <summary>
        /// The record that is read during BGL reading, if provided.
        /// </summary>
        public AirportBGLRecord AirportBGLRecord
        {
            get; set;
        }

        /// <summary>
        /// Gets a list of all flights departing from or arriving at this airport.
        /// </summary>
        public List<Leg> Flights {
            // Rebuilt on every read by scanning each airline's schedule, so callers get a fresh
            // list that does not track later changes.
            get { 
                List<Leg> r = new List<Leg>();
                foreach(Flightplan f in Airlines)
                {
                    // A leg that departs from and arrives at this airport is added once, since
                    // both tests sit in one predicate.
                    r.AddRange(f.Schedule.Flights.Where(n => n.DepartureAirport.ID == ID || n.ArrivalAirport.ID == ID));
                }
                return r;
            }
        }
        /// <summary>
        /// A list of all the airlines that have a presence at this airport.
        /// </summary>
        public ObservableCollection<Flightplan> Airlines { get; } = new ObservableCollection<Flightplan>();

        public List<TaxiwayPoint> TaxiwayPoints = new List<TaxiwayPoint>();
        public List<Taxiway> Taxiways = new List<Taxiway>();

        /// <summary>
        /// To create a new Aiport_FlightSimulator, set ID and name.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public Airport_FlightSimulator(string id, string name) : base(id)
        {
            Name = name;
        }

        public Airport_FlightSimulator(string id) : base(id)
        {
        }

        /// <summary>
        /// Adds a new BGL file that references this airport's data. File is not read.
        /// </summary>
        /// <param name="airportBGL">a powered file object pointing to a BGL file.</param>
        public void AddBGL(AirportBGLInfo airportBGL)
        {
            // Each added BGL overwrites name, location and elevation, so the last file added wins.
            airportbgls.Add(airportBGL);
            Name = airportBGL.Name;
            Location = new GeoPoint(airportBGL.Lat, airportBGL.Lon);
            Location.setELEV(airportBGL.Elev);
            // Elevation is truncated toward zero by the cast, so 12.9 becomes 12.
            Elevation = (int)airportBGL.Elev;
            // The airport takes the code found in the BGL when it differs from its current ID.
            if (airportBGL.Code != ID)
            {
                ChangeID(airportBGL.Code);
            }
        }

        /// <summary>
        /// Clears all BGL pointers.
        /// </summary>
        public void ClearBGL()
        {
            airportbgls.Clear();
        }

        /// <summary>
        /// Reads the airport record from the most recently added BGL.
        /// </summary>
        public void ReadAirportBGLRecord()
        {
            // Throws when no BGL has been added, because Last() needs at least one entry.
            AirportBGLRecord = new SceneryBGL.SceneryBGL(AirportBGLs.Last().Path, AirportBGLs.Last().FSType).GetAirportBGLRecord(AirportBGLs.Last().Pointer, AirportBGLs.Last().RecSize);

            // The record's location replaces the one set in AddBGL.
            Location = AirportBGLRecord.Location;

            foreach (ParkingBGLEntry p in AirportBGLRecord.Parkings)
            {
                // Parking spots must be loaded before taxi paths, because type 3 paths look up
                // their parking by index.
                ParkingSpots.Add(new Parking_FlightSimulator(p));
            }

            foreach (TaxiPointBGLEntry p in AirportBGLRecord.TaxiPoints)
            {
                TaxiwayPoints.Add(new TaxiwayPoint(p));
            }

            foreach (TaxiPathBGLEntry t in AirportBGLRecord.TaxiPaths)
            {
                // Type 3 paths end at a parking spot; Single() throws when no spot, or more than
                // one, has the path's end index.
                if (t.Type == 3)
                    Taxiways.Add(new TaxiwayToParking(t, ParkingSpots.Where(n => (n as Parking_FlightSimulator).Index == t.EndIndex).Single() as Parking_FlightSimulator));
                else
                    Taxiways.Add(new Taxiway(t));
            }

            foreach (JetwayBGLEntry j in AirportBGLRecord.Jetways)
            {
                // A jetway whose name, number and suffix match no spot, or several, is skipped
                // silently.
                try
                {
                    (ParkingSpots.Where(n => n.Name == j.Name && n.Number == j.Number && n.Suffix == j.Suffix).Single() as Parking_FlightSimulator).HasJetway = true;
                }
                catch
                {

                }
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
