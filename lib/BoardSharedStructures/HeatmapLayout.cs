using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a heat map: the cells of a matrix of two entities, sized and coloured by blocks.
    /// </summary>
    [Serializable]
    public class HeatmapLayout : MultiBlockLayout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public HeatmapLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public HeatmapLayout(string databaseName)
            : base(databaseName)
        {
        }

        /// <summary>
        /// Every value block is drawn in its own tile instead of one at a time.
        /// </summary>
        public bool TiledView { get; set; }

        /// <summary>
        /// Only one value block is shown, chosen by the user.
        /// </summary>
        public bool SingleBlockView { get; set; }
    }
}
