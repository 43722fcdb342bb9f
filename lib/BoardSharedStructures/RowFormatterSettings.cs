using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The row format applied to a grid: its name and entity, the formats by member (or by group)
    /// and how they apply.
    /// </summary>
    [Serializable]
    public class RowFormatterSettings
    {
        /// <summary>
        /// Creates settings that format nothing.
        /// </summary>
        public RowFormatterSettings()
        {
            RowFormatterMode = RowFormatterMode.Row;
        }

        /// <summary>
        /// The name of the row format; null when none is loaded.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The entity whose members the formats are keyed by.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// How the formats apply.
        /// </summary>
        public RowFormatterMode RowFormatterMode { get; set; }

        /// <summary>
        /// The format of every row, when one applies to all of them.
        /// </summary>
        public RowFormat DefaultRowFormat { get; set; }

        /// <summary>
        /// The formats by member of the entity (-1 for the default one).
        /// </summary>
        public GenericSerializableHashtable<int, RowFormat> RowFormatter { get; set; }

        /// <summary>
        /// The formats of the group-by rows, by row of the result.
        /// </summary>
        public GenericSerializableHashtable<int, RowFormat> GroupByRowFormatter { get; set; }

        /// <summary>
        /// True when no format is set.
        /// </summary>
        public bool IsEmpty()
        {
            return DefaultRowFormat == null
                && (RowFormatter == null || RowFormatter.Count == 0)
                && (GroupByRowFormatter == null || GroupByRowFormatter.Count == 0);
        }
    }
}
