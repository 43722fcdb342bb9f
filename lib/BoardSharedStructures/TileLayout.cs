using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a mobile tile: the block giving the tile's label and the blocks whose values
    /// it shows.
    /// </summary>
    [Serializable]
    public class TileLayout : Layout
    {
        /// <summary>
        /// Creates an empty tile layout.
        /// </summary>
        public TileLayout()
        {
            ValueBlocksIds = new GuidList();
        }

        /// <summary>
        /// Creates an empty tile layout on the given database.
        /// </summary>
        public TileLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The block giving the tile's label.
        /// </summary>
        public Guid LabelBlockId { get; set; }

        /// <summary>
        /// The blocks whose values the tile shows.
        /// </summary>
        public GuidList ValueBlocksIds { get; set; }
    }
}
