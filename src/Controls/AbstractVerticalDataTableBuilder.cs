/*
 * Turns a layout response into a transposed data table: each row attribute becomes a table column,
 * and each line of the value grid becomes a table row. DataViewFillColumns adds one uniquely named
 * column per attribute, and this override adds no group columns. CreateAndInitRow then writes
 * cells by position, so the columns must exist before it runs. MoveGrandTotalColumns reorders
 * grand-total and flattened group columns by the layout's totals alignment. PostBuildingAction
 * drops every column whose cells are all empty.
 */
namespace BoardToolbox.Controls
{
    using BoardBaseClasses;
    using BoardSharedStructures;
    using BoardUtilities;
    using BoardUtilities.Globalization;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;

    public abstract class AbstractVerticalDataTableBuilder : AbstractDataTableBuilder
    {
        /// <summary>
        /// Response indexes start at 1, so attribute 1 becomes table column 0. Only the first
        /// column may fall back to grid cell [1,1] when it has no attribute. DataTable column names
        /// must be unique, so a repeated caption gets trailing spaces: two columns captioned Sales
        /// become "Sales" and "Sales ".
        /// </summary>
        protected override void DataViewFillColumns(BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, Dictionary<int, string> entitiesToFlatten)
        {
            for (int col = 1; col < result.SpreadRowAttributes.Length; col++)
            {
                StringBuilder myBuilder = new StringBuilder();
                if (result.SpreadRowAttributes[col] != null)
                {
                    myBuilder.Append(
                        Localize.CapsuleWithCheckDesignMode(result.SpreadRowAttributes[col].ElementDescription));
                }
                else if (col == 1 && ((object[,])result.Values)[1, 1] != null)
                {
                    myBuilder.Append(
                        Localize.CapsuleWithCheckDesignMode(((object[,])result.Values)[1, 1].ToString()));
                }
                if (myBuilder.Length > 0)
                {
                    string columnName = myBuilder.ToString();
                    // The lambda reads columnName as captured, so each pass tests the latest
                    // padded name.
                    while (tempDT.Columns.Cast<DataColumn>().Any(column => column.ColumnName.Equals(columnName)))
                    {
                        myBuilder.Append(" ");
                        columnName = myBuilder.ToString();
                    }
                    tempDT.Columns.Add(new DataColumn(myBuilder.ToString(), typeof(BoardDataViewValue)));
                }
                else
                {
                    // Columns without a caption are named with spaces alone: the first gets one
                    // space, the next two, and so on.
                    myBuilder.Append(" ");
                    string columnName = myBuilder.ToString();
                    while (tempDT.Columns.Cast<DataColumn>().Any(column => column.ColumnName.Equals(columnName)))
                    {
                        myBuilder.Append(" ");
                        columnName = myBuilder.ToString();
                    }
                    tempDT.Columns.Add(new DataColumn(myBuilder.ToString(), typeof(BoardDataViewValue)));
                }
            }
        }

        protected override void DataViewFillGroupColumns(BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, bool fillMissingColumns)
        {
        }

        /// <summary>
        /// Builds one table row from grid line colLine, putting grid column col at table column col
        /// - 1. Attributes are crossed over: a cell's column type comes from the row attributes (T
        /// when missing), and its row type comes from the column attribute at colLine. The caller's
        /// bold, italic, font size and family only switch on or fill gaps, and never clear block
        /// settings.
        /// </summary>
        protected DataRow CreateAndInitRow(IBoardValueOwner owner, CoreLayout coreLayout, Guid blockID, LayoutResponse result, DataTable tempDT, int colLine, DataDictionary dd, ConcurrentDictionary<Guid, ColumnTypeEnum> cache, bool wrapRowHeader, bool isBold, bool isItalic, double fontSize, FontFamily fontFamily)
        {
            DataRow row = tempDT.NewRow();
            for (int col = 1; col < ((object[,])result.Values).GetUpperBound(1) + 1; col++)
            {
                BoardDataViewValue value = new BoardDataViewValue
                {
                    Owner = owner,
                    ColumnAttribute = new SpreadColAttribute { BlockID = blockID, LTVGtype = (result.SpreadRowAttributes[col] == null) ? LTVGenum.T : result.SpreadRowAttributes[col].LTVGtype }
                };
                if (col == 1)
                    value.TextWrapping = wrapRowHeader ? TextWrapping.Wrap : TextWrapping.NoWrap;
                value.RowAttribute = new SpreadRowAttribute { LTVGtype = result.SpreadColAttributes[colLine].LTVGtype };
                if (((object[,])result.Values)[colLine, col] is DateTime)
                {
                    value.ColumnAttribute.ColumnType = ColumnTypeEnum.Date;
                }
                // A null cell is stored as an empty string; DateTime values are typed as dates
                // before CheckAndAssignColumnType runs.
                object anObject = ((object[,])result.Values)[colLine, col] ?? string.Empty;

                value.RowPosition = colLine;
                value.ColumnPosition = col;
                // Headers in the first column align left and figures align right, unless the block
                // marks the column as text or its format names an alignment.
                value.TextAlignment = (col == 1)
                                            ? TextAlignment.Left
                                            : TextAlignment.Right;

                Block theBlock = coreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (theBlock != null)
                {
                    CheckAndAssignColumnType(value, theBlock, dd, cache);
                    if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Text)
                    {
                        value.TextAlignment = TextAlignment.Left;
                    }

                    // The type-specific format overrides the block's decimal digits only when its
                    // value is 0 or more.
                    value.DecDigits = theBlock.DecDigits;
                    if (theBlock.BlockFormat != null)
                    {
                        CellFormat f = theBlock.BlockFormat.GetBasedOnType(value.ColumnAttribute.LTVGtype);

                        if (f.DecDigits > -1)
                            value.DecDigits = f.DecDigits;

                        value.FormatNegativeNumbersWithParentheses = f.FormatNegativeNumbersWithParentheses;
                    }

                    // Digits and parentheses are set before the value is stored. Symbols and
                    // alignment come afterwards, because they are applied only when FormattedValue
                    // is not empty.
                    value.SetOriginalValue(theBlock.HideZeros, anObject);
                    // This is needed in order get the block format even for row totals and grand totals.
                    if (theBlock.BlockFormat != null)
                    {
                        CellFormat f = theBlock.BlockFormat.GetBasedOnType(value.ColumnAttribute.LTVGtype);
                        value.FontFamily = f.FontFamily;
                        value.FontSize = f.FontSize;
                        value.IsBold = f.IsBold;
                        value.IsItalic = f.IsItalic;
                        if (!string.IsNullOrEmpty(value.FormattedValue))
                        {
                            if (!string.IsNullOrEmpty(f.PostSymbol))
                                value.PostSymbol = f.PostSymbol;
                            if (!string.IsNullOrEmpty(f.PreSymbol))
                                value.PreSymbol = f.PreSymbol;
                            if (f.TextAlignment != null)
                                value.TextAlignment = (TextAlignment)f.TextAlignment;
                        }
                    }
                } else
                {
                    // Without a matching block, zero hiding is off and no block formatting
                    // applies.
                    value.SetOriginalValue(false, anObject);
                }
                
                if (isBold && !value.IsBold)
                    value.IsBold = true;

                if (isItalic && !value.IsItalic)
                    value.IsItalic = true;

                // A missing size, seen as NaN or below 1, takes the caller's size: with fontSize
                // 12, a cell at 0.5 gets 12 and one at 10 keeps 10.
                if (fontSize > 0 && (Double.IsNaN(value.FontSize) || value.FontSize < 1)) {
                        value.FontSize = fontSize;
                }

                if (fontFamily != null && value.FontFamily == null)
                    value.FontFamily = fontFamily;

                row[col - 1] = value;
            }
            return row;
        }

        /// <summary>
        /// When totals are not left-aligned, grand-total (G) columns move to the front for Center,
        /// or otherwise just after the total (T) columns; a missing attribute counts as T.
        /// Flattened group columns then move to ordinal index for Center, or to 0 otherwise.
        /// </summary>
        protected override void MoveGrandTotalColumns(BoardDataTable tempDT, CoreLayout layout, LayoutResponse result, Dictionary<int, string> entitiesToFlatten)
        {
            int index = 1;
            if (layout.TotalsAlign != HorizontalAlign.Left)
            {
                //layout.TotalsAlign Center or Right

                List<int> toMove = new List<int>();
                // Scanning starts at attribute 2, so the first column is never moved, and index
                // starts at 1 to count it.
                for (int i = 2; i < result.SpreadRowAttributes.Length; i++)
                {
                    LTVGenum type = (result.SpreadRowAttributes[i] == null) ? LTVGenum.T : result.SpreadRowAttributes[i].LTVGtype;
                    if (type == LTVGenum.G)
                        toMove.Add(i);
                    if (type == LTVGenum.T)
                        index++;
                }

                // Example: attributes 2 to 5 typed T, D, G, G leave index at 2, so the G columns
                // move to ordinals 2 and 3 when not centered, or to 0 and 1 when centered.
                int place = (layout.TotalsAlign == HorizontalAlign.Center) ? 0 : index;
                foreach (int column in toMove)
                {
                    tempDT.Columns[column - 1].SetOrdinal(place++);
                }
            }

            foreach (KeyValuePair<int, string> keyValue in entitiesToFlatten)
            {
                int place = (layout.TotalsAlign == HorizontalAlign.Center) ? index : 0;
                for (int j = m_GroupDescriptions.Count - 1; j >= 0; j--)
                {
                    // Descriptions are compared trimmed but looked up untrimmed, matching the
                    // space-padded column names.
                    if (m_GroupDescriptions[j].Trim() == keyValue.Value)
                        tempDT.Columns[m_GroupDescriptions[j]].SetOrdinal(place);
                }
            }
        }

        protected override void PostBuildingAction(BoardDataTable tempDT, CoreLayout coreLayout, DataViewConfigurationProperties properties, LayoutResponse result, RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            base.PostBuildingAction(tempDT, coreLayout, properties, result, rowFormatterSettings, lastLayoutAnalysis);
            // Runs only when the layout has row entities, does not show all columns, and has rows.
            // A cell that is not a BoardDataViewValue counts as empty.
            if (coreLayout.ByRowIdx.Count > 0 && !coreLayout.ColShowAll && tempDT.Rows.Count > 0)
            {
                var toDelete = new List<DataColumn>();
                foreach (DataColumn column in tempDT.Columns)
                {
                    bool isEmpty = true;
                    foreach (DataRow row in tempDT.Rows)
                    {
                        var value = row[column] as BoardDataViewValue;
                        if (value != null && !ValueIsEmpty(value))
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                    if (isEmpty)
                    {
                        toDelete.Add(column);
                    }
                }

                // Removal is done after enumeration, because changing Columns while iterating over
                // it throws.
                foreach (DataColumn column in toDelete)
                {
                    tempDT.Columns.Remove(column);
                }
            }
        }

        /// <summary>
        /// Number cells are empty when they parse to zero, with blank text read as 0. Date cells
        /// are empty when the original value parses to DateTime.MinValue. If parsing fails, or the
        /// type is neither of these, only blank formatted text counts as empty.
        /// </summary>
        private static bool ValueIsEmpty(BoardDataViewValue value)
        {
            if (value.ColumnAttribute != null)
            {
                if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Number)
                {
                    var str = value.FormattedValue;
                    if (str == string.Empty)
                        str = "0";
                    double vlrNum;
                    if (str.BoardTryParseNumber(out vlrNum))
                        return vlrNum == 0D;
                }
                if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Date)
                {
                    var dte = DateTime.MinValue;
                    if (value.OriginalValue != null && DateTime.TryParse(value.OriginalValue.ToString(), out dte))
                        return dte == DateTime.MinValue;
                }
            }
            return value.FormattedValue == string.Empty;
        }
    }
}
