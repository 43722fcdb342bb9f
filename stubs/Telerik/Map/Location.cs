// Stand-in for Telerik UI for WPF: a geographic location and a rectangle of locations.
using System;

namespace Telerik.Windows.Controls.Map
{
    /// <summary>
    /// A point on the map, in degrees.
    /// </summary>
    public struct Location
    {
        /// <summary>
        /// Creates the location at the latitude and longitude.
        /// </summary>
        public Location(double latitude, double longitude) : this()
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Degrees north of the equator (negative: south).
        /// </summary>
        public double Latitude { get; private set; }

        /// <summary>
        /// Degrees east of Greenwich (negative: west).
        /// </summary>
        public double Longitude { get; private set; }
    }

    /// <summary>
    /// A rectangle on the map, from its north-west corner, in degrees. Two rectangles are equal
    /// when their corners are.
    /// </summary>
    public struct LocationRect : IEquatable<LocationRect>
    {
        /// <summary>
        /// Creates the rectangle from its north edge, west edge, width (degrees of longitude) and
        /// height (degrees of latitude).
        /// </summary>
        public LocationRect(double north, double west, double width, double height) : this()
        {
            North = north;
            West = west;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Creates the rectangle between two opposite corners, given in either order.
        /// </summary>
        public LocationRect(Location first, Location second)
            : this(Math.Max(first.Latitude, second.Latitude), Math.Min(first.Longitude, second.Longitude),
                   Math.Abs(first.Longitude - second.Longitude), Math.Abs(first.Latitude - second.Latitude))
        {
        }

        /// <summary>
        /// The latitude of the north edge.
        /// </summary>
        public double North { get; private set; }

        /// <summary>
        /// The longitude of the west edge.
        /// </summary>
        public double West { get; private set; }

        /// <summary>
        /// The width, in degrees of longitude.
        /// </summary>
        public double Width { get; private set; }

        /// <summary>
        /// The height, in degrees of latitude.
        /// </summary>
        public double Height { get; private set; }

        /// <summary>
        /// Whether the location lies inside the rectangle or on its edge.
        /// </summary>
        internal bool Contains(Location location)
        {
            return location.Latitude <= North && location.Latitude >= North - Height
                && location.Longitude >= West && location.Longitude <= West + Width;
        }

        /// <summary>
        /// Whether both rectangles have the same corners.
        /// </summary>
        public static bool operator ==(LocationRect left, LocationRect right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Whether the rectangles differ in a corner.
        /// </summary>
        public static bool operator !=(LocationRect left, LocationRect right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Whether both rectangles have the same corners.
        /// </summary>
        public bool Equals(LocationRect other)
        {
            return North == other.North && West == other.West && Width == other.Width && Height == other.Height;
        }

        /// <summary>
        /// Whether the object is a rectangle with the same corners.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LocationRect && Equals((LocationRect)obj);
        }

        /// <summary>
        /// A hash of the corners.
        /// </summary>
        public override int GetHashCode()
        {
            return North.GetHashCode() ^ (West.GetHashCode() * 397) ^ (Width.GetHashCode() * 17) ^ Height.GetHashCode();
        }
    }

    /// <summary>
    /// The zoom levels a map item is shown at.
    /// </summary>
    public struct ZoomRange
    {
        /// <summary>
        /// Creates the range from the lowest to the highest zoom level.
        /// </summary>
        public ZoomRange(int min, int max) : this()
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// The lowest zoom level.
        /// </summary>
        public int Min { get; private set; }

        /// <summary>
        /// The highest zoom level.
        /// </summary>
        public int Max { get; private set; }
    }
}
