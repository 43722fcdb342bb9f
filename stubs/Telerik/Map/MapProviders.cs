// Stand-in for Telerik UI for WPF: the map providers (where map imagery comes from). The
// stand-in fetches no imagery.
using System;

namespace Telerik.Windows.Controls.Map
{
    /// <summary>
    /// A source of map imagery.
    /// </summary>
    public abstract class MapProviderBase
    {
    }

    /// <summary>
    /// Imagery from OpenStreetMap tiles.
    /// </summary>
    public class OpenStreetMapProvider : MapProviderBase
    {
    }

    /// <summary>
    /// Imagery from Bing Maps tiles.
    /// </summary>
    public class BingMapProvider : MapProviderBase
    {
    }

    /// <summary>
    /// One image, stretched over a rectangle of the map.
    /// </summary>
    public class UriImageProvider : MapProviderBase
    {
        /// <summary>
        /// Gets or sets where the image is.
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// Gets or sets the rectangle of the map the image covers.
        /// </summary>
        public LocationRect GeoBounds { get; set; }
    }
}
