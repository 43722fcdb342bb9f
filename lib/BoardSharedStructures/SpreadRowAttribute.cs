using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// What one row of a layout result stands for: its kind and the entity element it shows.
    /// </summary>
    [Serializable]
    public class SpreadRowAttribute : ISpreadAttributeWithType
    {
        /// <summary>
        /// Kind of row (value, total, grand total, label, ...).
        /// </summary>
        public LTVGenum LTVGtype { get; set; }

        /// <summary>
        /// The entity of the row's deepest level.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The element of that entity.
        /// </summary>
        public int ElementIdx { get; set; }

        /// <summary>
        /// The element's description as shown.
        /// </summary>
        public string ElementDescription { get; set; }

        /// <summary>
        /// The entity's position in the data dictionary.
        /// </summary>
        public int EntityDDe { get; set; }

        /// <summary>
        /// The entity's level among the row entities, from the outermost.
        /// </summary>
        public int EntityOrdinalPosition { get; set; }

        /// <summary>
        /// The entity's level among the row entities, from the innermost.
        /// </summary>
        public int EntityOrdinalPositionReverse { get; set; }

        /// <summary>
        /// Counts the group breaks met before this row.
        /// </summary>
        public int BreakRowCounter { get; set; }

        /// <summary>
        /// Row number in the server's spreadsheet.
        /// </summary>
        public int SpreadRow { get; set; }

        /// <summary>
        /// Row of the result values this row reads.
        /// </summary>
        public int RowInValues { get; set; }

        /// <summary>
        /// Row of the server's raw values this row reads.
        /// </summary>
        public int RowInValuesROW { get; set; }

        /// <summary>
        /// The row passed the layout's row filters.
        /// </summary>
        public bool RowOk { get; set; }

        /// <summary>
        /// The row this one refers to (a total refers to its first detail row).
        /// </summary>
        public int RowReference { get; set; }
    }
}
