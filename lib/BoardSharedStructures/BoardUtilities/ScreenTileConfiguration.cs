using System;
using System.Windows.Media;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The tile of a screen in a mobile capsule: its background, its icon and the layout whose
    /// values it shows.
    /// </summary>
    public class ScreenTileConfiguration
    {
        /// <summary>
        /// The background of the tile.
        /// </summary>
        public Brush Background { get; set; }

        /// <summary>
        /// The icon of the tile.
        /// </summary>
        public Brush Icon { get; set; }

        /// <summary>
        /// The layout whose values the tile shows; null for none.
        /// </summary>
        public TileLayout Layout { get; set; }
    }
}
