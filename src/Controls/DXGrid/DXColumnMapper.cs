/*
 * Turns a layout's query result into the table and DevExpress grid column definitions a data view
 * binds to. ParseLayoutResponse builds the BoardDataTable, then calls CreateColumn once per data
 * column, in table order. CreateColumn appends to the shared column, group-column and summary
 * lists, and records special blocks in the PerformanceReport. Edit validation and column-width
 * persistence are wired as static event handlers on each column; PurgeEventsFromColumn removes
 * them again. Widths the user drags are saved by BlockID into the configuration's ColumnsWidths,
 * which CreateColumn reads the next time columns are built.
 */
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardClientLibrary.ToolboxControls.Dataview;
using BoardProcedures;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls.DXGrid
{
    public static class DXColumnMapper
    {
        /// <summary>
        /// Returns a DXParsedResponse even when the builder yields no table; in that case Table is
        /// null and all three lists are empty.
        /// </summary>
        public static DXParsedResponse ParseLayoutResponse(IBoardValueOwner owner, DataViewConfigurationProperties properties, DXStylesAndTemplates sat, PerformanceReport performanceReport, bool allowNewRow, bool allowSorting, bool showToolTipOnFormulasIn)
        {
            Dictionary<int, string> entitiesToFlatten = DXUtils.GetEntitiesToFlatten(owner.Layout.CoreLayout, properties, BoardContext.Current.GetDataDictionary(owner.Layout.CoreLayout.DatabaseName));
            // Column-aligned layouts use the horizontal builder and every other alignment uses the
            // vertical one; the choice also drives column fixing and BlockID assignment in
            // CreateColumn.
            AbstractDataTableBuilder builder = owner.Layout.CoreLayout.Align == AlignDirection.Columns ? new DefaultDataTableBuilder() : (AbstractDataTableBuilder)new DefaultVerticalDataTableBuilder();
            BoardDataTable bdt = builder.BuildDataStructure(owner, owner.Layout.CoreLayout, owner.Result, properties, owner.RowFormatterSettings, owner.LastLayoutAnalysis, allowNewRow, true, performanceReport);

            BorderType borderType = DXUtils.GetBorderType(owner.Layout, owner.RowFormatterSettings, properties, DXUtils.CanDoDeOnLayout(owner.Layout, owner.Result, owner.LastLayoutAnalysis));

            List<GridColumn> columns = new List<GridColumn>();
            List<GridSummaryItem> groupSummaries = new List<GridSummaryItem>();
            List<GridColumn> groupColumns = new List<GridColumn>();
            if (bdt != null)
            {
                bool firstColumnFoundOnVerticalLayout = false;
                int index = 0;
                // Built once here so CreateColumn does not rescan the first row for every column.
                Dictionary<Guid, bool> canDoDEBasedOnSecurityBlocks = GetCanDoDeCache(owner.Layout, owner.LastLayoutAnalysis, bdt);
                bool formattersHaveCustomFont = false;
                bool hasPrePost = false;

                // In row-aligned layouts each grid column spans every block, so a custom font or
                // pre/post on any visible block forces that treatment onto all columns.
                if (owner.Layout.CoreLayout.Align == AlignDirection.Rows)
                {
                    if (owner.Layout.CoreLayout.Blocks.Values.Any(block => block != null && !block.Hidden && block.BlockFormat != null && block.BlockFormat.HasCustomFont(properties.FontFamily, properties.FontSize)))
                    {
                        formattersHaveCustomFont = true;
                    }
                    if (owner.Layout.CoreLayout.Blocks.Values.Any(block => block != null && !block.Hidden && block.BlockFormat != null && block.BlockFormat.HasPreOrPost()))
                    {
                        hasPrePost = true;
                    }
                }

                // Shared by reference across all CreateColumn calls: null means the row formatters
                // have not been checked yet, and after the first check it caches whether any row
                // formatter sets a custom font.
                bool? checkedRowFormatters = null;

                foreach (DataColumn column in bdt.Columns)
                {
                    // The running index becomes each column's position, its internal column name
                    // and its synthetic BlockID, so columns must be visited in table order.
                    CreateColumn(builder, (DataViewLayout)owner.Layout, properties, owner.RowFormatterSettings, ref checkedRowFormatters, owner.LastLayoutAnalysis, bdt, column, columns, groupColumns, groupSummaries, index, ref firstColumnFoundOnVerticalLayout, canDoDEBasedOnSecurityBlocks, entitiesToFlatten, borderType == BorderType.CustomBorders, formattersHaveCustomFont, sat, performanceReport, allowNewRow, hasPrePost, allowSorting, showToolTipOnFormulasIn);
                    index++;
                }

                if (allowNewRow)
                {
                    // Enable the new row
                    bdt.DefaultView.AllowNew = true;
                }
            }

            return new DXParsedResponse { Columns = columns, GroupColumns = groupColumns, Table = bdt, GroupSummaries = groupSummaries, LayoutBorderType = borderType };
        }

        private static void CreateColumn(AbstractDataTableBuilder builder, DataViewLayout layout, DataViewConfigurationProperties properties, RowFormatterSettings rowFormatterSettings, ref bool? formattersHaveCustomFont, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, BoardDataTable dataTable,
                                                DataColumn column, List<GridColumn> columns, List<GridColumn> groupColumns, List<GridSummaryItem> groupSummaries, int position, ref bool firstColumnFoundOnVerticalLayout, Dictionary<Guid,
                                                bool> canDoDeCache, Dictionary<int, string> entitiesToFlatten, bool hasCustomBorder, bool forceCustomFont, DXStylesAndTemplates sat, PerformanceReport performanceReport,
                                                bool allowNewRow, bool forcePreOrPost, bool allowSorting, bool showToolTipOnFormulasIn)
        {
            // Precondition: the table has at least one row, because the column's block metadata is
            // read from the first row's value.
            var gridValue = (BoardDataViewValue)dataTable.Rows[0][column];
            SpreadColAttribute reference = gridValue.ColumnAttribute;
            Block block = reference != null ? layout.CoreLayout.GetBlockByID(reference.BlockID) : null;
            string displayColumnName = column.ColumnName;
            // The DataColumn is renamed to a positional name and the grid binds to that value's
            // FormattedValue; e.g. position 4 gives "Column4" and field "Column4.FormattedValue",
            // while the original name survives only as the header.
            string cname = "Column" + position;
            column.ColumnName = cname;

            BoardGridColumn gridColumn = new BoardGridColumn();
            gridColumn.FieldName = cname + ".FormattedValue";
            gridColumn.Header = displayColumnName.Trim();
            gridColumn.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
            gridColumn.SortMode = ColumnSortMode.Custom;
            gridColumn.AllowSorting = allowSorting ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            gridColumn.AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.False;
            gridColumn.ColumnFilterMode = DevExpress.Xpf.Grid.ColumnFilterMode.DisplayText;
            gridColumn.HeaderTemplate = properties.WrapHeaders ? sat.WrapHeaderTemplate : sat.NoWrapHeaderTemplate;
            gridColumn.PositionInDataTable = position;
            gridColumn.VisibleIndex = position;
            gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.None;

            if (block != null && block.Hidden)
            {
                gridColumn.Visible = false;
            }
            // Only column-aligned layouts key a column by its block; otherwise the key comes from
            // the position, e.g. position 3 gives 00000003-0000-0000-0000-000000000000. Width
            // lookup, the editability cache and performance-report entries all use this key.
            gridColumn.BlockID = block != null && layout.CoreLayout.Align == AlignDirection.Columns ? block.ID : new Guid(position, 0, 0, new byte[8]);

            // if it is not a block then it is either the FNV column or the roll-up header;
            // FNV columns can be edited (if they are in a list)
            // roll-up header cannot
            if (block == null)
            {
                if (properties.WrapRowHeaders)
                {
                    gridColumn.EditSettings = new TextEditSettings { TextWrapping = TextWrapping.Wrap };
                }
                if (allowNewRow)
                {
                    gridColumn.EditTemplate = layout.ShowListInsteadOfComboInInsertRows ? sat.ButtonNewItemRowEditTemplate : sat.NewItemRowEditTemplate;
                }
            }

            // The cache is keyed by real block IDs, so in row layouts the synthetic key finds
            // nothing unless a block ID happens to match it; editability then falls back to
            // allowNewRow, as it does for blocks with no cache entry.
            bool isEditable = canDoDeCache.ContainsKey(gridColumn.BlockID) && canDoDeCache[gridColumn.BlockID] ? true : allowNewRow;
            // When forceCustomFont is true the per-block check is short-circuited, so nothing is
            // added to BlocksWithCustomFont for this column.
            bool customFont = forceCustomFont || FormattersHaveCustomFont(rowFormatterSettings, ref formattersHaveCustomFont, block, properties, performanceReport);
            if (customFont && hasCustomBorder)
            {
                gridColumn.CellStyle = sat.CustomFontCellStyle;
            }
            else
            {
                // why bother adding a border cell style to a column without custom font?
                // if we use a border on all columns then we do not have to set the columns again if we switch between no border to range border (plus no border to column border to column and range border)
                // the reason for this is that if we use a border cell style it overrides any given cell background (other than selected)
                // if we need to style a background other than default we must use a brush with transparency (eg Colors.Blue with no transparency would override all styles set)
                if (customFont)
                {
                    gridColumn.CellStyle = sat.BorderlessCustomFontCellStyle;
                }
                else if (hasCustomBorder)
                {
                    gridColumn.CellStyle = sat.BorderCellStyle;
                }
                else
                {
                    gridColumn.CellStyle = sat.LightCellStyle;
                }
            }

            // A forced result is reported as a block result, so in row layouts the column is
            // recorded in BlocksWithPrePost under its synthetic key rather than marking the cell
            // template.
            FormatterResult hasPrePost = forcePreOrPost ? new FormatterResult(FormatterType.Block, true) : FormattersHavePreOrPost(rowFormatterSettings, block);
            if(hasPrePost.Result)
            {
                if(hasPrePost.Type == FormatterType.Block)
                {
                    performanceReport.BlocksWithPrePost[gridColumn.BlockID] = block;
                }
                else
                {
                    performanceReport.CellTemplateHasPrePost = true;
                }
            }

            // The branches are checked in order and the first match wins; e.g. a circle-alert
            // block with pre/post takes the circle-with-pre/post template, while a
            // checkbox-appearance block never gets a circle template.
            if (reference != null && reference.ColumnType == ColumnTypeEnum.Icon)
            {
                gridColumn.DisplayTemplate = properties.ShowImagesOnTotals || (block != null && layout.CoreLayout.GetBlockByID(block.ToolTipByBlockID) != null) ? sat.MultipleImagesDisplayTemplate : sat.ImagesDisplayTemplate;
            }
            else if (block != null && layout.BlocksAppearance.ContainsKey(block.ID) && layout.BlocksAppearance[block.ID] == BlockAppearance.AsCheckboxY)
            {
                gridColumn.DisplayTemplate = sat.CheckboxDisplayTemplate;
                gridColumn.EditTemplate = sat.CheckboxDisplayTemplate;
                performanceReport.BlocksWithCheckboxes[gridColumn.BlockID] = block;
            }
            else if (ShouldShowTooltip(layout, block, properties, showToolTipOnFormulasIn))
            {
                gridColumn.DisplayTemplate = sat.TooltipByDefaultDisplayTemplate;
            }
            else if (block != null && hasPrePost.Result && block.AlertType == AlertTypeEnum.Circle)
            {
                gridColumn.DisplayTemplate = sat.PrePostCirclesDisplayTemplate;
                performanceReport.BlocksWithCircles[gridColumn.BlockID] = block;
            }
            else if (hasPrePost.Result)
            {
                gridColumn.DisplayTemplate = sat.PrePostDisplayTemplate;
            }
            else if (block != null && block.AlertType == AlertTypeEnum.Circle)
            {
                gridColumn.DisplayTemplate = sat.CirclesDisplayTemplate;
                performanceReport.BlocksWithCircles[gridColumn.BlockID] = block;
            }
            else
            {
                gridColumn.DisplayTemplate = sat.CustomDisplayTemplate;
            }

            // for binary blocks
            var infocubeBlock = block as InfocubeBlock;
            if (infocubeBlock != null && infocubeBlock.Cube != null && infocubeBlock.Cube.IsBinary())
            {
                if(lastLayoutAnalysis[infocubeBlock.ID].Logic)
                {
                   gridColumn.DisplayTemplate = sat.LogicBlobImagesDisplayTemplate;
                }
                else if(infocubeBlock.Cube.DataType == DataTypeEnum.Photo)
                {
                    gridColumn.DisplayTemplate = sat.BlobImagesDisplayTemplate;
                }
                else
                {
                    gridColumn.DisplayTemplate = isEditable ? sat.EditableBlobTemplate : sat.DefaultBlobTemplate;
                }
            }

            if (layout.CoreLayout.Align == AlignDirection.Columns)
            {
                if (block != null && reference.ColumnType == ColumnTypeEnum.Normal && properties.WrapTextColumns)
                {
                    gridColumn.EditSettings = new TextEditSettings { TextWrapping = TextWrapping.Wrap };
                }
                // Fix the first column occurrence. Should do the same with vertical but not yet supported
                if (block != null) {
                    // Lead columns are always pinned left; trail columns are pinned only when
                    // totals are not aligned left.
                    if (reference.LTVGtype == LTVGenum.Lead
                        || (reference.LTVGtype == LTVGenum.Trail && layout.CoreLayout.TotalsAlign != HorizontalAlign.Left)) // don't fix if the Totals are on the Left, as the trail would be fixed left, off screen
                    {
                        gridColumn.Fixed = DevExpress.Xpf.Grid.FixedStyle.Left;
                    }
                }
                // block == null means it's the FNV column or the roll-up header
                else
                {
                    // Among non-block columns, only positions 1 and Int32.MaxValue are pinned.
                    if (gridValue.ColumnPosition == 1 || gridValue.ColumnPosition == Int32.MaxValue) {
                        gridColumn.Fixed = DevExpress.Xpf.Grid.FixedStyle.Left;
                    }
                }
            }
            else
            {
                // In row layouts every column is pinned until one with ColumnPosition 1 or
                // Int32.MaxValue is met, and that column is pinned too because the flag is set
                // afterwards; e.g. if the third column has position 1, columns 0 to 2 are fixed
                // and the rest are not.
                if (!firstColumnFoundOnVerticalLayout)
                {
                    gridColumn.Fixed = DevExpress.Xpf.Grid.FixedStyle.Left;
                }

                if (gridValue.ColumnPosition == 1 || gridValue.ColumnPosition == Int32.MaxValue)
                {
                    firstColumnFoundOnVerticalLayout = true;
                }
            }

            gridColumn.AllowEditing = isEditable ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

            // The validation handler and default editors are attached only to editable columns.
            if (gridColumn.AllowEditing == DevExpress.Utils.DefaultBoolean.True)
            {
                gridColumn.Validate += Column_Validate;

                // set links for numbers editor
                if (block is EntityBlock)
                {
                    gridColumn.EditTemplate = sat.EditRelationshipsTemplate;
                }
                else if (gridColumn.EditTemplate == null)
                {
                    gridColumn.EditTemplate = sat.CalcEditorTemplate;
                }
            }

            gridColumn.CompareMode = DXBaseComparer.GetCompareMode(reference, block, BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName), layout.CoreLayout);
            // we will set the width just after we set the wrap rows template in the definition; only for first time in load
            gridColumn.Width = properties.ColumnsWidths.ContainsKey(gridColumn.BlockID) ? properties.ColumnsWidths[gridColumn.BlockID] : 120;
            // notify view model that the width changed from the control so that we don't call to refresh the width through methods
            var d = DependencyPropertyDescriptor.FromProperty(ColumnBase.ActualWidthProperty, typeof(BoardGridColumn));
            // This subscription and the Validate one are removed by PurgeEventsFromColumn, which
            // should be called for columns that are discarded.
            d.AddValueChanged(gridColumn, View_ActualWidthColumnsChanged);

            columns.Add(gridColumn);
            
            // create group summaries
            if (builder.GroupDescriptions.Contains(displayColumnName) && !entitiesToFlatten.ContainsValue(displayColumnName.Trim()))
            {
                gridColumn.AllowSorting = DevExpress.Utils.DefaultBoolean.False;
                // group by grid
                groupColumns.Add(gridColumn);
            }
            // just to be safe, don't allow summaries on non-layout total blocks
            else if (builder.GroupDescriptions.Count > 0 && block != null && !block.Hidden)
            {
                // down total or from grouptotal
                if (layout.CoreLayout.DownTotal || block.AllowChanges)
                {
                    GridSummaryItem summaryItem = new GridSummaryItem();
                    summaryItem.FieldName = gridColumn.FieldName;
                    summaryItem.SummaryType = DevExpress.Data.SummaryItemType.Custom;
                    summaryItem.Tag = gridColumn.PositionInDataTable;
                    // The column holds only a weak reference to its summary; the strong reference
                    // is the one added to groupSummaries.
                    gridColumn.Summary = new WeakReference(summaryItem);
                    groupSummaries.Add(summaryItem);
                }
            }

            // create sparkline column
            if (layout.UseSparklineColumn && reference != null && reference.LTVGtype == LTVGenum.Lead && layout.CoreLayout.Align == AlignDirection.Columns && layout.BlocksRequiredForThumbnails.Count > 0)
            {
                // The key counts down from int.MaxValue, so it stays apart from the count-up keys
                // of ordinary columns; e.g. position 2 gives 7ffffffd-0000-0000-0000-000000000000.
                // Its saved width is keyed by this value.
                var sparklineBlockID = new Guid(int.MaxValue - position, 0, 0, new byte[8]);
                BoardGridColumn gridSparklineColumn = new BoardGridColumn();
                gridSparklineColumn.FieldName = gridColumn.FieldName;
                gridSparklineColumn.Header = string.Empty;
                gridSparklineColumn.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                gridSparklineColumn.AllowSorting = DevExpress.Utils.DefaultBoolean.False;
                gridSparklineColumn.AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.False;
                gridSparklineColumn.ColumnFilterMode = DevExpress.Xpf.Grid.ColumnFilterMode.DisplayText;
                gridSparklineColumn.HeaderTemplate = properties.WrapHeaders ? sat.WrapHeaderTemplate : sat.NoWrapHeaderTemplate;
                gridSparklineColumn.PositionInDataTable = position;
                gridSparklineColumn.SortOrder = DevExpress.Data.ColumnSortOrder.None;
                gridSparklineColumn.CellStyle = sat.LightCellStyle;
                gridSparklineColumn.DisplayTemplate = sat.BodoColumnDisplayTemplate;
                gridSparklineColumn.Fixed = DevExpress.Xpf.Grid.FixedStyle.Left;
                gridSparklineColumn.BlockID = sparklineBlockID;
                gridSparklineColumn.IsSparkline = true;

                gridSparklineColumn.Width = properties.ColumnsWidths.ContainsKey(gridSparklineColumn.BlockID) ? properties.ColumnsWidths[gridSparklineColumn.BlockID] : 120;
                // notify view model that the width changed from the control so that we don't call to refresh the width through methods
                var dd = DependencyPropertyDescriptor.FromProperty(ColumnBase.ActualWidthProperty, typeof(BoardGridColumn));
                dd.AddValueChanged(gridSparklineColumn, View_ActualWidthColumnsChanged);

                columns.Add(gridSparklineColumn);
            }
        }

        /// <summary>
        /// Returns true when the block names an existing tooltip block, when it allows in-cell data
        /// entry based on a cube, or when formula tooltips are requested and point-and-click is on
        /// but not cube-based.
        /// </summary>
        private static bool ShouldShowTooltip(DataViewLayout layout, Block block, DataViewConfigurationProperties properties, bool showToolTipOnFormulasIn)
        {
            if (block == null)
            {
                return false;
            }
            if (layout.CoreLayout.GetBlockByID(block.ToolTipByBlockID) != null)
            {
                return true;
            }
            // same as CVW
            if (block.AllowChanges && !properties.DisableInCellDataEntryBasedOn && block.DataEntryBasedOnCubeIdx > -1)
            {
                return true;
            }
            if (showToolTipOnFormulasIn && block.PointAndClickMode != PointAndClickMode.Off && block.PointAndClickMode != PointAndClickMode.CubeBasedOn)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reverses both subscriptions made in CreateColumn; removing a handler that was never
        /// added is harmless for both mechanisms.
        /// </summary>
        public static void PurgeEventsFromColumn(BoardGridColumn column)
        {
            column.Validate -= Column_Validate;
            var d = DependencyPropertyDescriptor.FromProperty(ColumnBase.ActualWidthProperty, typeof(BoardGridColumn));
            d.RemoveValueChanged(column, View_ActualWidthColumnsChanged);
        }

        /// <summary>
        /// Runs on every ActualWidth change, whether from layout or from the user. The grid flag
        /// stops reentry while it is set.
        /// </summary>
        private static void View_ActualWidthColumnsChanged(object sender, EventArgs e)
        {
            BoardGridColumn column = sender as BoardGridColumn;
            if (column != null && column.View != null)
            {
                DXGridControl grid = (DXGridControl)BoardClientUtils.FindParent(column.View, typeof(DXGridControl));
                if (grid != null)
                {
                    if (grid.IsResizingColumns)
                    {
                        // when we refresh the columns ourselves no need to take action
                        return;
                    }

                    // Set before any other work, so later width notifications on this grid return
                    // early while the flag stays set.
                    grid.IsResizingColumns = true;

                    // A GridThumb holding mouse capture means the user is dragging a column edge;
                    // saving is deferred to mouse-up so the final width is stored once instead of
                    // on every step.
                    DevExpress.Xpf.Grid.GridThumb gridThumb = Mouse.Captured as DevExpress.Xpf.Grid.GridThumb;
                    if (gridThumb != null)
                    {
                        //We convert to an object because we don't know BoardGridColumn type from the File library
                        gridThumb.Tag = column as object;
                        gridThumb.PreviewMouseUp += Column_PreviewMouseUp;
                    }
                }
            }
        }

        private static void Column_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            DevExpress.Xpf.Grid.GridThumb gridThumb = (DevExpress.Xpf.Grid.GridThumb)sender;
            // Unsubscribed first, so each drag saves exactly once even though the thumb object is
            // reused.
            gridThumb.PreviewMouseUp -= Column_PreviewMouseUp;

            BoardGridColumn column = gridThumb.Tag as BoardGridColumn;
            DXGridControl grid = (DXGridControl)BoardClientUtils.FindParent(column.View, typeof(DXGridControl));
            // Stored under the column's BlockID, which CreateColumn reads as the initial width the
            // next time columns are built.
            grid.DataViewConfigurationProperties.ColumnsWidths[column.BlockID] = column.ActualWidth;

            // notify each column width
            grid.RefreshColumnWidths(column);
        }

        private static void Column_Validate(object sender, GridCellValidationEventArgs e)
        {
            // A null row has no bound value, so nothing is validated.
            if (e.Row == null)
            {
                return;
            }
            // The cell value is read by position, which relies on PositionInDataTable matching the
            // column index that CreateColumn assigned.
            BoardDataViewValue value = (BoardDataViewValue)((DataRowView)e.Row)[((BoardGridColumn)e.Column).PositionInDataTable];
            DXGridControl grid = (DXGridControl)value.Owner;
            // The edited text is written into the value before validation, so the engine checks
            // the new input; a null edit becomes an empty string.
            value.FormattedValue = (e.Value == null ? string.Empty : e.Value.ToString());

            // A null result means valid; any other string is shown to the user as a warning
            // message.
            string result = grid.DataEntryEngine.ValidateCell(value);
            if (result != null)
            {
                e.IsValid = false;
                e.ErrorContent = result;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
            }
            else
            {
                e.IsValid = true;
            }
            // Marks the event handled so the grid uses this result instead of its own validation.
            e.Handled = true;
        }

        /// <summary>
        /// Maps each block that appears in the first row to whether data entry is allowed on it.
        /// Blocks with no column get no entry, and CreateColumn then falls back to allowNewRow. The
        /// cost is blocks times columns.
        /// </summary>
        private static Dictionary<Guid, bool> GetCanDoDeCache(Layout layout, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, BoardDataTable dataTable)
        {
            Dictionary<Guid, bool> cache = new Dictionary<Guid, bool>();
            foreach (Block block in layout.CoreLayout.Blocks.Values)
            {
                foreach (BoardDataViewValue value in dataTable.Rows[0].ItemArray)
                {
                    if (value.ColumnAttribute != null && value.ColumnAttribute.BlockID == block.ID)
                    {
                        cache.Add(block.ID, DataViewAbstractControl.CanDoDataEntryOnBlock(lastLayoutAnalysis, layout.CoreLayout, block, value.ColumnAttribute.ColumnType, true));
                        // Only the first matching column decides each block's entry, and the break
                        // keeps Add from being called twice for the same block.
                        break;
                    }
                }
            }

            return cache;
        }

        /// <summary>
        /// A visible block with its own custom font is recorded and returns true without touching
        /// the cache. Otherwise the cached row-formatter answer is reused when present, so the row
        /// formatters are scanned at most once per build.
        /// </summary>
        private static bool FormattersHaveCustomFont(RowFormatterSettings rowFormatterSettings, ref bool? formattersHaveCustomFont, Block block, DataViewConfigurationProperties properties, PerformanceReport performanceReport)
        {
            if (block != null && !block.Hidden && block.BlockFormat != null && block.BlockFormat.HasCustomFont(properties.FontFamily, properties.FontSize))
            {
                if (!performanceReport.BlocksWithCustomFont.ContainsKey(block.ID))
                {
                    performanceReport.BlocksWithCustomFont.Add(block.ID, block);
                }
                return true;
            }

            if (formattersHaveCustomFont != null)
            {
                return formattersHaveCustomFont.Value;
            }

            if (!rowFormatterSettings.IsEmpty())
            {
                // This match returns true without caching, so the default row format is checked
                // again for later columns until a group or row formatter match or a full miss
                // fills the cache.
                if (rowFormatterSettings.DefaultRowFormat != null && rowFormatterSettings.DefaultRowFormat.HasCustomFont(properties.FontFamily, properties.FontSize))
                {
                    return true;
                }

                if (rowFormatterSettings.GroupByRowFormatter != null)
                {
                    if (rowFormatterSettings.GroupByRowFormatter.Values.Cast<RowFormat>().Any(formatter => formatter.HasCustomFont(properties.FontFamily, properties.FontSize)))
                    {
                        formattersHaveCustomFont = true;
                        return true;
                    }
                }

                if (rowFormatterSettings.RowFormatter != null)
                {
                    if (rowFormatterSettings.RowFormatter.Values.Cast<RowFormat>().Any(formatter => formatter.HasCustomFont(properties.FontFamily, properties.FontSize)))
                    {
                        formattersHaveCustomFont = true;
                        return true;
                    }
                }
            }

            // Reached when the settings are empty or nothing matched; caching false lets later
            // columns skip the scan.
            formattersHaveCustomFont = false;
            return false;
        }

        /// <summary>
        /// The block's own format is checked first and reported as a block result; any
        /// row-formatter match is reported against the cell template. Nothing is cached, so this
        /// runs once per column unless the caller forces the answer.
        /// </summary>
        private static FormatterResult FormattersHavePreOrPost(RowFormatterSettings rowFormatterSettings, Block block)
        {
            if (block != null && block.BlockFormat != null && block.BlockFormat.HasPreOrPost())
            {
                return new FormatterResult(FormatterType.Block, true);
            }

            if (!rowFormatterSettings.IsEmpty())
            {
                if (rowFormatterSettings.DefaultRowFormat != null && rowFormatterSettings.DefaultRowFormat.HasPreOrPost())
                {
                    return new FormatterResult(FormatterType.CellTemplate, true);
                }

                if (rowFormatterSettings.GroupByRowFormatter != null)
                {
                    if (rowFormatterSettings.GroupByRowFormatter.Values.Cast<RowFormat>().Any(formatter => formatter.HasPreOrPost()))
                    {
                        return new FormatterResult(FormatterType.CellTemplate, true);
                    }
                }

                if (rowFormatterSettings.RowFormatter != null)
                {
                    if (rowFormatterSettings.RowFormatter.Values.Cast<RowFormat>().Any(formatter => formatter.HasPreOrPost()))
                    {
                        return new FormatterResult(FormatterType.CellTemplate, true);
                    }
                }
            }

            return new FormatterResult(FormatterType.CellTemplate, false);
        }
    }
}
