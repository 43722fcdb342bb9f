namespace BoardToolbox.Controls
{
    using BoardSharedStructures;
    using BoardToolbox.Controls.DXGrid;
    using BoardUtilities;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Vertical builder for the grids: each column of the layout response becomes one grid row,
    /// built cell by cell from the row headers, and a transparent placeholder row is added when
    /// nothing comes back.
    /// </summary>
    public class DefaultVerticalDataTableBuilder : AbstractVerticalDataTableBuilder
    {
        /// <summary>
        /// Line 1 of the values holds the headings and is localized as a whole; the following
        /// lines have their element header localized. Each line keeps its position in
        /// RowPositionToDataRow, so a response line can be found in the grid.
        /// </summary>
        protected override void DataViewFillRows(IBoardValueOwner owner, BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, DataViewConfigurationProperties properties, Dictionary<int, string> entitiesToFlatten, RowFormatterSettings rowFormatterSettings, bool createPhantomRowIfEmpty, PerformanceReport performanceReport)
        {
            bool wrapRowHeader = properties != null && properties.WrapRowHeaders;
            bool isBold = properties != null && properties.FontWeight == FontWeights.Bold;
            bool isItalic = properties != null && properties.FontStyle == FontStyles.Italic;
            double fontSize = properties != null ? properties.FontSize : 12.0;
            FontFamily fontFamily = properties != null ? properties.FontFamily : new FontFamily("Tahoma");
            var typesCache = new ConcurrentDictionary<Guid, ColumnTypeEnum>();

            int lines = ((object[,])result.Values).GetUpperBound(0) + 1;
            for (int colLine = 1; colLine < lines; colLine++)
            {
                // A line without its attribute has no block to read its cells with.
                if (colLine >= result.SpreadColAttributes.Length || result.SpreadColAttributes[colLine] == null)
                    continue;

                if (colLine == 1)
                    TranslateHeaderLayoutResponseVerticalAigned(result, colLine);
                else
                    TranslateLayoutResponseVerticalAligned(result, colLine);

                DataRow row = CreateAndInitRow(owner, coreLayout, result.SpreadColAttributes[colLine].BlockID, result, tempDT, colLine, dd, typesCache,
                                               wrapRowHeader, isBold, isItalic, fontSize, fontFamily);
                tempDT.Rows.Add(row);
                tempDT.RowPositionToDataRow.Add(colLine, tempDT.Rows.Count - 1);
            }

            // The placeholder row keeps the grid's columns visible and is flagged by
            // CreatedPhantomRow.
            if (createPhantomRowIfEmpty && tempDT.Rows.Count == 0 && tempDT.Columns.Count > 0)
            {
                tempDT.CreatedPhantomRow = true;
                DataRow phantomRow = tempDT.NewRow();
                for (int i = 0; i < tempDT.Columns.Count; i++)
                {
                    phantomRow[i] = new BoardDataViewValue
                    {
                        ColumnAttribute = new SpreadColAttribute(),
                        RowAttribute = new SpreadRowAttribute(),
                        Owner = owner,
                        BackColor = Brushes.Transparent,
                        ForeColor = Brushes.Transparent,
                        RightBorderColor = Brushes.Transparent,
                        BottomBorderColor = Brushes.Transparent,
                        RightBorderThickness = new Thickness(0),
                        BottomBorderThickness = new Thickness(0)
                    };
                }
                tempDT.Rows.Add(phantomRow);
            }
        }
    }
}
