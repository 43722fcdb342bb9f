using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BoardClientLibrary.ToolboxControls.Heatmap;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities.Globalization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.HeatMap;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The heat map control: this part builds what the map shows from the layout's table.
    /// </summary>
    public sealed partial class HeatmapControl
    {
        /// <summary>
        /// Builds what the heat map shows from the layout's table:
        /// a row per data row of the table, headed by its row element (grand-total and own-level
        /// subtotal rows are left out, as in the treemap);
        /// a column per value column of the given blocks, block after block in the given order;
        /// for each group column (an outer row entity), a level of group headers beside the rows,
        /// each group covering the consecutive rows that share its value and the values of the
        /// outer levels;
        /// for each block, a legend item with the block's colour scale, which the block's columns
        /// share. The scale comes from <see cref="ColorizerByBlockGuid"/> (by default the first
        /// scale, with the middle stop of a three-stop scale at the default offset).
        /// The definition goes to the map, whose row and column headers then match the rows and
        /// columns built here.
        /// </summary>
        private void CreateStructure(IBoardTable<IBoardDataViewValue> table, List<int> groupColumns, List<Block> valueBlocks)
        {
            var blocks = valueBlocks.Where(b => b != null).ToList();

            var rowIndexes = new List<int>();
            for (var i = 0; i < table.Rows; i++)
            {
                var first = table.GetCell(i, 0);
                if (first == null || first.GetRowLTVGenum() == RowLTVGenum.Footer || first.GetRowLTVGenum() == RowLTVGenum.SubtotalOwnLevel)
                    continue;
                rowIndexes.Add(i);
            }

            // Every row of a column carries the same column attribute, so one row tells which
            // columns hold the values of which block.
            var probeRow = rowIndexes.Count > 0 ? rowIndexes[0] : 0;
            var columns = new List<Tuple<int, Block>>();
            foreach (var block in blocks)
            {
                for (var c = 0; c < table.Columns && table.Rows > 0; c++)
                {
                    var cell = table.GetCell(probeRow, c);
                    if (cell != null && cell.HasColumnAttribute() && cell.GetColumnTypeEnum() == ColumnType.Values && cell.GetBlockID() == block.ID)
                        columns.Add(Tuple.Create(c, block));
                }
            }

            var tooltipBlocks = Layout.CoreLayout.Blocks.Values.ToList();
            var rows = new List<BoardHeatMapRow>();
            foreach (var i in rowIndexes)
            {
                var cells = columns.Select(column => new BoardHeatmapCell
                {
                    Value = table.GetCell(i, column.Item1),
                    BoardTableRowIndex = i,
                    BoardTableColumnIndex = column.Item1,
                    TooltipFunc = (row, col) => table.GetToolTipData(row, tooltipBlocks)
                }).ToList();
                var rowValue = cells.Select(cell => cell.Value).OfType<BoardDataViewValue>().FirstOrDefault(value => value.RowAttribute != null);
                rows.Add(new BoardHeatMapRow(rowValue == null ? string.Empty : rowValue.RowAttribute.ElementDescription, cells));
            }

            var groupsHeaders = new List<List<RowHeaderGroup>>();
            for (var level = 0; level < groupColumns.Count; level++)
            {
                var groups = new List<RowHeaderGroup>();
                RowHeaderGroup current = null;
                string currentKey = null;
                foreach (var i in rowIndexes)
                {
                    var key = string.Join("\n", groupColumns.Take(level + 1).Select(c => GetFormattedValue(table.GetCell(i, c))));
                    if (current == null || key != currentKey)
                    {
                        current = new RowHeaderGroup(GetGroupHeader(table.GetCell(i, groupColumns[level])), 0) { IsFirst = groups.Count == 0 };
                        currentKey = key;
                        groups.Add(current);
                    }
                    current.NumberOfElements++;
                }
                groupsHeaders.Add(groups);
            }

            var legendItems = new List<LegendItem>();
            var colorizers = new Dictionary<Guid, HeatMapValueGradientColorizer>();
            foreach (var block in blocks)
            {
                BlockColorizerInfo info;
                if (!ColorizerByBlockGuid.TryGetValue(block.ID, out info))
                    info = new BlockColorizerInfo();
                var colorizer = new HeatMapValueGradientColorizer
                {
                    GradientStops = GetScaleStops(ColorizersHelper.AllColorizers[info.ColorizerKey], info.Offset)
                };
                colorizers[block.ID] = colorizer;
                var blockId = block.ID;
                legendItems.Add(new LegendItem(blockId, Localize.CapsuleWithCheckDesignMode(block.Label), info.ColorizerKey, colorizer,
                    key => UpdateColorizerByBlockGuid(blockId, key)));
            }

            var definition = new HorizontalDefinition { ItemsSource = rows, HeaderPath = "RowHeader" };
            foreach (var column in columns)
            {
                definition.Columns.Add(new HeatMapColumn
                {
                    Header = GetColumnHeader(table, probeRow, column.Item1),
                    Colorizer = colorizers[column.Item2.ID]
                });
            }

            DataWithoutGroups = rows;
            GroupsHeaders = groupsHeaders;
            LegendItems = legendItems;
            HeatmapHorizontalDefinition = definition;
            // The page binds the map to the definition; until that binding is active the map gets
            // the definition here (keeping the binding), so that its headers are counted now.
            if (Map.Definition != definition)
                Map.SetCurrentValue(RadHeatMap.DefinitionProperty, definition);
            RowHeaders = Map.RowHeaders.ToList();
            ColumnHeaders = Map.ColumnHeaders.ToList();
        }

        /// <summary>
        /// The stops of a colour scale, copied; the middle stop of a three-stop scale moves to
        /// <paramref name="middleOffset"/>, as the legend does when a scale is chosen.
        /// </summary>
        private static GradientStopCollection GetScaleStops(GradientStopCollection scale, double middleOffset)
        {
            var stops = new GradientStopCollection();
            for (var i = 0; i < scale.Count; i++)
            {
                stops.Add(new GradientStop(scale[i].Color, scale.Count == 3 && i == 1 ? middleOffset : scale[i].Offset));
            }
            return stops;
        }

        /// <summary>
        /// A group header: the description of the group's element, or the cell's text when the
        /// cell is not a group cell.
        /// </summary>
        private string GetGroupHeader(IBoardDataViewValue groupValue)
        {
            if (groupValue is GroupByValue)
                return GetRowElementDescription(groupValue);
            return GetFormattedValue(groupValue);
        }

        /// <summary>
        /// A column header: the description of the column's element, or the column's title when
        /// the column has no element (a layout without column entities).
        /// </summary>
        private static string GetColumnHeader(IBoardTable<IBoardDataViewValue> table, int row, int column)
        {
            var description = table.GetCell(row, column) is BoardDataViewValue ? GetHeaderDescription(table.GetCell(row, column)) : null;
            return string.IsNullOrEmpty(description) ? table.GetColumnTitle(column) : description;
        }

        private static string GetFormattedValue(IBoardDataViewValue value)
        {
            return value == null ? string.Empty : value.GetFormattedValue();
        }
    }
}
