/*
 * Fills a horizontal data table from a layout response in parallel. Grid rows are split into
 * ranges, each worker fills its own clone of the target table, and the per-range tables are merged
 * back in range order. Header rows typed T produce no table row. CheckRowFormatterAndTotals
 * records them as group labels and sets the current group format, and those labels fill the group
 * columns of the rows that follow. Grand-total rows get a Grand Total label, and an empty result
 * can produce one transparent placeholder row.
 */
namespace BoardToolbox.Controls
{
    using BoardBaseClasses;
    using BoardSharedStructures;
    using BoardToolbox.Controls.DXGrid;
    using BoardUtilities;
    using BoardUtilities.Globalization;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;

    public sealed class DefaultDataTableBuilder : AbstractHorizontalDataTableBuilder
    {
        protected override void DataViewFillRows(IBoardValueOwner owner, BoardDataTable tempDT, CoreLayout coreLayout, LayoutResponse result, DataDictionary dd, DataViewConfigurationProperties properties, Dictionary<int, string> entitiesToFlatten, RowFormatterSettings rowFormatterSettings, bool createPhantomRowIfEmpty, PerformanceReport performanceReport)
        {
            // Culture and context are captured only for the proxy service and are reapplied inside
            // each worker, so pool threads use the caller's values.
            CultureInfo cultureInfo = BoardContext.Current.IsProxyService ? Thread.CurrentThread.CurrentCulture : null;
            IBoardContext boardContext = BoardContext.Current.IsProxyService ? BoardContext.Current : null;
            bool wrapRowHeader = properties != null && properties.WrapRowHeaders;
            bool wrapTextColumns = properties != null && properties.WrapTextColumns;
            // Both are 0 when ByRowIdx is empty. firstRowIdx marks the headers a range can restart
            // from, and lastRowIdx marks the entity whose elements get per-element formats.
            int lastRowIdx = coreLayout.ByRowIdx.LastOrDefault<int>();
            int firstRowIdx = coreLayout.ByRowIdx.FirstOrDefault<int>();
            Dictionary<int, RowFormat> colFormat = DefaultDataTableBuilder.InitRowColFormat(coreLayout, result, rowFormatterSettings);
            bool isBold = properties != null && properties.FontWeight == FontWeights.Bold;
            bool isItalic = properties != null && properties.FontStyle == FontStyles.Italic;
            // Without properties, cells use 12 point Tahoma, not bold or italic, with no wrapping.
            double fontSize = (properties != null) ? properties.FontSize : 12.0;
            FontFamily fontFamily = (properties != null) ? properties.FontFamily : new FontFamily("Tahoma");
            // Shared by all workers, hence a concurrent dictionary.
            ConcurrentDictionary<Guid, ColumnTypeEnum> typesCache = new ConcurrentDictionary<Guid, ColumnTypeEnum>();
            // Includes the unused index 0, so cell loops run from 1 to columns - 1.
            int columns = ((object[,])result.Values).GetUpperBound(1) + 1;
            SortedDictionary<int, DataTable> globalList = new SortedDictionary<int, DataTable>();
            // Each range holds at least 1000 rows, or a share for twice the processor count when
            // that is larger. For example, 100,000 rows on 8 processors gives 6,250 rows per
            // range, and 5,000 rows gives 1,000.
            int partitionSize = Math.Max(0x3e8, ((object[,])result.Values).GetUpperBound(0) / (LogicalProcessorCount * 2));

            // Rows 1 through the grid's upper bound are split into half-open ranges. Each worker's
            // local state pairs a range start with the table filled for it. The final step files
            // the worker's last table in globalList, whose sorted keys later restore row order.
            Parallel.ForEach(
                Partitioner.Create(1, ((object[,])result.Values).GetUpperBound(0) + 1, partitionSize),
                () => new Tuple<int, DataTable>(0, tempDT.Clone()),
                (range, pls, local) =>
                {
                    using (CultureInfoExtensions.AsCurrent(cultureInfo))
                    {
                        using (BoardContextExtensions.AsCurrent(boardContext))
                        {
                            DataTable tempDT2 = local.Item2;
                            // A worker can receive several ranges. Before each new range it files
                            // the previous range's table under that range's start and switches to
                            // a fresh clone, so each table holds one contiguous range.
                            if (tempDT2.Rows.Count > 0)
                            {
                                lock (globalList)
                                {
                                    if (local.Item2.Rows.Count > 0)
                                        globalList.Add(local.Item1, local.Item2);
                                }
                                tempDT2 = tempDT.Clone();
                            }
                            tempDT2.BeginLoadData();
                            Dictionary<int, Tuple<int, string, bool>> totalLines = new Dictionary<int, Tuple<int, string, bool>>();
                            int consecutiveTotals = -1;
                            RowFormat currentGroupByRowFormat = null;

                            // Labels, the TC count and the group format build up from the top,
                            // which a range starting mid-grid has not seen. So the loop walks back
                            // to the nearest T row of the first row entity, or to row 1, and
                            // replays the rows in between without emitting them. For example, a
                            // range starting at 2001 with its header at row 1950 replays rows 1950
                            // to 2000.
                            int preScan = range.Item1;
                            for (; preScan > 1; preScan--)
                            {
                                if (result.SpreadRowAttributes[preScan].LTVGtype == LTVGenum.T &&
                                   result.SpreadRowAttributes[preScan].EntityIdx == firstRowIdx)
                                    break;
                            }

                            for (int check = preScan; check < range.Item1; check++)
                            {
                                CheckRowFormatterAndTotals(dd, entitiesToFlatten, rowFormatterSettings,
                                                            result.SpreadRowAttributes[check], check, totalLines,
                                                            ref consecutiveTotals, ref currentGroupByRowFormat);
                            }

                            for (int rowIndex = range.Item1; rowIndex < range.Item2; rowIndex++)
                            {
                                SpreadRowAttribute rAttr = result.SpreadRowAttributes[rowIndex];
                                LTVGenum ltvGType = rAttr.LTVGtype;

                                if (rowIndex > 1)
                                    TranslateLayoutResponse(result, rowIndex);

                                if (CheckRowFormatterAndTotals(dd, entitiesToFlatten, rowFormatterSettings, rAttr, rowIndex, totalLines,
                                                               ref consecutiveTotals, ref currentGroupByRowFormat))
                                    continue;

                                DataRow newRow = tempDT2.NewRow();
                                newRow.BeginEdit();
                                // Every non-grand-total row gets a label in each group column
                                // recorded so far, addressed by entity name.
                                if (ltvGType != LTVGenum.G)
                                {
                                    foreach (KeyValuePair<int, Tuple<int, string, bool>> total in totalLines)
                                    {
                                        GroupByValue value = new GroupByValue
                                        {
                                            Owner = owner,
                                            TextWrapping = wrapRowHeader ? TextWrapping.Wrap : TextWrapping.NoWrap
                                        };
                                        // Non-flattened labels start with the header row index
                                        // padded to six digits, for example 42 gives 000042, so
                                        // labels compare in header order as text.
                                        string groupOrder = total.Value.Item3 ? string.Empty : $"{total.Value.Item1:D6}";
                                        // consecutiveTotals is -1 after a header and rises by one
                                        // per TC row. The first TC row therefore marks no column
                                        // as Total, the second marks the last group column, the
                                        // third the last two, and so on. The zz keeps this label
                                        // after same-prefix labels, which continue with spaces.
                                        if (ltvGType == LTVGenum.TC &&
                                            tempDT2.Columns.IndexOf(total.Value.Item2) >= (tempDT2.Columns.Count - consecutiveTotals))
                                        {
                                            //  Total de Total
                                            value.FormattedValue = groupOrder +
                                                                   (total.Value.Item3 ? string.Empty : "zz") +
                                                                   Localize.CapsuleWithCheckDesignMode("Total");
                                            value.LabelRowPosition = rowIndex;
                                        }
                                        else
                                        {
                                            // The label shows the header's element description
                                            // after two spaces. When ShowEntityNameInGroup is set,
                                            // or properties is null, the entity name and a colon
                                            // come before it. Flattened groups show the bare
                                            // description.
                                            value.FormattedValue = groupOrder +
                                                                   (total.Value.Item3
                                                                        ? string.Empty
                                                                        : (properties != null && !properties.ShowEntityNameInGroup
                                                                               ? "  "
                                                                               : "  " + total.Value.Item2 + ": ")) +
                                                                   result.SpreadRowAttributes[total.Value.Item1].ElementDescription;
                                            // Points at the header row the text came from, whereas
                                            // the Total variant points at the current row.
                                            value.LabelRowPosition = total.Value.Item1;
                                        }
                                        value.RowPosition = rowIndex;
                                        if (total.Value.Item3)
                                            value.RowAttribute = rAttr;
                                        value.ColumnPosition = int.MaxValue;

                                        newRow[total.Value.Item2] = value;
                                    }
                                }
                                else if (m_GroupDescriptions.Count > 0 && ltvGType == LTVGenum.G)
                                {
                                    // The first group column gets the Grand Total label, and the
                                    // zzzzzzzz prefix is dropped when that column belongs to a
                                    // flattened entity.
                                    bool lastIsFlattened = entitiesToFlatten.ContainsValue(
                                                            tempDT2.Columns[tempDT2.Columns.Count - m_GroupDescriptions.Count].
                                                            ColumnName.Trim());
                                    GroupByValue totalOfTotalsValue = new GroupByValue
                                    {
                                        TextWrapping = wrapRowHeader ? TextWrapping.Wrap : TextWrapping.NoWrap,
                                        FormattedValue = (lastIsFlattened ? string.Empty : "zzzzzzzz") +
                                                         Localize.
                                                             CapsuleWithCheckDesignMode("Grand Total"),
                                        RowPosition = int.MaxValue,
                                        ColumnPosition = int.MaxValue,
                                        RowAttribute = rAttr,
                                        Owner = owner,
                                        LabelRowPosition = rowIndex
                                    };
                                    newRow[tempDT2.Columns.Count - m_GroupDescriptions.Count] = totalOfTotalsValue;
                                    // The word Total to be showed is at the first total column (the last group)
                                    for (int j = m_GroupDescriptions.Count - 1; j > 0; j--)
                                    {
                                        GroupByValue totalValue = new GroupByValue
                                        {
                                            TextWrapping = wrapRowHeader ? TextWrapping.Wrap : TextWrapping.NoWrap,
                                            FormattedValue = string.Empty,
                                            ColumnPosition = int.MaxValue,
                                            RowPosition = int.MaxValue,
                                            RowAttribute = result.SpreadRowAttributes[rowIndex],
                                            Owner = owner,
                                            LabelRowPosition = rowIndex
                                        };
                                        // Only cells in flattened group columns get an empty
                                        // column attribute.
                                        if (entitiesToFlatten.ContainsValue(tempDT2.Columns[tempDT2.Columns.Count - j].ColumnName.Trim()))
                                            totalValue.ColumnAttribute = new SpreadColAttribute();

                                        newRow[tempDT2.Columns.Count - j] = totalValue;
                                    }
                                }

                                // Detail rows start from the default format. In RowElementIDX
                                // mode, an element's registered format replaces it, but only on
                                // rows of the last row entity. In GroupElementCOR mode, detail
                                // rows take their header's format, and that choice is recorded per
                                // row index.
                                RowFormat currentRowFormat = (ltvGType == LTVGenum.D) ? rowFormatterSettings.DefaultRowFormat : null;
                                if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.RowElementIDX)
                                {
                                    if (rowFormatterSettings.RowFormatter != null &&
                                        rowFormatterSettings.RowFormatter.ContainsKey(rAttr.ElementIdx) &&
                                        rAttr.EntityIdx == lastRowIdx)
                                        currentRowFormat = rowFormatterSettings.RowFormatter[rAttr.ElementIdx];
                                }
                                else if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.GroupElementCOR)
                                {
                                    if (currentGroupByRowFormat != null && ltvGType == LTVGenum.D)
                                    {
                                        currentRowFormat = currentGroupByRowFormat;
                                        rowFormatterSettings.GroupByRowFormatter[rowIndex] = currentGroupByRowFormat;
                                    }

                                }

                                // Minimum and maximum column values come from the target table,
                                // not the clone.
                                this.CreateAndInitRow(owner, newRow, coreLayout, result, tempDT2, columns, rowIndex, dd, currentRowFormat,
                                                colFormat, typesCache,
                                                tempDT.ColumnMinValue, tempDT.ColumnMaxValue,
                                                wrapRowHeader, wrapTextColumns, isBold, isItalic, fontSize, fontFamily, performanceReport, properties);
                                newRow.EndEdit();
                                tempDT2.Rows.Add(newRow);
                            }
                            tempDT2.EndLoadData();
                            // The range start becomes this table's merge key.
                            local = new Tuple<int, DataTable>(range.Item1, tempDT2);
                            return local;
                        }
                    }
                },
                local =>
                {
                    lock (globalList)
                    {
                        if (local.Item2.Rows.Count > 0)
                            globalList.Add(local.Item1, local.Item2);
                    }
                });

            // globalList enumerates by range start, so imported rows follow grid order.
            // RowPositionToDataRow maps each row's grid index, read from its first cell, to its
            // final position.
            int row = 0;
            foreach (KeyValuePair<int, DataTable> localDT in globalList)
            {
                foreach (DataRow localRow in localDT.Value.Rows)
                {
                    tempDT.ImportRow(localRow);
                    tempDT.RowPositionToDataRow.Add(((BoardDataViewValue)localRow[0]).RowPosition, row++);
                }
            }

            // When nothing was produced and the caller asks for it, one transparent, borderless
            // row is added and flagged. Grid columns use their column attributes, and any further
            // columns get empty ones.
            if (createPhantomRowIfEmpty && tempDT.Rows.Count == 0 && result.SpreadColAttributes != null)
            {
                tempDT.CreatedPhantomRow = true;
                int processedCols = 0;
                DataRow newRow2 = tempDT.NewRow();
                for (int col = 1; col < columns; col++)
                {
                    BoardDataViewValue value = new BoardDataViewValue { ColumnAttribute = result.SpreadColAttributes[col], RowAttribute = new SpreadRowAttribute() };
                    value.BackColor = Brushes.Transparent;
                    value.ForeColor = Brushes.Transparent;
                    value.RightBorderColor = Brushes.Transparent;
                    value.BottomBorderColor = Brushes.Transparent;
                    value.BottomBorderThickness = new Thickness(0);
                    value.RightBorderThickness = new Thickness(0);
                    value.Owner = owner;
                    newRow2[col - 1] = value;
                    processedCols++;
                }

                //For remainig columns - if there are
                for (int i = processedCols; i < tempDT.Columns.Count; i++)
                {
                    BoardDataViewValue value = new BoardDataViewValue { ColumnAttribute = new SpreadColAttribute(), RowAttribute = new SpreadRowAttribute() };
                    value.BackColor = Brushes.Transparent;
                    value.ForeColor = Brushes.Transparent;
                    value.Owner = owner;
                    value.RightBorderColor = Brushes.Transparent;
                    value.BottomBorderColor = Brushes.Transparent;
                    value.BottomBorderThickness = new Thickness(0);
                    value.RightBorderThickness = new Thickness(0);
                    newRow2[i] = value;
                }
                tempDT.Rows.Add(newRow2);
            }
        }

        /// <summary>
        /// Applies one row to the running group state and returns true for every T row. A T row
        /// resets the TC count to -1. For a positive entity, it also stores the row index, the
        /// entity name plus a space, and the flattened flag, replacing that entity's earlier
        /// header. It then picks the default format, or the element's own format when the settings
        /// target this entity. A T row with entity 0 records nothing. TC rows add one to the count.
        /// </summary>
        private bool CheckRowFormatterAndTotals(DataDictionary dd,
                                                Dictionary<int, string> entitiesToFlatten,
                                                RowFormatterSettings rowFormatterSettings, SpreadRowAttribute rAttr,
                                                int k,
                                                Dictionary<int, Tuple<int, string, bool>> labels,
                                                ref int consecutiveTotals, ref RowFormat currentGroupByRowFormat)
        {
            if (rAttr.LTVGtype == LTVGenum.T)
            {
                consecutiveTotals = -1;
                int entityIdx = rAttr.EntityIdx;
                if (entityIdx > 0)
                {
                    string label = GetEntityName(entityIdx, dd) + " ";
                    bool isflattenedGroup = entitiesToFlatten.ContainsKey(entityIdx);
                    labels[entityIdx] = new Tuple<int, string, bool>(k, label, isflattenedGroup);

                    currentGroupByRowFormat = rowFormatterSettings.DefaultRowFormat;
                    if (rowFormatterSettings.EntityIdx == entityIdx &&
                        rowFormatterSettings.RowFormatter != null &&
                        rowFormatterSettings.RowFormatter.ContainsKey(rAttr.ElementIdx))
                        currentGroupByRowFormat = rowFormatterSettings.RowFormatter[rAttr.ElementIdx];
                }
                return true;
            }
            if (rAttr.LTVGtype == LTVGenum.TC)
            {
                consecutiveTotals++;
            }
            return false;            
        }

        /// <summary>
        /// Read once; sets how many ranges DataViewFillRows aims for.
        /// </summary>
        private static readonly int LogicalProcessorCount = Environment.ProcessorCount;
    }
}
