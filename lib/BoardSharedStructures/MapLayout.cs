using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a map: spots placed by two coordinate blocks, sized by the value blocks and coloured by the colour blocks.
    /// </summary>
    [Serializable]
    public class MapLayout : MultiBlockLayout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public MapLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public MapLayout(string databaseName)
            : base(databaseName)
        {
        }

        /// <summary>
        /// The block giving the latitude of each spot.
        /// </summary>
        public Guid CoordinatesLatitudeFieldID { get; set; }

        /// <summary>
        /// The block giving the longitude of each spot.
        /// </summary>
        public Guid CoordinatesLongitudeFieldID { get; set; }
    }
}
