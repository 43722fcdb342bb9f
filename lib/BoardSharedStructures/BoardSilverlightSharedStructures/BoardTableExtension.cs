using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BoardSharedStructures;
using BoardUtilities.Globalization;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// Helpers on tables of layout values.
    /// </summary>
    public static class BoardTableExtension
    {
        /// <summary>
        /// The tool tip of one row: a "title: value" line for every cell of the row that comes
        /// from a visible block, the title being the column title or, when that is empty, the
        /// block's label.
        /// </summary>
        public static string GetToolTipData(this IBoardTable<IBoardDataViewValue> table, int row, List<Block> blocks)
        {
            var buffer = new StringBuilder();
            if (table == null || row < 0 || row >= table.Rows)
            {
                return string.Empty;
            }
            for (int col = 0; col < table.Columns; col++)
            {
                IBoardDataViewValue cell = table.GetCell(row, col);
                if (cell == null || !cell.HasColumnAttribute())
                {
                    continue;
                }
                Guid blockId = cell.GetBlockID();
                if (blockId == Guid.Empty)
                {
                    continue;
                }
                Block block = blocks == null ? null : blocks.FirstOrDefault(b => b.ID == blockId);
                if (block == null || block.Hidden)
                {
                    continue;
                }
                string title = table.GetColumnTitle(col);
                buffer.Append(Localize.CapsuleWithCheckDesignMode(string.IsNullOrEmpty(title) ? block.Label : title));
                buffer.Append(": ");
                buffer.Append(cell.GetFormattedValue());
                buffer.Append("\r\n");
            }
            return buffer.ToString();
        }
    }
}
