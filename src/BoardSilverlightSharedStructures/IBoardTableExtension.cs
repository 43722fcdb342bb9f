/*
 * Builds a plain-text list of "header: value" lines from a board data view, and finds blocks by
 * id. CalculateHeaders first fills columnHeaders with each column title from the table, keyed by
 * column index. It then walks the cells and appends one line to buffer for each cell that has a
 * column attribute, a non-empty block id and a block that is not hidden.
 */
using BoardSharedStructures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// Extends the board table metohds.
    /// </summary>
    public static class IBoardTableExtension
    {
        /// <summary>
        /// Gets the block by block id.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <param name="blocks">The blocks collection.</param>
        /// <returns> The found block. </returns>
        public static Block GetBlockById(Guid blockId, List<Block> blocks)
        {
            // A linear scan where the first match wins; when no block has the id, the default for
            // Block is returned.
            return blocks.FirstOrDefault(block => block.ID.Equals(blockId));
        }

        public static void CalculateHeaders(this IBoardDataViewTable boardDataViewTable, string seperator, StringBuilder buffer, Dictionary<int, string> columnHeaders, IBoardTable<IBoardDataViewValue> table, List<Block> blocks)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so columnHeaders must
            // not already hold these column indices, for example from an earlier call.
            boardDataViewTable.IterateOverColumnTitles((cell, colIndex) => columnHeaders.Add(colIndex, table.GetColumnTitle(colIndex)));
            boardDataViewTable.IterateOverCells((cell, colIndex) =>
            {
                if (!cell.HasColumnAttribute())
                {
                    // Cells without a column attribute are skipped but still return true, the same
                    // as cells that are written.
                    return true;
                }
                var sourceBlockId = cell.GetBlockID();
                if (!sourceBlockId.Equals(Guid.Empty))
                {
                    var block = GetBlockById(sourceBlockId, blocks);
                    if (!block.Hidden)
                    {
                        // An empty or null column title falls back to the block label. For
                        // example, a column 2 with title "" and block label "Sales" yields "Sales:
                        // " plus the formatted value and CRLF, after the text passes through the
                        // Localize call.
                        buffer.Append(BoardUtilities.Globalization.Localize.CapsuleWithCheckDesignMode(String.IsNullOrEmpty(columnHeaders[colIndex]) ? block.Label : columnHeaders[colIndex]) + ": " + cell.GetFormattedValue() + "\r\n");

                    }
                }
                return true;

            });
        }
    }
}
