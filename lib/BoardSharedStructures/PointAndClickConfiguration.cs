using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The settings a point-and-click block is created with.
    /// </summary>
    public class PointAndClickConfiguration
    {
        /// <summary>
        /// Creates the settings of a mode.
        /// </summary>
        public PointAndClickConfiguration(PointAndClickMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// Where the block keeps its formulas.
        /// </summary>
        public PointAndClickMode Mode { get; private set; }
    }
}
