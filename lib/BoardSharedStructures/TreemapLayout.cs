using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a treemap: nested rectangles sized by the value blocks and coloured by the colour blocks.
    /// </summary>
    [Serializable]
    public class TreemapLayout : MultiBlockLayout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public TreemapLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public TreemapLayout(string databaseName)
            : base(databaseName)
        {
        }
    }
}
