using System;

namespace BoardUtilities
{
    /// <summary>
    /// Direction in which items are laid out or aligned.
    /// </summary>
    public enum AlignDirection
    {
        /// <summary>
        /// The blocks side by side, one column each, and the row entities down the rows: the
        /// default.
        /// </summary>
        Horizontal,
        /// <summary>
        /// The blocks one under another, one row each, and the row entities across the columns.
        /// </summary>
        Vertical,
        VerticalBiDirectional,
        /// <summary>
        /// The horizontal direction, under the names some readers use: the same value as
        /// <see cref="Horizontal"/>. The grids build a horizontal table for Columns and H, and
        /// the block widths (one column a block) are offered for ByRow.
        /// </summary>
        Columns = Horizontal,
        H = Horizontal,
        Horizontally = Horizontal,
        ByRow = Horizontal,
        /// <summary>
        /// The vertical direction, under the names some readers use: the same value as
        /// <see cref="Vertical"/>. The grid's toolbar takes the narrow indent for Left, as its
        /// row indicator does for V.
        /// </summary>
        Rows = Vertical,
        V = Vertical,
        Vertically = Vertical,
        vertical = Vertical,
        Left = Vertical,
    }
}
