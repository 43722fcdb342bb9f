using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the rows of a layout are sorted: by the values of one block, ascending or descending,
    /// optionally keeping only the first rows.
    /// </summary>
    [Serializable]
    public class LayoutSort
    {
        /// <summary>
        /// Sorting is on.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Ascending order; descending otherwise.
        /// </summary>
        public bool AscSort { get; set; }

        /// <summary>
        /// The block whose values give the order.
        /// </summary>
        public Guid ChosenBlock { get; set; }

        /// <summary>
        /// How many rows are kept after sorting; 0 keeps them all.
        /// </summary>
        public int KeepTop { get; set; }
    }
}
