using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The tile of each screen of a mobile capsule, by screen identifier.
    /// </summary>
    public class ScreenTilesConfiguration
    {
        private readonly Dictionary<Guid, ScreenTileConfiguration> _tiles = new Dictionary<Guid, ScreenTileConfiguration>();

        /// <summary>
        /// The tile of a screen; null when it has none yet.
        /// </summary>
        public ScreenTileConfiguration GetConfiguration(Guid screenId)
        {
            ScreenTileConfiguration tile;
            return _tiles.TryGetValue(screenId, out tile) ? tile : null;
        }

        /// <summary>
        /// Sets (or, with null, removes) the tile of a screen.
        /// </summary>
        public void SetConfiguration(Guid screenId, ScreenTileConfiguration configuration)
        {
            if (configuration == null)
            {
                _tiles.Remove(screenId);
            }
            else
            {
                _tiles[screenId] = configuration;
            }
        }
    }
}
