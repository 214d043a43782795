using System;
using GaltaRa.Utilities.General;
using Math = GaltaRa.Utilities.General.Math;

namespace GaltaRa.Databases.Airports {

    /// <summary>
    /// The class describes a location within a coordinate system that consists of 
    /// Latitude, Longitude and Height
    /// </summary>
    public class Location {
        /// <summary>
        /// Both GeoCoords are created without a Type, so the sign letter is not set by Latitude or
        /// Longitude writes and no range check applies here.
        /// </summary>
        private GeoCoord _Latitude;
        private GeoCoord _Longitude;
        private double _Height;

        /// <summary>
        /// Sets or returns the Latitude in decimal degrees.
        /// </summary>
        public double Latitude {
            get {
                return _Latitude.Value;
            }
            set {
                _Latitude.Value = value;
            }
        }

        /// <summary>
        /// Sets or returns the LOngitude in decimal degrees.
        /// </summary>
        public double Longitude {
            get {
                return _Longitude.Value;
            }
            set {
                _Longitude.Value = value;
            }
        }

        /// <summary>
        /// Sets or returns the Height in ft above MSL.
        /// </summary>
        public double Height {
            get {
                return _Height;
            }
            set {
                _Height = value;
            }
        }

        /// <summary>
        /// This event is raised by <c>OnLatitudeChanged</c>
        /// </summary>
        public event EventHandler<ChangeEventArgs> LatitudeChanged;

        /// <summary>
        /// This event is raised by <c>OnLongitudeChanged</c>
        /// </summary>
        public event EventHandler<ChangeEventArgs> LongitudeChanged;

        /// <summary>
        /// This event is raised by <c>OnHeightChanged</c>
        /// </summary>
        public event EventHandler<ChangeEventArgs> HeightChanged;

        /// <summary>
        /// Instantiates a new Location object
        /// </summary>
        public Location() {
            _Latitude = new GeoCoord();
            _Longitude = new GeoCoord();
        }

        /// <summary>
        /// Builds a new Location object using provided parameters
        /// </summary>
        /// <param name="lat">
        /// The latitude in decimal degrees
        /// </param>
        /// <param name="lon">
        /// The longitude in decimal degrees
        /// </param>
        /// <param name="height">
        /// The height in ft above MSL
        /// </param>
        /// <returns></returns>
        public static Location LocationBuilder(double lat, double lon, double height) {
            // Values are stored as given; unlike GeoCoordBuilder, no range check or error list is
            // involved.
            return new Location() {
                Latitude = lat,
                Longitude = lon,
                Height = height
            };
        }

        /// <summary>
        /// Calculates an offset location from a given base distance and heading.
        /// </summary>
        /// <param name="distance">
        /// The distance to "walk" from the current location in miles
        /// </param>
        /// <param name="heading">
        /// The heading 
        /// </param>
        /// <param name="height">
        /// The height of the new location in ft above MSL
        /// </param>
        /// <returns></returns>
        public Location OffsetLocation(double distance, double heading, double height) {
            // The result array holds latitude at index 0 and longitude at index 1.
            double[] coords = Math.CalculateCoordinates(_Latitude.Value, _Longitude.Value, distance, heading);
            return LocationBuilder(coords[0], coords[1], height);
        }

        /// <summary>
        /// The event to indicate the change of Latitude.
        /// </summary>
        /// <param name="e">
        /// The event that triggered the change.
        /// </param>
        protected virtual void OnLatitudeChanged(ChangeEventArgs e) {
            // Copying the delegate into a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            EventHandler<ChangeEventArgs> handler = LatitudeChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The event to indicate the change of Longitude.
        /// </summary>
        /// <param name="e">
        /// The event that triggered the change.
        /// </param>
        protected virtual void OnLongitudeChanged(ChangeEventArgs e) {
            EventHandler<ChangeEventArgs> handler = LongitudeChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The event to indicate the change of height.
        /// </summary>
        /// <param name="e">
        /// The event that triggered the change.
        /// </param>
        protected virtual void OnHeightChanged(ChangeEventArgs e) {
            EventHandler<ChangeEventArgs> handler = HeightChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Calculates the distance (in nautical miles) from one Location to another.
        /// </summary>
        /// <param name="l">
        /// The other location.
        /// </param>
        /// <returns>
        /// Distance in nauitcal miles as double
        /// </returns>
        public double Distance(Location l) {
            return Math.Distance(Latitude, Longitude, l.Latitude, l.Longitude);
        }

        /// <summary>
        /// Returns the heading (true) to travel from this location to another.
        /// </summary>
        /// <param name="l">
        /// The other location
        /// </param>
        /// <returns>
        /// The heading in degrees as a double
        /// </returns>
        public double Heading(Location l) {
            return Math.Heading(Latitude, Longitude, l.Latitude, l.Longitude);
        }

        /// <summary>
        /// Returns a point the given distance along the way toward the destination; the new
        /// location keeps this location's height.
        /// </summary>
        public Location IntermediateLocation(Location destination, double distance) {
            double[] coords = Math.CalculateIntermediatePoint(Latitude, Longitude, destination.Latitude, destination.Longitude, distance);
            return LocationBuilder(coords[0], coords[1], _Height);
        }
    }
}
