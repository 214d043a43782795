/*
 * A geographic point with latitude, longitude and height. Latitude and longitude are stored as two
 * GeoCoord objects, and the double properties read and write their Value directly. Distance,
 * Heading and IntermediateLocation pass this point and another one to the shared Math utility
 * routines. The change events are raised through protected virtual methods that derived classes
 * can override or call.
 */
using System;
using GaltaRa.Utilities;
using GaltaRa.Utilities.General;

namespace GaltaRa.TrafficTools.General.Geo {
    public class Location {
        private GeoCoord myLatitude;
        private GeoCoord myLongitude;
        private double myHeight;

        public double Latitude { 
            get {
                return myLatitude.Value;
            } set {
                myLatitude.Value = value;
            }
        }

        public double Longitude {
            get {
                return myLongitude.Value;
            }
            set {
                myLongitude.Value = value;
            }
        }
        
        public double Height { 
            get {
                return myHeight;
            } set {
                myHeight = value;
            }
        }

        public event EventHandler<ChangeEventArgs> LatitudeChanged;
        public event EventHandler<ChangeEventArgs> LongitudeChanged;
        public event EventHandler<ChangeEventArgs> HeightChanged;
        
        public Location() {
            // Both coordinates are created here because the Latitude and Longitude properties
            // write straight to them.
            myLatitude = new GeoCoord();
            myLongitude = new GeoCoord();
        }

        public static Location LocationBuilder(double lat, double lon, double height) {
            // The values go through the Value setter, which does no range check; only
            // GeoCoordBuilder checks ranges.
            return new Location() { Latitude = lat, Longitude = lon, Height = height};
        }

        protected virtual void OnLatitudeChanged(ChangeEventArgs e) {
            // The null-conditional call does nothing when no handler is attached.
            LatitudeChanged?.Invoke(this, e);
        }

        protected virtual void OnLongitudeChanged(ChangeEventArgs e) {
            LongitudeChanged?.Invoke(this, e);
        }

        protected virtual void OnHeightChanged(ChangeEventArgs e) {
            HeightChanged?.Invoke(this, e);
        }

        public double Distance(Location l) {
            return GaltaRa.Utilities.General.Math.Distance(this.Latitude, this.Longitude, l.Latitude, l.Longitude);
        }

        public double Heading(Location l) {
            return GaltaRa.Utilities.General.Math.Heading(this.Latitude, this.Longitude, l.Latitude, l.Longitude);
        }

        public Location IntermediateLocation(Location destination, double distance) {
            // The returned array holds latitude first and longitude second.
            double[] p = GaltaRa.Utilities.General.Math.CalculateIntermediatePoint(this.Latitude, this.Longitude, destination.Latitude, destination.Longitude, distance);
            // The new point keeps this point's height and does not interpolate toward the
            // destination's height.
            return Location.LocationBuilder(p[0], p[1], this.myHeight);
        }
    }

}
