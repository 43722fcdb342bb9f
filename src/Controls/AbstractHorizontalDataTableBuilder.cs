/*
 * Builds the DataTable behind a horizontal data view from a layout response. Group columns come
 * from the leading Layout rows of the response, value columns take their names from response row
 * 1, and each data row gets one formatted BoardDataViewValue per response column. The code reads
 * response column i from table column i - 1 when it fills cells, reads column names and moves
 * totals. Column min and max dictionaries are seeded when columns are created and narrowed while
 * cells are filled. InitRowColFormat builds the per-column format map that CreateAndInitRow
 * applies, and MoveGrandTotalColumns reorders the columns for total alignment and flattened
 * entities.
 */
using BoardSharedStructures;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;


namespace BoardToolbox.Controls
{
    /// <summary>
    /// Horizontal variant of the table builder; m_GroupDescriptions, inherited from the base, is
    /// shared between the group-column fill and the column reordering.
    /// </summary>
    public abstract class AbstractHorizontalDataTableBuilder : AbstractDataTableBuilder
    {
        /// <summary>
        /// Moves total columns to the left edge or just after the first column, then moves the
        /// flattened group columns to the front, or right after the totals when totals are
        /// left-aligned.
        /// </summary>
        protected override void MoveGrandTotalColumns(BoardDataTable tempDT, CoreLayout layout, LayoutResponse result, Dictionary<int, string> entitiesToFlatten)
        {
            // Insert position for totals when they are neither left- nor right-aligned; with left
            // alignment it later becomes the number of totals, so flattened columns land after
            // them.
            var indexPriority = 1;
            if (layout.TotalsAlign != HorizontalAlign.Right)
            {
                var totalIndices = new List<int>();
                for (var j = 1; j < result.SpreadColAttributes.Length; j++)
                {
                    if (result.SpreadColAttributes[j].LTVGtype == LTVGenum.Total)
                    {
                        totalIndices.Add(j);
                    }
                }
                // Left puts the first total at ordinal 0; any other non-right alignment puts it at
                // ordinal 1, after the first column.
                var startTotalRowIdx = layout.TotalsAlign == HorizontalAlign.Left ? 0 : indexPriority;

                foreach (var idx in totalIndices)
                {
                    // Response column idx lives at table column idx - 1. Totals are visited in
                    // ascending order and each moves to a position before all later totals, so the
                    // later indices still point at the right columns.
                    tempDT.Columns[idx - 1].SetOrdinal(startTotalRowIdx++);
                }
                if (layout.TotalsAlign == HorizontalAlign.Left)
                {
                    indexPriority = totalIndices.Count;
                }
            }

            //Flatten Block
            if (entitiesToFlatten.Count > 0)
            {
                // With three left-aligned totals, flattened columns start at ordinal 3; otherwise
                // they start at 0.
                var index = layout.TotalsAlign == HorizontalAlign.Left ? indexPriority : 0;
                // Walks backwards and inserts each match at the same index, so the flattened
                // columns end up in their original group order.
                for (var i = m_GroupDescriptions.Count - 1; i >= 0; i--)
                {
                    foreach (var pair in entitiesToFlatten)
                    {
                        // Group column names carry a trailing space, so they are trimmed before
                        // being compared with the flatten entity names. The untrimmed name is
                        // still needed to look up the column.
                        if (m_GroupDescriptions[i].Trim() == pair.Value)
                        {
                            tempDT.Columns[m_GroupDescriptions[i]].SetOrdinal(index);
                            // Leaves only the inner loop once this group column has been placed.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one BoardDataViewValue column per response column from index 1, named after that
        /// column's cell in response row 1, and seeds its min/max tracking.
        /// </summary>
        protected override void DataViewFillColumns(BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, Dictionary<int, string> entitiesToFlatten)
        {
            // Copies the first column's heading cell into its column attribute when present,
            // before TranslateLayoutResponse is run on row 1.
            if (result.Values[1, 1] != null)
            {
                result.SpreadColAttributes[1].ColHeading = result.Values[1, 1].ToString(); //Refresh
            }
            TranslateLayoutResponse(result, 1);
            for (var i = 1; i < result.Values.GetLength(1); i++)
            {
                var sb = new StringBuilder();
                var headingPostfix = result.Values[1, i] == null ? string.Empty : result.Values[1, i].ToString();

                sb.Append(headingPostfix);
                // An empty heading becomes a single space, so the column still gets a non-empty
                // name.
                if (sb.Length == 0)
                {
                    sb.Append(" ");
                }
                //Needs to be done like this here because Replicator does some funny things...
                var colName = sb.ToString();
                // Appends spaces until the name is unused. Headings "Sales", "", "Sales" become
                // "Sales", " " and "Sales ".
                while (tempDT.Columns.Cast<DataColumn>().Any(col => col.ColumnName.Equals(colName)))
                {
                    sb.Append(" ");
                    colName = sb.ToString();
                }
                // Only when flattening and no column exists yet, the name becomes the localized
                // description of the last row entity. This replaces the deduplicated name.
                if (entitiesToFlatten.Count > 0 && tempDT.Columns.Count == 0 && coreLayout.ByRowIdx.Any() && dd.GetEntity(coreLayout.ByRowIdx.LastOrDefault()) != null)
                {
                    sb = new StringBuilder(BoardUtilities.Globalization.Localize.CapsuleWithCheckDesignMode(dd.GetEntity(coreLayout.ByRowIdx.LastOrDefault()).Description));
                }
                tempDT.Columns.Add(new DataColumn(sb.ToString(), typeof(BoardDataViewValue)));
                // Keyed by response column index i. The extreme seeds let the first parsed value
                // in CreateAndInitRow set both the min and the max.
                tempDT.ColumnMinValue.Add(i, int.MaxValue);
                tempDT.ColumnMaxValue.Add(i, int.MinValue);
            }
        }

        /// <summary>
        /// Adds a column for each leading group row and records its name in m_GroupDescriptions.
        /// Optionally it also adds columns for row entities that have no such group row.
        /// </summary>
        protected override void DataViewFillGroupColumns(BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, bool fillMissingColumns)
        {
            var missingFlattenEntityIndexes = new List<int>();
            if (fillMissingColumns)
            {
                // Candidates are every row entity except the last one.
                for (var i = 0; i < (coreLayout.ByRowIdx.Count - 1); i++)
                {
                    missingFlattenEntityIndexes.Add(coreLayout.ByRowIdx[i]);
                }
            }
            // Only the consecutive run of Layout rows starting at row 2 becomes group columns; the
            // loop stops at the first other type.
            for (var i = 2; i < result.SpreadRowAttributes.Length; i++)
            {
                //only add rows when there is an LTVGType of 0 (Meaning this isn't a LayoutValueCell, but a GroupXML element)
                if (result.SpreadRowAttributes[i].LTVGtype != LTVGenum.Layout)
                {
                    break;
                }

                // The trailing space is part of both the column name and the stored group
                // description. The entity is then removed from the candidate list, and List.Remove
                // drops only its first occurrence.
                var groupDescription = GetEntityName(result.SpreadRowAttributes[i].EntityIdx, dd) + " ";
                tempDT.Columns.Add(groupDescription, typeof(BoardDataViewValue));
                m_GroupDescriptions.Add(groupDescription);

                // remove the entity if it was already added
                missingFlattenEntityIndexes.Remove(result.SpreadRowAttributes[i].EntityIdx);
            }

            // Add missing flatten columns if required
            foreach (var idx in missingFlattenEntityIndexes)
            {
                // Each row entity still left in the candidate list gets a column, appended after
                // the ones found in the response.
                var groupDescription = GetEntityName(idx, dd) + " ";
                tempDT.Columns.Add(groupDescription, typeof(BoardDataViewValue));
                m_GroupDescriptions.Add(groupDescription);
            }
        }

        /// <summary>
        /// Fills data row dr from response row rowPos. Each response column i from 1 becomes a
        /// BoardDataViewValue at dr[i - 1], formatted from rule, block and global settings in that
        /// order of precedence.
        /// </summary>
        protected void CreateAndInitRow(IBoardValueOwner owner, DataRow dr, CoreLayout coreLayout, LayoutResponse result, DataTable tempDT, int columns, int rowPos, DataDictionary dd, RowFormat rowFormat, Dictionary<int, RowFormat> colFormat, ConcurrentDictionary<Guid, ColumnTypeEnum> cache, Dictionary<int, double> columnMinValue, Dictionary<int, double> columnMaxValue, bool wrapRowHeader, bool wrapTextColumns, bool isBold, bool isItalic, double fontSize, FontFamily fontFamily, PerformanceReport performanceReport, DataViewConfigurationProperties properties)
        {
            for (var i = 1; i < columns; i++) //Skip First column
            {
                //This is where the magic happens ;)
                var bdvv = new BoardDataViewValue { ColumnAttribute = result.SpreadColAttributes[i], RowPosition = rowPos, ColumnPosition = i, RowAttribute = result.SpreadRowAttributes[rowPos], Owner = owner };

                //This is a workaround for date values
                if (result.Values[rowPos, i] is DateTime)
                {
                    // A DateTime value forces the column attribute's type to DateTime.
                    bdvv.ColumnAttribute.ColumnType = ColumnTypeEnum.DateTime;
                }

                // Null response cells are treated as empty strings from here on.
                var val = result.Values[rowPos, i] ?? string.Empty;
                bdvv.TextAlignment = bdvv.ColumnAttribute.LTVGtype == LTVGenum.Layout ? TextAlignment.Left : TextAlignment.Right;
                if (bdvv.ColumnAttribute.LTVGtype == LTVGenum.Layout)
                {
                    bdvv.TextWrapping = wrapRowHeader ? TextWrapping.Wrap : TextWrapping.NoWrap;
                }

                CellFormat ruleCellFormat = null;
                if (rowFormat != null)
                {
                    // The row format is picked by the column's LTVG type and sets the cell's font
                    // first.
                    ruleCellFormat = rowFormat.GetBasedOnType(bdvv.ColumnAttribute.LTVGtype);
                    bdvv.FontFamily = ruleCellFormat.FontFamily;
                    bdvv.FontSize = ruleCellFormat.FontSize;
                    bdvv.IsBold = ruleCellFormat.IsBold;
                    bdvv.IsItalic = ruleCellFormat.IsItalic;
                }

                if (colFormat != null && colFormat.ContainsKey(i))
                {
                    // A column format replaces the row-based one entirely and is picked by the
                    // row's LTVG type. For example, if the row format has DecDigits 2 and the
                    // column format has -1, the block's decimals stay.
                    ruleCellFormat = colFormat[i].GetBasedOnType(bdvv.RowAttribute.LTVGtype);
                    // The column is analyzed only while the table is still empty, that is, once,
                    // for the first row.
                    if (tempDT.Rows.Count == 0)
                    {
                        performanceReport.AnalyzeColumn(colFormat[i], tempDT.Columns[i - 1].ColumnName, fontFamily, fontSize);
                    }
                    bdvv.FontFamily = ruleCellFormat.FontFamily;
                    bdvv.FontSize = ruleCellFormat.FontSize;
                    bdvv.IsBold = ruleCellFormat.IsBold;
                    bdvv.IsItalic = ruleCellFormat.IsItalic;

                }
                // Block settings apply only when the column's BlockID resolves to a block;
                // otherwise the else branch uses rule settings alone.
                var block = coreLayout.GetBlockByID(bdvv.ColumnAttribute.BlockID);
                if (block != null)
                {
                    CheckAndAssignColumnType(bdvv, block, dd, cache);
                    if (bdvv.ColumnAttribute.ColumnType == ColumnTypeEnum.String)
                    {
                        bdvv.TextAlignment = TextAlignment.Left;
                        if (wrapTextColumns)
                        {
                            bdvv.TextWrapping = TextWrapping.Wrap;
                        }
                    }

                    if (bdvv.ColumnAttribute.ColumnType == ColumnTypeEnum.Double)
                    {
                        // Empty numeric cells count as 0 for formatting and for the min/max range.
                        if (val.ToString() == string.Empty)
                        {
                            val = 0d;
                        }
                        if (properties != null && properties.EnableAlertsDesaturation && bdvv.RowAttribute.LTVGtype == LTVGenum.Value && StringExtension.BoardTryParseNumber(val.ToString(), out double valAsDouble))
                        {
                            // The lock on coreLayout guards the shared min/max dictionaries, so
                            // concurrent row fills update them one at a time.
                            lock (coreLayout)
                            {
                                columnMinValue[i] = Math.Min(valAsDouble, columnMinValue[i]);
                                columnMaxValue[i] = Math.Max(valAsDouble, columnMaxValue[i]);
                            }
                        }
                    }

                    // Decimals come from the block, then from the block format if it is 0 or more,
                    // then from the rule format if it is 0 or more. Block 2, block format -1 and
                    // rule 4 give 4.
                    bdvv.DecDigits = block.DecDigits;
                    if (block.BlockFormat != null)
                    {
                        var blockCellFormat = block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype);

                        if (blockCellFormat.DecDigits > -1)
                        {
                            bdvv.DecDigits = blockCellFormat.DecDigits;
                        }
                        bdvv.FormatNegativeNumbersWithParentheses = blockCellFormat.FormatNegativeNumbersWithParentheses;
                    }

                    // if rowformat or col format had decimals use it here.
                    if (ruleCellFormat != null)
                    {
                        if (ruleCellFormat.DecDigits > -1)
                        {
                            bdvv.DecDigits = ruleCellFormat.DecDigits;
                        }
                        bdvv.FormatNegativeNumbersWithParentheses = ruleCellFormat.FormatNegativeNumbersWithParentheses;
                    }
                    // Digits and parenthesis settings are assigned before the value is set;
                    // block.HideZeros is passed along with it.
                    bdvv.SetOriginalValue(block.HideZeros, val);
                    // Block fonts are used only when neither a row nor a column format applied.
                    if (ruleCellFormat == null && block.BlockFormat != null)
                    {
                        var blockCellFormat = block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype);
                        bdvv.FontFamily = blockCellFormat.FontFamily;
                        bdvv.FontSize = blockCellFormat.FontSize;
                        bdvv.IsBold = blockCellFormat.IsBold;
                        bdvv.IsItalic = blockCellFormat.IsItalic;
                    }
                    // Symbols and alignment are applied only when the formatted value is
                    // non-empty; each takes the rule format first and the block format second.
                    if (!string.IsNullOrEmpty(bdvv.FormattedValue))
                    {
                        if (ruleCellFormat != null && !string.IsNullOrEmpty(ruleCellFormat.PostSymbol))
                        {
                            bdvv.PostSymbol = ruleCellFormat.PostSymbol;
                        }
                        else if (block.BlockFormat != null && !string.IsNullOrEmpty(block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype).PostSymbol))
                        {
                            bdvv.PostSymbol = block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype).PostSymbol;
                        }
                        if (ruleCellFormat != null && !string.IsNullOrEmpty(ruleCellFormat.PreSymbol))
                        {
                            bdvv.PreSymbol = ruleCellFormat.PreSymbol;
                        }
                        else if (block.BlockFormat != null && !string.IsNullOrEmpty(block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype).PreSymbol))
                        {
                            bdvv.PreSymbol = block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype).PreSymbol;
                        }
                        if (ruleCellFormat != null && ruleCellFormat.TextAlignment != null)
                        {
                            bdvv.TextAlignment = ruleCellFormat.TextAlignment.Value;
                        }
                        else if (block.BlockFormat != null && block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype).TextAlignment != null)
                        {
                            bdvv.TextAlignment = block.BlockFormat.GetBasedOnType(bdvv.RowAttribute.LTVGtype).TextAlignment.Value;
                        }
                    }

                    // Lock flags and the suggested value come from the response's cell info when
                    // it exists.
                    var cellInfo = result.GetCellInfo(bdvv.RowPosition, bdvv.ColumnPosition);
                    if (cellInfo != null)
                    {
                        bdvv.SetSuggestedValue(block, cellInfo.SuggestedValue);
                        bdvv.IsLockedByLayout = cellInfo.IsLocked;
                        bdvv.IsTotalLockedByLayout = cellInfo.IsLockedTotal;
                        if (bdvv.IsTotalLockedByLayout)
                        {
                            // A total-locked cell gets a localized message.
                            bdvv.ValidationErrorMessage = BoardUtilities.Globalization.Localize.Me("This total is locked");
                        }
                    }
                }
                else
                {
                    // Without a block, only the rule format's symbols and alignment apply, and
                    // false is passed to SetOriginalValue where block.HideZeros is passed above.
                    if (ruleCellFormat != null && !string.IsNullOrEmpty(ruleCellFormat.PostSymbol))
                    {
                        bdvv.PostSymbol = ruleCellFormat.PostSymbol;
                    }
                    if (ruleCellFormat != null && !string.IsNullOrEmpty(ruleCellFormat.PreSymbol))
                    {
                        bdvv.PreSymbol = ruleCellFormat.PreSymbol;
                    }
                    if (ruleCellFormat != null && ruleCellFormat.TextAlignment != null)
                    {
                        bdvv.TextAlignment = ruleCellFormat.TextAlignment.Value;
                    }
                    bdvv.SetOriginalValue(false, val);
                }


                // View-wide bold and italic only switch styles on; they never turn them off.
                if (isBold && !bdvv.IsBold)
                {
                    bdvv.IsBold = true;
                }
                if (isItalic && !bdvv.IsItalic)
                {
                    bdvv.IsItalic = true;
                }
                if (fontSize > 0)
                {
                    // The view-wide size fills in only when the cell has no usable size (NaN or
                    // below 1); the family fills in only when none is set.
                    if (double.IsNaN(bdvv.FontSize) || bdvv.FontSize < 1)
                    {
                        bdvv.FontSize = fontSize;
                    }
                }
                if (fontFamily != null && bdvv.FontFamily == null)
                {
                    bdvv.FontFamily = fontFamily;
                }
                // The response column index is shifted down by one to address the table column.
                dr[i - 1] = bdvv;
            }
        }

        /// <summary>
        /// Maps response column indices to row formats for the group-by modes and records the same
        /// mapping in GroupByRowFormatter for RowAndGroupBy.
        /// </summary>
        protected static Dictionary<int, RowFormat> InitRowColFormat(CoreLayout coreLayout, LayoutResponse result, RowFormatterSettings rowFormatterSettings)
        {

            if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.Row || rowFormatterSettings.RowFormatterMode == RowFormatterMode.RowAndGroupBy)
            {
                // Row and RowAndGroupBy modes start GroupByRowFormatter empty; GroupBy mode leaves
                // it as it is.
                rowFormatterSettings.GroupByRowFormatter = new GenericSerializableHashtable<int, RowFormat>();
            }

            Dictionary<int, RowFormat> colFormat = null;
            if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.RowAndGroupBy || rowFormatterSettings.RowFormatterMode == RowFormatterMode.GroupBy)
            {
                colFormat = new Dictionary<int, RowFormat>();
                var lastByColEntityIndex = coreLayout.ByColIdx.LastOrDefault();
                RowFormat lastFoundColFormatter = null;
                // Walks from the last column down to 1. In RowAndGroupBy, a column of the last
                // by-column entity takes the formatter of the nearest formatter-entity column to
                // its right. With columns [last, last, formatter(element 7)], columns 1 and 2 get
                // RowFormatter[7].
                for (var i = result.Values.GetUpperBound(1); i >= 1; i--)
                {
                    if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.RowAndGroupBy)
                    {
                        var elementIdx = result.SpreadColAttributes[i].ElementIdx;
                        if (result.SpreadColAttributes[i].EntityIdx == rowFormatterSettings.EntityIdx)
                        {
                            // A formatter-entity column whose element has no formatter resets the
                            // carried value to null, so columns to its left get none.
                            lastFoundColFormatter = rowFormatterSettings.RowFormatter.ContainsKey(elementIdx) ? rowFormatterSettings.RowFormatter[elementIdx] : null;
                        }
                        else if (result.SpreadColAttributes[i].EntityIdx == lastByColEntityIndex && lastFoundColFormatter != null)
                        {
                            colFormat.Add(i, lastFoundColFormatter);
                            rowFormatterSettings.GroupByRowFormatter.Add(i, lastFoundColFormatter);
                        }
                    }

                    if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.GroupBy)
                    {
                        var elementIdx = result.SpreadColAttributes[i].ElementIdx;
                        // In GroupBy mode, each column of the last by-column entity looks up its
                        // own element directly.
                        if (result.SpreadColAttributes[i].EntityIdx == lastByColEntityIndex && rowFormatterSettings.RowFormatter.ContainsKey(elementIdx))
                        {
                            colFormat.Add(i, rowFormatterSettings.RowFormatter[elementIdx]);
                        }
                    }
                }
            }

            // Null for any mode other than GroupBy or RowAndGroupBy. CreateAndInitRow checks for
            // null before using the map.
            return colFormat;
        }
    }
}
