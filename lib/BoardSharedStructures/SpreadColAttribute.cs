using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// What one column of a layout result stands for: its block, its kind and the entity element
    /// it shows.
    /// </summary>
    [Serializable]
    public class SpreadColAttribute : ISpreadAttributeWithType
    {
        /// <summary>
        /// The block the column belongs to; empty for row-header columns.
        /// </summary>
        public Guid BlockID { get; set; }

        /// <summary>
        /// Kind of data the column holds.
        /// </summary>
        public ColumnTypeEnum ColumnType { get; set; }

        /// <summary>
        /// Kind of column (value, total, label, ...).
        /// </summary>
        public LTVGenum LTVGtype { get; set; }

        /// <summary>
        /// The entity of the column; 0 or less when the column is not by entity.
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
        /// The entity's level among the column entities.
        /// </summary>
        public int EntityOrdinalPosition { get; set; }

        /// <summary>
        /// The block's position in the data dictionary.
        /// </summary>
        public int BlockDDv { get; set; }

        /// <summary>
        /// The block's position in the layout.
        /// </summary>
        public int BlockPosition { get; set; }

        /// <summary>
        /// The column heading.
        /// </summary>
        public string ColHeading { get; set; }

        /// <summary>
        /// Column of the result values this column reads.
        /// </summary>
        public int ColInValues { get; set; }

        /// <summary>
        /// Column number in the server's spreadsheet.
        /// </summary>
        public int SpreadCol { get; set; }
    }
}
