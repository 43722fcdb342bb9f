using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cell changed by data entry, as sent to the server: its place in the layout result, its
    /// old and new value, and the cube it is based on when the value is taken from another cube.
    /// </summary>
    [Serializable]
    public class SpreadCellChangedClass
    {
        /// <summary>
        /// Row of the cell in the layout result.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Column of the cell in the layout result.
        /// </summary>
        public int Col { get; set; }

        /// <summary>
        /// The value before the change.
        /// </summary>
        public object OldValue { get; set; }

        /// <summary>
        /// The value after the change.
        /// </summary>
        public object NewValue { get; set; }

        /// <summary>
        /// The cube whose value the cell takes; null for a value typed in.
        /// </summary>
        public string BasedOnCubeName { get; set; }

        /// <summary>
        /// The value is taken from the previous year of that cube.
        /// </summary>
        public bool BasedOnPreviousYear { get; set; }
    }
}
