namespace BoardToolbox.Controls
{
    using BoardSharedStructures;
    using BoardToolbox.Controls.DXGrid;
    using BoardUtilities;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Builds the print table of a vertical layout: each column of the layout response becomes a
    /// row, a header row made of the column names is put first, and every cell is coloured as the
    /// data view would show it.
    /// </summary>
    public sealed class RTFVerticalDataTableBuilder : DefaultVerticalDataTableBuilder
    {
        /// <summary>
        /// Gradient brushes are flattened to a solid colour, which the rich-text output can show.
        /// </summary>
        private readonly bool transformCellGradientToSolid = true;

        /// <summary>
        /// The lines of the values become rows as in the data view, without its placeholder row.
        /// </summary>
        protected override void DataViewFillRows(IBoardValueOwner owner, BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, DataViewConfigurationProperties properties, Dictionary<int, string> entitiesToFlatten, RowFormatterSettings rowFormatterSettings, bool createPhantomRowIfEmpty, PerformanceReport performanceReport)
        {
            base.DataViewFillRows(owner, tempDT, coreLayout, result, dd, properties, entitiesToFlatten, rowFormatterSettings, false, performanceReport);
        }

        /// <summary>
        /// The empty columns are taken out first, so the header row is made of the columns that
        /// remain; then every cell is coloured.
        /// </summary>
        protected override void PostBuildingAction(BoardDataTable tempDT, CoreLayout coreLayout, DataViewConfigurationProperties properties, LayoutResponse result, RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            base.PostBuildingAction(tempDT, coreLayout, properties, result, rowFormatterSettings, lastLayoutAnalysis);
            AddHeaderRow(tempDT);
            PaintTable(tempDT, coreLayout, properties, rowFormatterSettings, lastLayoutAnalysis);
        }

        /// <summary>
        /// Puts a row of the column names first. It has no row attribute, which marks it as the
        /// header when painting, and the positions of the other rows move down by one.
        /// </summary>
        private static void AddHeaderRow(BoardDataTable tempDT)
        {
            if (tempDT.Columns.Count == 0)
                return;

            IBoardValueOwner owner = tempDT.Rows.Count > 0 && tempDT.Rows[0][0] is BoardDataViewValue
                ? ((BoardDataViewValue)tempDT.Rows[0][0]).Owner
                : null;

            DataRow header = tempDT.NewRow();
            int position = 0;
            foreach (DataColumn column in tempDT.Columns)
            {
                header[column] = new BoardDataViewValue
                {
                    Owner = owner,
                    FormattedValue = column.ColumnName,
                    ColumnPosition = position++
                };
            }
            tempDT.Rows.InsertAt(header, 0);

            foreach (int line in tempDT.RowPositionToDataRow.Keys.ToList())
            {
                tempDT.RowPositionToDataRow[line] = tempDT.RowPositionToDataRow[line] + 1;
            }
        }

        /// <summary>
        /// The header row takes the header colours; the other rows alternate the highlighted and
        /// the plain background, and their cells are coloured by their block as in the data view.
        /// </summary>
        private void PaintTable(BoardDataTable tempDT, CoreLayout coreLayout, DataViewConfigurationProperties prop,
            RowFormatterSettings rowFormatterSettings, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis)
        {
            // Without view properties, nothing is coloured.
            if (prop == null)
                return;

            DataViewPropertiesStruct properties = new DataViewPropertiesStruct(prop);
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                bool highlight = i % 2 == 0;
                for (int j = 0; j < tempDT.Columns.Count; j++)
                {
                    var val = tempDT.Rows[i][j] as BoardDataViewValue;
                    if (val == null)
                        continue;

                    Brush background;
                    if (val.RowAttribute == null)
                    {
                        val.TextAlignment = TextAlignment.Center;
                        background = properties.HEADERBACKGROUND;
                        val.ForeColor = properties.HEADERFOREGROUND;
                    }
                    else
                    {
                        background = DataViewUtils.GetBackground(null, coreLayout, val, highlight, false, ref properties, rowFormatterSettings, lastLayoutAnalysis, tempDT);
                        val.ForeColor = DataViewUtils.GetForeground(coreLayout, val, false, ref properties, rowFormatterSettings, lastLayoutAnalysis, tempDT);
                    }
                    val.BackColor = transformCellGradientToSolid ? CheckForGradient(background) : background;
                }
            }
        }
    }
}
