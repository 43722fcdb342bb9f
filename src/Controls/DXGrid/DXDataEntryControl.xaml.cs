/*
 * Hosts a data-entry window over a DevExpress grid. It shows the columns of one chosen block, or
 * of every non-hidden block when the DummyBlock entry is chosen, and filters rows down to one
 * group of row labels. Its side panel of helper inputs applies bulk edits to the selected cells.
 * Typing in a helper or picking from it disables the other helpers and enables Apply and Undo.
 * Apply calls ProcessNewValue on the still-enabled helper, whose handler rewrites each selected
 * BoardDataViewValue with SetUnformattedValue and then posts it with PostValueToDataEntryEngine.
 * Selection, lock and layout changes call ResetTextBoxes, which re-derives which helpers are
 * usable from the current selection and the block being edited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using BoardClientLibrary;
using BoardSharedStructures;
using LTVGtype = BoardSharedStructures.LTVGenum;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls.DXGrid {
	public sealed partial class DXDataEntryControl : DXWindowedGridControl {
		/// <summary>
		/// Block whose columns are shown and edited. A DummyBlock instance stands for all
		/// non-hidden blocks in IsBlockVisible and ResetTextBoxes. When it is null,
		/// RefreshColumnVisibility leaves the columns as they are.
		/// </summary>
		private Block _CurrentBlockToEdit;
		/// <summary>
		/// Row-label group the grid is filtered to; null shows every row (see
		/// Grid_CustomRowFilter).
		/// </summary>
		private DEGroupByWrapper _CurrentGroup;

		/// <summary>
		/// The flags set below (CollapseGrouping, DisableDrillDown, DisableInCellDataEntryBasedOn)
		/// are applied to the XamlClone results, not to the passed arguments. The block and group
		/// fields are assigned before InitializeComponent and Initialize(true), so IsBlockVisible
		/// and the row filter can read them from the first render on.
		/// </summary>
		public DXDataEntryControl(Layout dataEntryLayout, Block blockToEdit, LayoutResponse result, DataViewConfigurationProperties properties, Guid ownerScreen, DEGroupByWrapper currentGroup, IATOContainer atoContainer) 
            : base(false, atoContainer, false) {
			OwnerScreen = ownerScreen;
			DataContext = this;
			Layout = dataEntryLayout.XamlClone();
            Layout.CoreLayout.CollapseGrouping = false;
			Result = result;
			_CurrentBlockToEdit = blockToEdit;
			_CurrentGroup = currentGroup;
			DataViewConfigurationProperties newProps = properties.XamlClone();
			newProps.DisableDrillDown = true;
			newProps.DisableInCellDataEntryBasedOn = true;
			ConfigurationProperties = newProps;
			InitializeComponent();
			Initialize(true);
            // Subscribed only after InitializeComponent, since Grid returns the _grid element that
            // the XAML creates.
            Grid.CustomRowFilter += new RowFilterEventHandler(Grid_CustomRowFilter);
			// Removes any Width and Height data bindings, so the size of this window is not driven
			// by a binding.
			BindingOperations.ClearBinding(this, WidthProperty);
			BindingOperations.ClearBinding(this, HeightProperty);
		}

        /// <summary>
        /// Rebuilds the row's group key the same way AvailableGroups does, so the keys compare
        /// equal. Each GroupByValue cell contributes Result.SpreadRowAttributes[LabelRowPosition];
        /// positions past the end of that array are skipped. For example, a row with label cells at
        /// positions 0 and 1 yields the entities [attr0, attr1]. Handled = true makes this result
        /// replace the grid's own filtering for the row.
        /// </summary>
        private void Grid_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            var group = new DEGroupByWrapper();
            var row = Table.Rows[e.ListSourceRowIndex];
            for (var i = 0; i < row.Table.Columns.Count; i++) {
                var gcell = row[i] as GroupByValue;
                if (gcell == null || gcell.LabelRowPosition >= Result.SpreadRowAttributes.Length) continue;
                group.GroupEntities.Add(Result.SpreadRowAttributes[gcell.LabelRowPosition]);
            }
            e.Visible = CurrentGroup == null || group.Equals(CurrentGroup);
            e.Handled = true;
        }

		/// <summary>
		/// Fills EditingGrid with the helper inputs before the base load logic runs.
		/// </summary>
		protected override void DXLoaded(object sender, RoutedEventArgs e) {
			CreateDEHelpers();
			base.DXLoaded(sender, e);
		}

        /// <summary>
        /// Which helpers are usable depends on the selected cells, so they are re-evaluated after
        /// every selection change.
        /// </summary>
        protected override void TableView_SelectionChanged(object sender, GridSelectionChangedEventArgs e) {
            base.TableView_SelectionChanged(sender, e);
            ResetTextBoxes();
        }

		public override Button Close {
			get { return _closeButton; }
		}

		/// <summary>
		/// Extra window size grows by 25 px of width for each row-index level beyond the first. For
		/// example, ByRowIdx.Count 3 gives 300 + 2*25 = 350 by 125. Math.Max keeps counts of 0 or 1
		/// at 300.
		/// </summary>
		protected override Size WindowMargin {
            get { return new Size(300 + Math.Max(0, Layout.CoreLayout.ByRowIdx.Count - 1) * 25, 125); }
		}

		protected override double WindowMinHeight {
			get { return 600; }
		}

		protected override int WindowLevel {
			get { return 0; }
		}

		/// <summary>
		/// On render, column visibility is refreshed first. FirstLayoutRendered is read before the
		/// base setter runs, so it reflects the state before this render.
		/// </summary>
		public override bool IsLayoutRendered {
			get { return base.IsLayoutRendered; }
			set {
				if (value)
                    RefreshColumnVisibility();
				var firstLoad = FirstLayoutRendered;
				base.IsLayoutRendered = value;
				if (!value) return;
				ResetTextBoxes();
				// Collects the cells where both the row and the column are TOTAL and the column's
				// block exists and is not hidden; these feed the summary panel. A null cell, or a
				// row attribute that is not TOTAL, stops the scan of that row at that cell.
				var boardDataViewValues = new List<BoardDataViewValue>();
				var numCols = Table.Columns.Count;
				foreach (DataRow row in Table.Rows) {
					for (var i = 0; i < numCols; i++) {
						var bdvValue = (BoardDataViewValue)row[i];
						if (bdvValue == null || bdvValue.RowAttribute == null || bdvValue.RowAttribute.LTVGtype != LTVGtype.TOTAL)
							break;
						if (bdvValue.ColumnAttribute == null || bdvValue.ColumnAttribute.LTVGtype != LTVGtype.TOTAL) continue;
						var block = Layout.CoreLayout.GetBlockByID(bdvValue.ColumnAttribute.BlockID);
						if (block == null || block.Hidden) continue;
						boardDataViewValues.Add(bdvValue);
					}
				}
				SummaryPanel.SetNewSummaryValues(boardDataViewValues, Layout);
				// The group properties are announced only on the first render, since
				// AvailableGroups is built from the table rows.
				if (firstLoad) {
					NotifyPropertyChanged("AvailableGroups");
					NotifyPropertyChanged("CurrentGroup");
					NotifyPropertyChanged("HasGroup");
				}
			}
		}

		/// <summary>
		/// A new list on every read: the non-hidden blocks sorted by Position, with a DummyBlock
		/// placed at index 0 as the all-blocks choice.
		/// </summary>
		public List<Block> AvailableBlocks {
			get {
                var fullBlocks = Layout.CoreLayout.Blocks.Values.Where(x => !x.Hidden).ToList();
				fullBlocks.Sort((p1, p2) => p1.Position.CompareTo(p2.Position));
				fullBlocks.Insert(0, new DummyBlock());
				return fullBlocks;
			}
		}

		public DEGroupByWrapper CurrentGroup {
			get { return _CurrentGroup; }
			// RefreshGrid makes the grid run Grid_CustomRowFilter again against the new group.
			set {
				_CurrentGroup = value;
				NotifyPropertyChanged("CurrentGroup");
				NotifyPropertyChanged("HasGroup");
				RefreshGrid();
			}
		}

		/// <summary>
		/// True when a group filter is active (CurrentGroup is not null).
		/// </summary>
		public bool HasGroup {
			get { return CurrentGroup != null; }
		}


		/// <summary>
		/// Stays empty unless a group is already chosen, the grid exists and there is more than one
		/// row-index level. Otherwise it gathers one key per distinct label combination across the
		/// table rows. Duplicates are merged by the HashSet using DEGroupByWrapper's own equality.
		/// </summary>
		public IEnumerable<DEGroupByWrapper> AvailableGroups {
			get {
				var hs = new HashSet<DEGroupByWrapper>();
                if (CurrentGroup != null && Grid != null && Layout.CoreLayout.ByRowIdx.Count > 1) {
					var columnCount = Table.Columns.Count;
					foreach (DataRow row in Table.Rows) {
						var group = new DEGroupByWrapper();
						for (var i = 0; i < columnCount; i++) {
							var groupVal = row[i] as GroupByValue;
							if (groupVal == null || groupVal.LabelRowPosition >= Result.SpreadRowAttributes.Length) continue;
							group.GroupEntities.Add(Result.SpreadRowAttributes[groupVal.LabelRowPosition]);
						}
						if (!hs.Contains(group))
							hs.Add(group);
					}
				}
				return hs;
			}
		}

		public Block CurrentBlockToEdit {
			get { return _CurrentBlockToEdit; }
			// Order matters here. Column visibility is updated first, then the selection is
			// cleared so no cells picked under the previous column set stay selected, then the
			// grid is refreshed and the helpers are re-evaluated for the new block. The wait
			// cursor covers the whole sequence.
			set {
				_CurrentBlockToEdit = value;
				NotifyPropertyChanged("CurrentBlockToEdit");
				MouseManager.SetWait();
				RefreshColumnVisibility();
				((TableView)Grid.View).ClearSelection();
				RefreshGrid();
				ResetTextBoxes();
				MouseManager.SetToNull();
			}
		}
		
		/// <summary>
		/// Unknown block IDs are always visible. When a real block is being edited, a known block
		/// is visible only if it is that block. When the DummyBlock is chosen, non-hidden blocks
		/// are visible, and a hidden block is visible only if its ID equals the DummyBlock's ID.
		/// </summary>
		public override bool IsBlockVisible(Guid blockId) {
			var fromBlock = _CurrentBlockToEdit is DummyBlock;
			if (Layout.CoreLayout.Blocks.ContainsKey(blockId)) {
				if (!fromBlock || Layout.CoreLayout.Blocks[blockId].Hidden)
					return blockId == _CurrentBlockToEdit.ID;
			}
			return true;
		}

		/// <summary>
		/// Grouped columns are skipped. Each other column gets its visibility from IsBlockVisible,
		/// and its VisibleIndex is reset to its position in the data table, so column order follows
		/// the table.
		/// </summary>
		private void RefreshColumnVisibility()
        {
			if(_CurrentBlockToEdit==null) return;
			foreach(var column in Grid.Columns.Where(x=>!x.IsGrouped).Cast<BoardGridColumn>()) {
				var blockID = column.BlockID;
				column.Visible = IsBlockVisible(blockID);
				column.VisibleIndex = column.PositionInDataTable;
			}
		}

		private void ClearSelectionClick(object sender, RoutedEventArgs e) {
			ClearSelection();
		}

		private void ResetSelectionToDefaultClick(object sender, RoutedEventArgs e) {
			ResetSelectionToDefault();
		}

		/// <summary>
		/// Locking changes which cells are editable, so the helpers are re-evaluated afterwards.
		/// </summary>
		protected override void LockClick(object sender, RoutedEventArgs e) {
			base.LockClick(sender, e);
			ResetTextBoxes();
		}

		/// <summary>
		/// Same as LockClick: unlocking changes editability, so the helpers are re-evaluated.
		/// </summary>
		protected override void UnlockClick(object sender, RoutedEventArgs e) {
			base.UnlockClick(sender, e);
			ResetTextBoxes();
		}

		public override GridControl Grid {
			get { return _grid; }
		}

		/// <summary>
		/// Left empty, so the drill-down commands do nothing here, matching the DisableDrillDown
		/// flag set in the constructor.
		/// </summary>
		protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e) {
		}

		/// <summary>
		/// Empty for the same reason as OnConfigureDrillDownCommand.
		/// </summary>
		protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e) {
		}

		/// <summary>
		/// DelayDataEntry stays true, and PreventLockedTotal stays set on the selected cells, only
		/// for the duration of one helper's processing. Only the first enabled helper is processed.
		/// After a key-up or a combo selection, that helper is the one the user edited, because the
		/// handlers disable all the others. ResetTextBoxes then re-enables the helpers that are
		/// usable.
		/// </summary>
		private void ApplyNewValues(object sender, RoutedEventArgs e) {
			DelayDataEntry = true;
			foreach (var value in GetSelectedValues())
				value.PreventLockedTotal = true;
			var guh = EditingGrid.Children.OfType<IDataEntryViewHelper>().FirstOrDefault(tb => tb.IsEnabled);
			if(guh != null)
				guh.ProcessNewValue(guh);
			foreach (var value in GetSelectedValues())
				value.PreventLockedTotal = false;
			ResetTextBoxes();
			DelayDataEntry = false;
			e.Handled = true;
		}

		/// <summary>
		/// Only the helper inputs are reset; values already posted to the cells are left unchanged.
		/// </summary>
		private void UndoEditingValues(object sender, RoutedEventArgs e) {
			ResetTextBoxes();
			e.Handled = true;
		}

		/// <summary>
		/// Apply and Undo start disabled. A helper is enabled only if some cells are selected and
		/// the table has rows. For a real block, the first row must also hold a cell of that block
		/// whose column type the helper accepts. With the DummyBlock, the selection alone decides.
		/// Every helper is then reset.
		/// </summary>
		private void ResetTextBoxes() {
			UndoButton.IsEnabled = false;
			ApplyButton.IsEnabled = false;
			var canApply = GetSelectedValues().Any();
			foreach (var textbox in EditingGrid.Children.OfType<IDataEntryViewHelper>()) {
				if (Table != null && Table.Rows.Count > 0) {
					if (CurrentBlockToEdit is DummyBlock) {
						textbox.IsEnabled = canApply;
					} else {
						var valForCurTable = Table.Rows[0].ItemArray.OfType<BoardDataViewValue>().FirstOrDefault(x => x.ColumnAttribute != null && x.ColumnAttribute.BlockID == CurrentBlockToEdit.ID);
						textbox.IsEnabled = canApply && valForCurTable != null && textbox.CanBeUsedOnThisColumn(valForCurTable.ColumnAttribute.ColumnType);
					}
				} else {
					textbox.IsEnabled = false;
				}
				textbox.Reset(textbox);
			}
		}

		private void CreateDEHelpers() {
			// The Total helper's reset delegate sums the selected usable cells. Only editable
			// cells go into OldValue, which RescaleValues uses as its starting value, while every
			// cell goes into the SelectedTotal text. For example, 10 editable plus 5 locked gives
			// OldValue "10" and a displayed total of 15. Rounding uses the DecDigits of the last
			// matching block found, or of a DummyBlock if none matched.
			CreateTextBox(0, Localize.Me("Total"), true, false, false, RescaleValues, me => {
			                                                                           	var infoTotal = 0.0;
			                                                                           	var total = 0.0;
			                                                                           	var block = new DummyBlock() as Block;
			                                                                           	foreach (var bdv in GetSelectedValues(true))
			                                                                           		if (me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) && bdv.UnformattedValue.ToString().BoardTryParseNumber(out double val)) {
                                                                                                if (IsEditable(bdv))
			                                                                           				total += val;
			                                                                           			infoTotal += val;
			                                                                           			if (Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID) != null)
			                                                                           				block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                                           		}
			                                                                           	me.OldValue = Math.Round(total, block.DecDigits).ToString();
			                                                                           	me.CurrentValue = me.OldValue;
			                                                                           	SelectedTotal.Text = Math.Round(infoTotal, block.DecDigits).ToString("N" + block.DecDigits);
			                                                                           }
				);
			// The Average helper's reset delegate counts n for every usable cell, including cells
			// that fail to parse, but only editable cells add to total. For example, cells 10
			// (editable) and 20 (locked) give OldValue 10/2 = 5 and a displayed average of 30/2 =
			// 15. When n is 0, both figures are 0, which avoids division by zero.
			CreateTextBox(1, Localize.Me("Average"), true, false, false, RescaleValues, me => {
			                                                                            	var avgTotal = 0.0;
			                                                                            	var total = 0.0;
			                                                                            	var n = 0;
			                                                                            	var block = new DummyBlock() as Block;
			                                                                            	foreach (var bdv in GetSelectedValues(true)) {
			                                                                            		if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType)) continue;
			                                                                            		if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out double val)) {
			                                                                            			if (IsEditable(bdv))
			                                                                            				total += val;
			                                                                            			avgTotal += val;
			                                                                            			if (Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID) != null)
			                                                                            				block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                                            		}
			                                                                            		n++;
			                                                                            	}
			                                                                            	me.OldValue = (n > 0 ? Math.Round(total / n, block.DecDigits) : 0).ToString();
			                                                                            	me.CurrentValue = me.OldValue;
			                                                                            	SelectedAverage.Text = (n > 0 ? Math.Round(avgTotal / n, block.DecDigits) : 0).ToString("N" + block.DecDigits);
			                                                                            }
				);

			// The separator occupies row 2 and spans both the label column and the input column,
			// dividing the summary helpers from the operation helpers.
			var separator = new Separator {
			                              	Margin = new Thickness(0, 10, 0, 10),
			                              	Background = new BrushConverter().ConvertFromString("#FFF3F0EF") as SolidColorBrush
			                              };
			System.Windows.Controls.Grid.SetRow(separator, 2);
			System.Windows.Controls.Grid.SetColumnSpan(separator, 2);
			EditingGrid.Children.Add(separator);
			// Constant is the only helper also usable on text columns. Input that parses as a
			// number is stored as a decimal; anything else is stored as entered. Unlike the
			// arithmetic helpers, it refreshes the grid unconditionally.
			CreateTextBox(3, Localize.Me("Constant"), true, false, true, me => {
			                                                            	foreach (var bdv in GetSelectedValues()) {
			                                                            		var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                            		if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
			                                                            		var newValue = me.CurrentValue.ToString().BoardTryParseNumber(out decimal val) ? val : me.CurrentValue;
			                                                            		bdv.SetUnformattedValue(block, newValue);
			                                                            		PostValueToDataEntryEngine(bdv);
			                                                            	}
			                                                            	RefreshGrid();
			                                                            }, ResetToEmpty);
			// Add changes only cells where both the current value and the input parse as numbers.
			// The grid is refreshed only if some cell changed and ExecuteDataEntryAfterEditing is
			// false.
			CreateTextBox(4, Localize.Me("Add"), true, false, false, me => {
			                                                          	var refreshGrid = false;
			                                                          	foreach (var bdv in GetSelectedValues()) {
			                                                          		var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                          		if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
			                                                          		if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal baseVal) && me.CurrentValue.ToString().BoardTryParseNumber(out decimal val)) {
			                                                          			bdv.SetUnformattedValue(block, baseVal + val);
			                                                          			PostValueToDataEntryEngine(bdv);
			                                                          			if (!ExecuteDataEntryAfterEditing)
			                                                          				refreshGrid = true;
			                                                          		}
			                                                          	}
			                                                          	if(refreshGrid)
			                                                          		RefreshGrid();
			                                                          }, ResetToEmpty);
			// Subtract follows the same rules as Add, with baseVal - val.
			CreateTextBox(5, Localize.Me("Subtract"), true, false, false, me => {
			                                                               	var refreshGrid = false;
			                                                               	foreach (var bdv in GetSelectedValues()) {
			                                                               		var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                               		if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
			                                                               		if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal baseVal) && me.CurrentValue.ToString().BoardTryParseNumber(out decimal val)) {
			                                                               			bdv.SetUnformattedValue(block, baseVal - val);
			                                                               			PostValueToDataEntryEngine(bdv);
			                                                               			if (!ExecuteDataEntryAfterEditing)
			                                                               				refreshGrid = true;
			                                                               		}
			                                                               	}
			                                                               	if(refreshGrid)
			                                                               		RefreshGrid();
			                                                               }, ResetToEmpty);
			// Multiply follows the same rules as Add, with baseVal * val.
			CreateTextBox(6, Localize.Me("Multiply"), true, false, false, me => {
			                                                               	var refreshGrid = false;
			                                                               	foreach (var bdv in GetSelectedValues()) {
			                                                               		var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                               		if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
			                                                               		if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal baseVal) && me.CurrentValue.ToString().BoardTryParseNumber(out decimal val)) {
			                                                               			bdv.SetUnformattedValue(block, baseVal * val);
			                                                               			PostValueToDataEntryEngine(bdv);
			                                                               			if (!ExecuteDataEntryAfterEditing)
			                                                               				refreshGrid = true;
			                                                               		}
			                                                               	}
			                                                               	if(refreshGrid)
			                                                               		RefreshGrid();
			                                                               }, ResetToEmpty);
			// Divide also skips cells when the input is 0, so decimal division never gets a zero
			// divisor.
			CreateTextBox(7, Localize.Me("Divide"), true, false, false, me => {
			                                                             	var refreshGrid = false;
			                                                             	foreach (var bdv in GetSelectedValues()) {
			                                                             		var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
			                                                             		if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
			                                                             		if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal baseVal) && me.CurrentValue.ToString().BoardTryParseNumber(out decimal val) && val != 0) {
			                                                             			bdv.SetUnformattedValue(block, baseVal / val);
			                                                             			PostValueToDataEntryEngine(bdv);
			                                                             			if (!ExecuteDataEntryAfterEditing)
			                                                             				refreshGrid = true;
			                                                             		}
			                                                             	}
			                                                             	if(refreshGrid)
			                                                             		RefreshGrid();
			                                                             }, ResetToEmpty);
			// Growth helpers are handled by ProcessLinearGrowth and ProcessGrowth below.
			CreateTextBox(8, Localize.Me("Linear Growth"), true, false, false, ProcessLinearGrowth, ResetToEmpty);
			CreateTextBox(9, Localize.Me("Growth %"), true, false, false, ProcessGrowth, ResetToEmpty);
			// The copy source list holds the non-hidden blocks in Position order, without the
			// DummyBlock entry.
			var blocks = Layout.CoreLayout.Blocks.Values.Where(x => !x.Hidden).ToList();
			blocks.Sort((p1, p2) => p1.Position.CompareTo(p2.Position));
			CreateComboBox(10, Localize.Me("Copy from block"), true, true, true, blocks, ProcessCopyFromBlock, ResetToEmpty);
		}

		/// <summary>
		/// The selection is processed one row at a time, from the lowest RowPosition up, with cells
		/// in ascending ColumnPosition. The first usable parsable cell sets the base; each later
		/// editable cell becomes base + val, accumulating along the row. A locked cell restarts the
		/// base at its own value. For example, a row 100, 0, 0 with input 10 becomes 100, 110, 120.
		/// RemoveAll drops the finished row so the loop ends.
		/// </summary>
		private void ProcessLinearGrowth(IDataEntryViewHelper me) {
			var refreshGrid = false;
			if (me.CurrentValue.ToString().BoardTryParseNumber(out decimal val)) {
				var values = GetSelectedValues(true).ToList();
				while (values.Count > 0) {
					var row = values.Min(x => x.RowPosition);
					var first = true;
					var baseVal = 0m;
					foreach (var bdv in from x in values where x.RowPosition == row orderby x.ColumnPosition ascending select x) {
						var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
						if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
						if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal curVal)) {
							if (!first && IsEditable(bdv)) {
								baseVal += val;
								bdv.SetUnformattedValue(block, baseVal);
								PostValueToDataEntryEngine(bdv);
								if (!ExecuteDataEntryAfterEditing)
									refreshGrid = true;
							} else {
								baseVal = curVal;
								first = false;
							}
						}
					}
					values.RemoveAll(x => x.RowPosition == row);
				}
			}
			if (refreshGrid)
				RefreshGrid();
		}

		/// <summary>
		/// Uses the same row walk as ProcessLinearGrowth, but compounds instead. The input is
		/// turned into a factor first: 5 becomes 1 + 5/100 = 1.05. So a row 100, x, x becomes 100,
		/// 105, 110.25.
		/// </summary>
		private void ProcessGrowth(IDataEntryViewHelper me) {
			var refreshGrid = false;
			if (me.CurrentValue.ToString().BoardTryParseNumber(out decimal val)) {
				val = 1 + val / 100;
				var values = GetSelectedValues(true).ToList();
				while (values.Count > 0) {
					var row = values.Min(x => x.RowPosition);
					var first = true;
					var baseVal = 0m;
					foreach (var bdv in from x in values where x.RowPosition == row orderby x.ColumnPosition ascending select x) {
						var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
						if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
						if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal curVal)) {
							if (!first && IsEditable(bdv)) {
								baseVal *= val;
								bdv.SetUnformattedValue(block, baseVal);
								PostValueToDataEntryEngine(bdv);
								if (!ExecuteDataEntryAfterEditing)
									refreshGrid = true;
							} else {
								baseVal = curVal;
								first = false;
							}
						}
					}
					values.RemoveAll(x => x.RowPosition == row);
				}
			}
			if (refreshGrid)
				RefreshGrid();
		}

		/// <summary>
		/// Nothing happens if no block is picked or the picked block is the one being edited. For
		/// each selected cell, FindCellBasedOnBlockID looks up the matching cell of the source
		/// block. Cells without a match are skipped, and matches have their unformatted value
		/// copied over.
		/// </summary>
		private void ProcessCopyFromBlock(IDataEntryViewHelper me)
        {
			var refreshGrid = false;
			var block = me.CurrentValue as Block;
			if (block != null && block != CurrentBlockToEdit) {
				foreach (var bdv in GetSelectedValues()) {
					var colBlock = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
					var curVal = Table.FindCellBasedOnBlockID(bdv, block.ID);
					if (curVal == null) continue;
					bdv.SetUnformattedValue(colBlock, curVal.UnformattedValue);
					PostValueToDataEntryEngine(bdv);
					if (!ExecuteDataEntryAfterEditing)
						refreshGrid = true;
				}
			}
			if (refreshGrid)
				RefreshGrid();
		}

		/// <summary>
		/// Acts only when the Total or Average figure was edited. The new figure is parsed with
		/// double.TryParse, while the old figure is parsed with BoardTryParseNumber.
		/// CalculatePercentageChange turns the pair into one multiplier, which is applied to every
		/// selected usable, parsable cell, so each cell is scaled by the same amount.
		/// </summary>
		private void RescaleValues(IDataEntryViewHelper me)
        {
			var refreshGrid = false;
			if (me.IsChanged() && double.TryParse(me.CurrentValue.ToString(), out var valueToSetTo) && me.OldValue.ToString().BoardTryParseNumber(out double initialValue)) {
				var percentageChange = DataEntryEngineBase.CalculatePercentageChange(initialValue, valueToSetTo, 0d);
				foreach (var bdv in GetSelectedValues()) {
					var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
					if (!me.CanBeUsedOnThisColumn(bdv.ColumnAttribute.ColumnType) || block == null) continue;
					if (bdv.UnformattedValue.ToString().BoardTryParseNumber(out decimal val)) {
						bdv.SetUnformattedValue(block, val * percentageChange);
						PostValueToDataEntryEngine(bdv);
						if (!ExecuteDataEntryAfterEditing)
							refreshGrid = true;
					}
				}
			}
			if (refreshGrid)
				RefreshGrid();
		}

		/// <summary>
		/// Reset delegate for the operation helpers: it clears the helper through its own ResetMe.
		/// </summary>
		private static void ResetToEmpty(IDataEntryViewHelper me) {
            me.ResetMe();
		}

        /// <summary>
        /// Places a right-aligned label in column 0 and the input box in column 1 of the given
        /// EditingGrid row. Reset is called before the box is added, so it starts in its reset
        /// state.
        /// </summary>
        private void CreateTextBox(int row, string name, bool usableOnNumbers, bool usableOnDates, bool usableOnText, ProcessNewValueDelegate processNewValueDelegate, ResetDelegate resetDelegate) {
			var textBlock = new TextBlock {
			                              	Text = name,
			                              	HorizontalAlignment = HorizontalAlignment.Right,
			                              	VerticalAlignment = VerticalAlignment.Center,
			                              	Margin = new Thickness(0, 0, 0, 5),
			                              	FontFamily = new FontFamily("Segoe UI"),
			                              	Foreground = new BrushConverter().ConvertFromString("#FF404040") as SolidColorBrush,
			                              	FontSize = 12
			                              };
			System.Windows.Controls.Grid.SetRow(textBlock, row);
			EditingGrid.Children.Add(textBlock);
			var textbox = new DataEntryTextBox(usableOnNumbers, usableOnDates, usableOnText, processNewValueDelegate, resetDelegate) {
			                                                                                                                       	Width = 150,
			                                                                                                                       	Margin = new Thickness(5, 0, 0, 5),
			                                                                                                                       	FontFamily = new FontFamily("Segoe UI"),
			                                                                                                                       	Foreground = new BrushConverter().ConvertFromString("#FF404040") as SolidColorBrush,
			                                                                                                                       	FontSize = 12
			                                                                                                                       };
			System.Windows.Controls.Grid.SetRow(textbox, row);
			System.Windows.Controls.Grid.SetColumn(textbox, 1);
			textbox.KeyUp += DisableOthersOrExecuteApplyBoxKeyUp;
			textbox.Reset(textbox);
			EditingGrid.Children.Add(textbox);
		}

        /// <summary>
        /// Same layout as CreateTextBox, with a combo box filled from source. It reacts to
        /// selection changes instead of key-ups.
        /// </summary>
        private void CreateComboBox(int row, string name, bool usableOnNumbers, bool usableOnDates, bool usableOnText, System.Collections.IEnumerable source, ProcessNewValueDelegate processNewValueDelegate, ResetDelegate resetDelegate) {
			var textBlock = new TextBlock {
			                              	Text = name,
			                              	HorizontalAlignment = HorizontalAlignment.Right,
			                              	VerticalAlignment = VerticalAlignment.Center,
			                              	Margin = new Thickness(0, 0, 0, 5),
			                              	FontFamily = new FontFamily("Segoe UI"),
			                              	Foreground = new BrushConverter().ConvertFromString("#FF404040") as SolidColorBrush,
			                              	FontSize = 12
			                              };
			System.Windows.Controls.Grid.SetRow(textBlock, row);
			EditingGrid.Children.Add(textBlock);
			var combobox = new DataEntryComboBox(usableOnNumbers, usableOnDates, usableOnText, source, processNewValueDelegate, resetDelegate) {
			                                                                                                                                		Width = 150,
			                                                                                                                                		Margin = new Thickness(5, 0, 0, 5),
			                                                                                                                                		FontFamily = new FontFamily("Segoe UI"),
			                                                                                                                                		Foreground = new BrushConverter().ConvertFromString("#FF404040") as SolidColorBrush,
			                                                                                                                                		BorderBrush = new BrushConverter().ConvertFromString("#c0c0c0") as SolidColorBrush,
			                                                                                                                                		Background = new BrushConverter().ConvertFromString("White") as SolidColorBrush,
			                                                                                                                                		FontSize = 12
			                                                                                                                                };
			System.Windows.Controls.Grid.SetRow(combobox, row);
			System.Windows.Controls.Grid.SetColumn(combobox, 1);
			combobox.SelectionChanged += DisableOthersOnSelectionChanged;
			combobox.Reset(combobox);
			EditingGrid.Children.Add(combobox);
		}

		/// <summary>
		/// Only a selection that adds an item counts as an edit. Removals, such as a reset that
		/// empties the combo, leave the other helpers as they are.
		/// </summary>
		private void DisableOthersOnSelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (e.AddedItems.Count > 0) {
				foreach (var tbox in EditingGrid.Children.OfType<IDataEntryViewHelper>()) {
					if (tbox != sender) {
						tbox.IsEnabled = false;
					}
				}
				UndoButton.IsEnabled = true;
				ApplyButton.IsEnabled = true;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Any key released in a helper, not only a character key, marks it as the one being edited
		/// and locks out the others. Return applies the edit at once through ApplyNewValues.
		/// </summary>
		private void DisableOthersOrExecuteApplyBoxKeyUp(object sender, KeyEventArgs e) {
			foreach (var tbox in EditingGrid.Children.OfType<IDataEntryViewHelper>()) {
				if (tbox != sender) {
					tbox.IsEnabled = false;
				}
			}
			UndoButton.IsEnabled = true;
			ApplyButton.IsEnabled = true;
			if (e.Key == Key.Return)
				ApplyNewValues(sender, e);
			e.Handled = true;
		}

		/// <summary>
		/// Both the row and the column must be DATA. The remaining check combines block-level
		/// data-entry rights from CanDoDataEntryOnBlock with the block's locked totals;
		/// ignoreEditable skips that check. Every call in this class uses the default false.
		/// </summary>
		private bool IsEditable(BoardDataViewValue value, bool ignoreEditable = false) {
			return value.ColumnAttribute != null && value.RowAttribute != null
			       && value.ColumnAttribute.LTVGtype == LTVGenum.DATA && value.RowAttribute.LTVGtype == LTVGenum.DATA
			       && (ignoreEditable || DataViewUtils.CellIsEditable(
			            value,
			            Layout.CoreLayout,
			            DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID), value.ColumnAttribute.ColumnType, false),
			            false,
			            LastLayoutAnalysis, Table, HasLockedTotals(value.ColumnAttribute.BlockID)));
		}

		/// <summary>
		/// Writes an empty string into every selected cell that belongs to a known block.
		/// PreventLockedTotal is set for the whole pass and cleared afterwards, as in
		/// ApplyNewValues.
		/// </summary>
		private void ClearSelection()
        {
			var refreshGrid = false;
			foreach (var value in GetSelectedValues())
				value.PreventLockedTotal = true;
			foreach (var bdv in GetSelectedValues()) {
				var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
				if (block != null) {
					bdv.SetUnformattedValue(block, string.Empty);
					PostValueToDataEntryEngine(bdv);
					if(!ExecuteDataEntryAfterEditing)
						refreshGrid = true;
				}
			}
			foreach (var value in GetSelectedValues())
				value.PreventLockedTotal = false;
			if (refreshGrid)
				RefreshGrid();
			ResetTextBoxes();
		}

		/// <summary>
		/// Same pattern as ClearSelection, but each cell gets back its OriginalValue.
		/// </summary>
		private void ResetSelectionToDefault()
        {
			var refreshGrid = false;
			foreach (var value in GetSelectedValues())
				value.PreventLockedTotal = true;
			foreach (var bdv in GetSelectedValues()) {
				var block = Layout.CoreLayout.GetBlockByID(bdv.ColumnAttribute.BlockID);
				if (block != null) {
					bdv.SetUnformattedValue(block, bdv.OriginalValue);
					PostValueToDataEntryEngine(bdv);
					if(!ExecuteDataEntryAfterEditing)
						refreshGrid = true;
				}
			}
			foreach (var value in GetSelectedValues())
				value.PreventLockedTotal = false;
			if(refreshGrid)
				RefreshGrid();
			ResetTextBoxes();
		}
	}
}
