/*
 * Shows a layout's results in a grid window where the user picks a cell, edits the point-and-click
 * formula stored for that cell's block, and saves it back into the caller's layout. The
 * constructor snapshots the incoming layout and properties. CopyLayoutFromOriginal then rebuilds
 * the displayed Layout as a clone and registers one provider per eligible block in
 * _blocksProviders, and every formula read or write goes through those providers. Selecting a cell
 * runs through the SelectedValue setter, which may prompt to save a pending edit, and
 * SetSelectedValue loads the stored formula. SavePaC writes the formula, copies the settings into
 * _originaLayout.CoreLayout, rebuilds the clone and re-renders. Writeback configurations are read
 * lazily from the server, filtered to those matching this layout apart from formulas, and always
 * listed after a "None" entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardExcelUtilities;
using BoardSharedStructures;
using BoardSharedStructures.Security;
using BoardToolbox.BoardToolboxControls.DXGridControl.Utils;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using DevExpress.Xpf.Grid;
using LayoutAnalysis;
using MoreLinq;

namespace BoardToolbox.Controls.DXGrid
{
	/// <summary>
	///     Control for showing Point and Click variables values
	/// </summary>
	public sealed partial class DXPointAndClickControl : DXWindowedGridControl
	{
		/// <summary>
		/// When non-null, these filters take precedence in CurrentScreenFilters, which is also what
		/// ClearPaCClick and the writeback saves pass to the server.
		/// </summary>
		private readonly ClientFilters _defaultClientFilters;
		/// <summary>
		/// Snapshot of the core layout at construction; UndoPaCClick restores
		/// _originaLayout.CoreLayout from a fresh clone of it, so this instance itself is never
		/// handed out.
		/// </summary>
		private readonly CoreLayout _clonedOriginaLayout;
		/// <summary>
		/// Snapshot of the properties at construction, used by CopyPaCSettingsToLayout to spot
		/// column widths that were added during this session.
		/// </summary>
		private readonly DataViewConfigurationProperties _originalClonedProperties;
		/// <summary>
		/// The caller's own properties instance; newly added column widths are written into it when
		/// settings are saved to _originaLayout.
		/// </summary>
		private readonly DataViewConfigurationProperties _originalProperties;

		/// <summary>
		/// Maps block ID to the provider that reads and writes formulas for that block, rebuilt by
		/// every CopyLayoutFromOriginal call; a block with no entry cannot host formulas and is
		/// drawn as disabled.
		/// </summary>
		private readonly Dictionary<Guid, PointAndClickProvider> _blocksProviders =
			new Dictionary<Guid, PointAndClickProvider>();

		/// <summary>
		/// The caller's layout; saves, clears and undo change it in place, while the grid always
		/// displays a XamlClone of it (or of a writeback configuration) held in Layout.
		/// </summary>
		private readonly Layout _originaLayout;
		private string _selectedValueFormula;
		/// <summary>
		/// Toggled by ShowFormulasClick; text-cube formula blocks are hidden while it is false,
		/// both on toggle and on every rebuild of Layout.
		/// </summary>
		private bool _showFormulasInsteadOfValues;
		/// <summary>
		/// Starts as a non-null instance so the DynamicFormulaMode setter can read the previous
		/// Formula on its first assignment.
		/// </summary>
		private DynamicFormulaMode _dynamicFormulaMode = new NoneDynamicFormulaMode();
		private BoardSharedStructures.BoardDataViewValue _selectedValue;
		private PaCFormulaReferenceMode _formulaReference;
		private PaCFormulaAggregation _formulaAggregation;
		/// <summary>
		/// Raised from the column header template and bound to OnEditNexelColumnExecute in
		/// AttachCommands.
		/// </summary>
		private readonly RoutedCommand _editNexelColumnCommand = new RoutedCommand("EditNexelColumnCommand", typeof(DXGridControl));
		/// <summary>
		/// Built once by the DynamicFormulaModes getter; _dynamicFormulaNoneMode stays null until
		/// that getter has run.
		/// </summary>
		private List<DynamicFormulaMode> _dynamicFormulaModes;
		private DynamicFormulaMode _dynamicFormulaNoneMode;
		/// <summary>
		/// Lazy caches: null means the list is rebuilt on the next read of WritebackConfigurations
		/// or WritebackCubes.
		/// </summary>
		private List<NexelConfiguration> _writebackConfigurations;
		private NexelConfiguration _selectedWritebackConfiguration;
		private List<Cube> _writebackCubes;
		private Cube _writebackCube;
		/// <summary>
		/// Set when the user agrees to save before switching cells; the next render in
		/// IsLayoutRendered reselects a hostable selected cell instead of clearing the selection,
		/// then resets it.
		/// </summary>
		private bool _autoStartCellEditing;
		private bool _enableShowPaCExcel;


		public DXPointAndClickControl(Guid ownerScreen, Layout layout, LayoutResponse result, DataViewConfigurationProperties properties, ClientFilters defaultClientFilters = null)
			: base(false, null, true)
		{
			// XAML bindings resolve against this control's own properties.
			DataContext = this;
			OwnerScreen = ownerScreen;
			_originaLayout = layout;
			// Three copies are kept: a deep snapshot for comparison, the caller's instance for
			// writing widths back, and below a XamlClone used for display.
			_originalClonedProperties = Cloner.Clone(properties);
			_originalProperties = properties;
			_clonedOriginaLayout = Cloner.Clone(layout.CoreLayout);
			_defaultClientFilters = defaultClientFilters;

			// Builds Layout and the providers before InitializeComponent, so bindings created by
			// the XAML already see a populated layout.
			CopyLayoutFromOriginal(_originaLayout);
			Result = Cloner.Clone(result);
			// Display copy of the properties with drill-down turned off, which matches the empty
			// drill-down command handlers below; the caller's properties are not changed here.
			var clonedWidth = Cloner.XamlClone(properties);
			clonedWidth.DisableDrillDown = true;
			ConfigurationProperties = clonedWidth;

			InitializeComponent();

			// Runs after InitializeComponent because Grid returns _grid, which the XAML creates;
			// FindResource on the next line throws if the template key is not defined.
			Initialize(true);
			Grid.View.ColumnHeaderCustomizationAreaTemplate = (DataTemplate)FindResource("nexelHeaderCustomizationAreaTemplate");
			Grid.View.AllowSorting = false;

			//Removing binding for Width and Height lets us resize the window
			BindingOperations.ClearBinding(this, WidthProperty);
			BindingOperations.ClearBinding(this, HeightProperty);

			// Detached again in Dispose.
			Grid.MouseDoubleClick += Grid_MouseDoubleClick;
		}

		/// <summary>
		/// When implemented in a derived class, returns whether to ignore master updates or not.
		/// </summary>
		public override bool IgnoreMaster { get { return true; } }

		public override ClientFilters CurrentScreenFilters
		{
			// Filters passed to the constructor win over the screen filters from the base class.
			get { return _defaultClientFilters ?? base.CurrentScreenFilters; }
		}

		/// <summary>
		/// Layout always becomes a clone, so edits to the displayed blocks reach the source only
		/// through CopyPaCSettingsToLayout. Every block is locked first, and providers are chosen
		/// by PointAndClickMode. Example: block X in TextCubeBlock mode with FormulasByBlockID = T
		/// registers providers under both X and T, both built around T, and T is the only block
		/// unlocked.
		/// </summary>
		private void CopyLayoutFromOriginal(Layout originaLayout)
		{
			Layout = Cloner.XamlClone(originaLayout);
			var blocks = Layout.CoreLayout.Blocks.Values;

			// Dictionary.Add throws on a repeated key, so the map must be emptied before each
			// rebuild.
			_blocksProviders.Clear();

			blocks.ForEach(
				x =>
				{
					x.AllowChanges = false;
					if (x.PointAndClickMode == PointAndClickMode.DeepestEntityLevel)
					{
						_blocksProviders.Add(x.ID, new DeepestEntityPaCProvider(x));
					}
					else if (x.PointAndClickMode == PointAndClickMode.AlgorithmBlock)
					{
						_blocksProviders.Add(x.ID, new AlgorithmBlockPaCProvider(x));
					}
					else if (x.PointAndClickMode == PointAndClickMode.TextCubeBlock)
					{
						// If the paired ID is missing or the block is not a text cube block, X
						// gets no provider and therefore shows as disabled; a text block can be
						// paired with only one PaC block, since a second Add for T would throw.
						if (Layout.CoreLayout.Blocks.ContainsKey(x.FormulasByBlockID))
						{
							var textBlock = Layout.CoreLayout.Blocks[x.FormulasByBlockID];
							if (textBlock.IsTextCubeBlock())
							{
								_blocksProviders.Add(x.ID, new TextCubeBlockPaCProvider(this, x.FormulasByBlockID, x));
								textBlock.AllowChanges = true;
								_blocksProviders.Add(x.FormulasByBlockID, new TextCubeBlockPaCProvider(this, x.FormulasByBlockID, textBlock));
								textBlock.Hidden = !_showFormulasInsteadOfValues;
							}
						}
					}
				});
		}

		/// <summary>
		/// Copies the heading, mode, formulas and pairing from the displayed Layout into cLayout
		/// for each PaC block present in both. It then appends clones of displayed blocks that
		/// cLayout lacks (for example from AddFormulaBlock), in Position order.
		/// </summary>
		private void CopyPaCSettingsToLayout(CoreLayout cLayout)
		{
			foreach (var b in Layout.CoreLayout.Blocks.Values.Where(b => b.PointAndClickMode != PointAndClickMode.None))
			{
				var clonedB = cLayout.GetBlockByID(b.ID);
				if (clonedB != null)
				{
					clonedB.Heading = b.Heading;
					clonedB.PointAndClickMode = b.PointAndClickMode;
					clonedB.PointAndClickFormula = b.PointAndClickFormula;
					clonedB.PointAndClickTotalFormula = b.PointAndClickTotalFormula;
					clonedB.DeepestEntityFormulas = b.DeepestEntityFormulas;
					clonedB.FormulasByBlockID = b.FormulasByBlockID;
				}
			}

			foreach (
				var b in
					Layout.CoreLayout.Blocks.Values.Where(x => !cLayout.Blocks.ContainsKey(x.ID)).OrderBy(x => x.Position))
			{
				cLayout.AddBlock(Cloner.XamlClone(b));
			}

			// Reference check: widths are carried over only when the target is the caller's own
			// layout, not a writeback configuration's layout.
			if (cLayout == _originaLayout.CoreLayout)
			{
				foreach (
					var blockId in
						DataViewConfigurationProperties.ColumnsWidths.Keys.Cast<string>().Select(Guid.Parse).Where(blockId => !_originalClonedProperties.ColumnsWidths.ContainsKey(blockId)))
				{
					// Remove before Add because Add would throw on a key that already exists in
					// the caller's widths.
					if (_originalProperties.ColumnsWidths.ContainsKey(blockId))
					{
						_originalProperties.ColumnsWidths.Remove(blockId);
					}
					_originalProperties.ColumnsWidths.Add(blockId, DataViewConfigurationProperties.ColumnsWidths[blockId]);
				}
			}
		}

		/// <summary>
		/// DynamicFormulaModes reads Grid.GroupCount, so bindings are told to read it again once
		/// the control has loaded.
		/// </summary>
		protected override void DXLoaded(object sender, RoutedEventArgs e)
		{
			base.DXLoaded(sender, e);
			NotifyPropertyChanged("DynamicFormulaModes");
		}

		public override void Dispose()
		{
			base.Dispose();
			Grid.MouseDoubleClick -= Grid_MouseDoubleClick;
		}

		/// <summary>
		/// Double-clicks outside a data cell give a null row or column and are ignored; otherwise
		/// the cell's value becomes the selection only if its block's provider accepts it.
		/// </summary>
		private void Grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var row = Grid.GetRow(Grid.View.GetRowHandleByMouseEventArgs(e)) as DataRowView;
			var col = Grid.View.GetColumnByMouseEventArgs(e) as BoardGridColumn;

			if (row == null || col == null)
			{
				return;
			}

			var v = row[col.PositionInDataTable] as BoardSharedStructures.BoardDataViewValue;
			//Can host formula
			if (CanHostFormula(v))
			{
				SelectedValue = v;
			}
		}

		/// <summary>
		///     Close button to be used for the DXWindowedGridControl
		/// </summary>
		public override System.Windows.Controls.Button Close
		{
			get { return _closeButton; }
		}

		protected override Size WindowMargin
		{
			// Width grows by 25 for each row-axis entry beyond the first, e.g. 3 entries give 300
			// + 2 * 25 = 350; with 0 or 1 entries Math.Max keeps it at 300.
			get { return new Size(300 + Math.Max(0, Layout.CoreLayout.ByRowIdx.Count - 1) * 25, 125); }
		}

		protected override double WindowMinHeight
		{
			get { return 600; }
		}

		protected override int WindowLevel
		{
			get { return 0; }
		}

		public override DevExpress.Xpf.Grid.GridControl Grid
		{
			get { return _grid; }
		}

		/// <summary>
		/// Drill-down does nothing in this control, consistent with DisableDrillDown set on the
		/// display properties.
		/// </summary>
		protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
		{
		}

		protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
		}

		protected override void TableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
		{
			// Grid cells never open an in-place editor; the formula text is held in
			// SelectedValueFormula instead.
			e.Cancel = true;
		}

		public override bool IsLayoutRendered
		{
			get { return base.IsLayoutRendered; }
			// Before the base flag is set, columns are re-shown and the selection is cleared
			// unless a save-then-switch is pending. After it is set, a pending switch selects the
			// first hostable selected cell and clears the flag. Example: editing cell A, the user
			// double-clicks B and answers Yes; SavePaC re-renders, A stays selected through the
			// first branch, and then B, focused earlier, is selected.
			set
			{
				if (value)
				{
					RefreshColumnVisibility();

					if (!_autoStartCellEditing)
					{
						SetSelectedValue(null);
					}
				}

				base.IsLayoutRendered = value;

				if (value)
				{
					NotifyPropertyChanged("NexelWriteInplaceEnabled");

					if (_autoStartCellEditing)
					{
						var value1 = GetAllSelectedValues().FirstOrDefault(CanHostFormula);

						if (value1 != null)
						{
							SelectedValue = value1;
						}

						_autoStartCellEditing = false;
					}
				}
			}
		}

		/// <summary>
		/// Null gives false; otherwise the value's block needs a registered provider, and that
		/// provider's own check must accept the value.
		/// </summary>
		private bool CanHostFormula(BoardSharedStructures.BoardDataViewValue value)
		{
			if (value == null)
			{
				return false;
			}

			var id = value.GetBlockID();
			return _blocksProviders.ContainsKey(id) && _blocksProviders[id].CanHostFormula(value);
		}

		protected override void KeyUpOnControl(object sender, KeyEventArgs e)
		{
			// Keys from the ribbon combo boxes are skipped so typing in them does not save or
			// deselect.
			if (e.OriginalSource is System.Windows.Controls.ComboBox) { return; }

			if (SelectedValue == null)
			{
				base.KeyUpOnControl(sender, e);
				return;
			}

			// With a cell selected, Return saves its formula and Escape drops the selection, which
			// may prompt to save.
			if (e.Key == Key.Return)
			{
				SavePaC();
			}
			else if (e.Key == Key.Escape)
			{
				DeselectValue();
			}
			else if (e.Key == Key.F2)
			{
				if (SelectedValue == null)
				{
					var value = GetAllSelectedValues().FirstOrDefault(CanHostFormula);

					if (value != null)
					{
						SelectedValue = value;
					}
				}
			}
		}

		/// <summary>
		/// Values without a column attribute, or from blocks not in the displayed layout, count as
		/// enabled. Blocks without a provider are disabled, and within provider blocks only Data
		/// columns are enabled.
		/// </summary>
		private bool IsDisabled(BoardSharedStructures.BoardDataViewValue value)
		{
			if (value.ColumnAttribute == null || !Layout.CoreLayout.Blocks.ContainsKey(value.ColumnAttribute.BlockID))
			{
				return false;
			}

			if (!_blocksProviders.ContainsKey(value.ColumnAttribute.BlockID))
			{
				return true;
			}

			return value.ColumnAttribute.LTVGtype != BoardSharedStructures.LTVGenum.Data;
		}

		/// <summary>
		/// Total and grand-total columns take the total brush, or the grand-total brush when the
		/// row is also a grand total; every other value takes defaultBrush.
		/// </summary>
		private static Brush GetBrushForDisabledValue(BoardSharedStructures.BoardDataViewValue value, Brush defaultBrush, Brush total, Brush grandTotal)
		{
			return (value.ColumnAttribute.LTVGtype == BoardSharedStructures.LTVGenum.Total ||
				 value.ColumnAttribute.LTVGtype == BoardSharedStructures.LTVGenum.Grandtotal) ?
				 value.RowAttribute.LTVGtype == BoardSharedStructures.LTVGenum.Grandtotal ? grandTotal : total : defaultBrush;
		}

		/// <summary>
		/// Precedence: selected cell, then cells highlighted by the dynamic mode while exactly one
		/// LTVG value is selected, then disabled cells, then data-entry cells on Data rows, and
		/// finally the base colouring.
		/// </summary>
		public override Brush GetOverriedBackground(BoardSharedStructures.BoardDataViewValue value)
		{
			if (value == SelectedValue) { return Brushes.GreenYellow; }

			if (SelectedValue != null)
			{
				var items = GetSelectedValues(true).Where(x => x.IsLTVGValue()).ToList();

				if (items.Count == 1 && DynamicFormulaMode.IsHighlightedCell(items[0], value))
				{
					return new SolidColorBrush(Color.FromRgb(222, 222, 222));
				}
			}

			if (IsDisabled(value))
			{
				return GetBrushForDisabledValue(value, Brushes.White, DataViewConfigurationProperties.TotalBackground, DataViewConfigurationProperties.GrandTotalBackground);
			}

			//DataEntry
			var block = _originaLayout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
			if (value.RowAttribute.LTVGtype == BoardSharedStructures.LTVGenum.Data && CanDoDataEntryOnBlock(LastLayoutAnalysis, _originaLayout.CoreLayout, block, value.ColumnAttribute.ColumnType))
			{
				return DataViewConfigurationProperties.EditingEnabledBackground;
			}

			return base.GetOverriedBackground(value);
		}

		/// <summary>
		/// Disabled colouring wins here, unlike the background, where the selected and highlighted
		/// cases are checked first.
		/// </summary>
		public override Brush GetOverriedForeground(BoardSharedStructures.BoardDataViewValue value)
		{
			if (IsDisabled(value))
			{
				return GetBrushForDisabledValue(value, Brushes.Gray, DataViewConfigurationProperties.TotalForeground, DataViewConfigurationProperties.GrandTotalForeground);
			}

			if (SelectedValue != null)
			{
				var items = GetSelectedValues(true).Where(x => x.IsLTVGValue()).ToList();

				if (items.Count == 1 && DynamicFormulaMode.IsHighlightedCell(items[0], value))
				{
					return Brushes.Black;
				}
			}

			return base.GetOverriedForeground(value);
		}

		/// <summary>
		/// Recomputed on every read from the current grid selection, reference mode, dynamic mode,
		/// aggregation and writeback cube; each of those setters raises a change notification for
		/// it. It returns null while no cell is selected.
		/// </summary>
		public string SelectedRangeFormula
		{
			get
			{
				if (SelectedValue == null) { return null; }

				return DXPointAndClickFormula.GetFormula(Layout.CoreLayout, Result, SelectedValue, GetSelectedValues(true), FormulaReference, DynamicFormulaMode, PaCFormulaAggregation, _writebackCube);
			}
		}

		public string SelectedValueFormula
		{
			get { return _selectedValueFormula; }
			set
			{
				_selectedValueFormula = value;
				NotifyPropertyChanged("SelectedValueFormula");
			}
		}

		/// <summary>
		/// Rejects values whose block cannot host formulas. If the edited text differs from the
		/// stored formula, Cancel keeps the current cell and No discards the edit. Yes focuses the
		/// new cell, saves without deselecting and returns, and the switch then completes in
		/// IsLayoutRendered after the re-render.
		/// </summary>
		public BoardSharedStructures.BoardDataViewValue SelectedValue
		{
			get { return _selectedValue; }
			set
			{
				if (value != null && !CanHostFormula(value)) { return; }

				if (_selectedValue != null)
				{
					var oldFormula = GetOldFormula();
					if (oldFormula != SelectedValueFormula)
					{
						var result = ServiceLocator.MessageBoxService.Show(string.Format(Localize.Me("Do you want to save the current formula?\r\nOld: {0}\r\nCurrent: {1}"), oldFormula, SelectedValueFormula), string.Empty, MessageBoxButton.YesNoCancel, false);
						if (result == MessageBoxResult.Cancel)
						{
							return;
						}
						if (result == MessageBoxResult.Yes)
						{
							FocusSelectedValue(value);
							_autoStartCellEditing = true;
							SavePaC(false);
							return;
						}
					}
				}

				SetSelectedValue(value);
				RefreshWithoutNotifySelectionChanged();
			}
		}

		/// <summary>
		/// Requires _selectedValue to be non-null with a registered block; the dictionary indexer
		/// throws otherwise.
		/// </summary>
		private string GetOldFormula()
		{
			var id = _selectedValue.GetBlockID();
			return _blocksProviders[id].GetFormula(_selectedValue);
		}

		/// <summary>
		/// Resets the formula and writeback cube, then loads the stored formula through the
		/// provider. On a non-Data row, the first cube whose name appears after " ! " in the
		/// formula becomes the writeback cube; e.g. a formula containing " ! Sales" selects a cube
		/// named Sales.
		/// </summary>
		private void SetSelectedValue(BoardSharedStructures.BoardDataViewValue value)
		{
			_selectedValue = value;
			SelectedValueFormula = "";
			WritebackCube = null;
			if (value != null)
			{
				SelectedValueFormula = _blocksProviders[_selectedValue.GetBlockID()].GetFormula(value);
				if (!string.IsNullOrWhiteSpace(SelectedValueFormula) && value.RowAttribute.LTVGtype != BoardSharedStructures.LTVGenum.Data)
				{
					var cube = WritebackCubes.FirstOrDefault(cube => SelectedValueFormula.Contains(" ! " + cube.Name));
					if (cube != null)
					{
						WritebackCube = cube;
					}
				}
			}
			NotifyPropertyChanged("SelectedValue");
			NotifyPropertyChanged("SelectedRangeFormula");
			NotifyPropertyChanged("IsDynamicFormulaEnabled");
			NotifyPropertyChanged("IsWritebackCubeEnabled");
		}

		public PaCFormulaReferenceMode FormulaReference
		{
			get { return _formulaReference; }
			set
			{
				_formulaReference = value;
				NotifyPropertyChanged("FormulaReference");
				NotifyPropertyChanged("SelectedRangeFormula");
			}
		}

		public bool IsDynamicFormulaEnabled
		{
			get
			{
				// Enabled only while a cell is being edited and exactly one grid value is
				// selected.
				return SelectedValue != null && GetSelectedValues(true).Count() == 1;
			}
		}

		public List<DynamicFormulaMode> DynamicFormulaModes
		{
			get
			{
				// Built once; whether the grid had groups at the first read decides which modes
				// are listed.
				if (_dynamicFormulaModes == null)
				{
					_dynamicFormulaModes = BoardToolbox.Controls.DXGrid.DynamicFormulaMode.GetDynamicFormulaModes(Grid != null && Grid.GroupCount > 0).ToList();
					_dynamicFormulaNoneMode = _dynamicFormulaModes.FirstOrDefault(x => x.Name == "None");
				}

				return _dynamicFormulaModes;
			}
		}

		public DynamicFormulaMode DynamicFormulaMode
		{
			get { return _dynamicFormulaMode; }
			set
			{
				// The value must be non-null because its Formula is read before anything else. The
				// range formula and grid are refreshed only when the formula changes; choosing a
				// Count mode also forces aggregation to None.
				var needFormula = _dynamicFormulaMode.Formula != value.Formula;
				_dynamicFormulaMode = value;
				NotifyPropertyChanged("DynamicFormulaMode");
				if (needFormula)
				{
					if (DynamicFormulaMode is CountDynamicFormulaMode)
					{
						PaCFormulaAggregation = PaCFormulaAggregation.None;
					}
					NotifyPropertyChanged("SelectedRangeFormula");
					RefreshWithoutNotifySelectionChanged();
				}
			}
		}

		public PaCFormulaAggregation PaCFormulaAggregation
		{
			get { return _formulaAggregation; }
			set
			{
				_formulaAggregation = value;
				NotifyPropertyChanged("PaCFormulaAggregation");
				NotifyPropertyChanged("SelectedRangeFormula");
			}
		}

		/// <summary>
		/// Goes through the SelectedValue setter so a pending edit can still prompt; if the user
		/// cancels, the selection stays and the preview below does nothing.
		/// </summary>
		private void DeselectValue()
		{
			SelectedValue = null;
			GetFormulaFromSelectedValues();
		}

		/// <summary>
		/// The dynamic mode survives only while exactly one hostable cell is selected; otherwise it
		/// falls back to the None mode, which DXLoaded has normally made available by then.
		/// </summary>
		protected override void TableView_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{
			base.TableView_SelectionChanged(sender, e);
			NotifyPropertyChanged("SelectedRangeFormula");
			NotifyPropertyChanged("IsDynamicFormulaEnabled");
			if (GetAllSelectedValues().Where(CanHostFormula).Count() != 1)
			{
				DynamicFormulaMode = _dynamicFormulaNoneMode;
			}
			else if (DynamicFormulaMode != _dynamicFormulaNoneMode)
			{
				RefreshWithoutNotifySelectionChanged();
			}

			GetFormulaFromSelectedValues();
		}

		/// <summary>
		/// Preview only: while no cell is being edited, it shows the stored formula of the single
		/// hostable selected cell, or an empty string for zero or several.
		/// </summary>
		private void GetFormulaFromSelectedValues()
		{
			if (SelectedValue == null)
			{
				SelectedValueFormula = string.Empty;
				var selectedValues = GetAllSelectedValues().Where(CanHostFormula).ToList();
				if (selectedValues.Count == 1)
				{
					SelectedValueFormula = _blocksProviders[selectedValues[0].GetBlockID()].GetFormula(selectedValues[0]);
				}
			}
		}

		/// <summary>
		/// Grouped columns are left alone; every other column is shown according to its block and
		/// ordered by its position in the data table.
		/// </summary>
		private void RefreshColumnVisibility()
		{
			foreach (BoardGridColumn col in Grid.Columns.Where(x => !x.IsGrouped))
			{
				var blockId = col.BlockID;
				col.Visible = IsBlockVisible(blockId);
				col.VisibleIndex = col.PositionInDataTable;
			}
		}

		public bool ShowFormulasIsEnabled
		{
			get { return Layout.CoreLayout.Blocks.Values.Any(x => x.PointAndClickMode == PointAndClickMode.TextCubeBlock); }
		}

		public string ShowFormulasIcon
		{
			get { return string.Format("pack://application:,,,/BoardToolbox;component/BoardToolboxControls/DXGridControl/Images/{0}.png", ShowFormulasIsEnabled ? "Fx" : "FxDisabled"); }
		}

		/// <summary>
		/// Deselects first so a pending edit is settled before columns change. It hides or shows
		/// the text blocks named by TextCubeBlock blocks, the same rule CopyLayoutFromOriginal
		/// applies when it rebuilds.
		/// </summary>
		private void ShowFormulasClick(object sender, RoutedEventArgs e)
		{
			DeselectValue();
			_showFormulasInsteadOfValues = !_showFormulasInsteadOfValues;
			var textColBlocks = Layout.CoreLayout.Blocks.Values.Where(x => x.PointAndClickMode == PointAndClickMode.TextCubeBlock).Select(x => Layout.CoreLayout.GetBlockByID(x.FormulasByBlockID)).Where(x => x != null).ToList();
			textColBlocks.ForEach(x =>
			{
				x.Hidden = !_showFormulasInsteadOfValues;
			});

			RefreshColumnVisibility();
		}

		private void ApplyRangeToFormulaClick(object sender, RoutedEventArgs e)
		{
			// Appends the range formula, adding a leading "=" only when the text is empty: "" with
			// range R gives "=R", and "=A+" gives "=A+R".
			SelectedValueFormula = SelectedValueFormula + (string.IsNullOrEmpty(SelectedValueFormula) ? "=" : string.Empty) + SelectedRangeFormula;
		}

		/// <summary>
		/// Restores the caller's core layout from the construction snapshot, rebuilds and
		/// re-renders, then resets to the "None" writeback configuration, whose setter rebuilds and
		/// renders once more.
		/// </summary>
		private void UndoPaCClick(object sender, RoutedEventArgs e)
		{
			DeselectValue();

			_originaLayout.CoreLayout = Cloner.Clone(_clonedOriginaLayout);
			CopyLayoutFromOriginal(_originaLayout);
			ShowResult();
			BoardContext.Current.InvalidateLayouts(BoardContext.Current.CurrentScreen, ID, Layout.CoreLayout.DatabaseName);
			SelectedWritebackConfiguration = WritebackConfigurations.First();
		}

		private void ClearPaCClick(object sender, RoutedEventArgs e)
		{
			// After confirmation, formulas are wiped in the displayed layout and copied into the
			// caller's layout. The text cubes behind valid pairings that are InfocubeBlocks are
			// then cleared on the server with the current filters.
			if (ServiceLocator.MessageBoxService.Show("Are you sure you want to clear the formulas and any associated text cube?", string.Empty, MessageBoxButton.YesNo) != MessageBoxResult.Yes) { return; }

			DeselectValue();

			Layout.CoreLayout.Blocks.Values.ForEach(x =>
			{
				if (x.DeepestEntityFormulas != null)
				{
					x.DeepestEntityFormulas.Clear();
				}
				x.PointAndClickFormula = null;
				x.PointAndClickTotalFormula = null;
			});

			CopyPaCSettingsToLayout(_originaLayout.CoreLayout);
			var cubes = Layout.CoreLayout.Blocks.Values.Where(x => x.PointAndClickMode == PointAndClickMode.TextCubeBlock && Layout.CoreLayout.Blocks.ContainsKey(x.FormulasByBlockID)).Select(x => Layout.CoreLayout.Blocks[x.FormulasByBlockID]).OfType<InfocubeBlock>().Select(x => x.CubeName).ToList();
			ServiceLocator.BoardServerService.ClearCubes(Layout.CoreLayout.DatabaseName, true, CurrentScreenFilters, cubes);

			ShowResult();

			BoardContext.Current.InvalidateLayouts(BoardContext.Current.CurrentScreen, ID, Layout.CoreLayout.DatabaseName);
		}

		public bool EnableShowPaCExcel
		{
			// Needs both the flag, which SavePaCClick sets after a save, and an installed copy of
			// Excel.
			get { return _enableShowPaCExcel && BoardClientUtils.IsInstalled(OfficeApplication.Excel); }
			set
			{
				_enableShowPaCExcel = value;
				NotifyPropertyChanged("EnableShowPaCExcel");
			}
		}

		private void ShowPaCExcel(object sender, RoutedEventArgs e)
		{
			// An empty or null path from the server opens nothing.
			string path = ServiceLocator.BoardServerService.GetPaCExcel(Layout.CoreLayout.DatabaseName);
			if (!string.IsNullOrEmpty(path))
			{
				ExcelUtilities.OpenExcelFromPath(path);
			}
		}

		/// <summary>
		/// When the edited cell has empty text and no stored formula, the selected range is applied
		/// silently. When a stored formula exists, the user is asked first; answering No saves the
		/// empty text. SavePaC needs a selected cell.
		/// </summary>
		private void SavePaCClick(object sender, RoutedEventArgs e)
		{
			if (SelectedValue != null && string.IsNullOrEmpty(SelectedValueFormula))
			{
				if (string.IsNullOrEmpty(GetOldFormula()) || ServiceLocator.MessageBoxService.Show("Do you want to use the current selected range as formula?", string.Empty, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					ApplyRangeToFormulaClick(null, null);
				}
			}
			SavePaC();
			EnableShowPaCExcel = true;
		}

		/// <summary>
		/// Order matters: the provider writes into the displayed layout, the settings are copied
		/// into the caller's layout, and Layout is rebuilt from it so the providers match. A
		/// re-render and layout invalidation happen only when SaveDataEntry(false) returns false.
		/// </summary>
		private void SavePaC(bool deselectValue = true)
		{
			_blocksProviders[SelectedValue.GetBlockID()].SetFormula(SelectedValue, SelectedValueFormula);
			DynamicFormulaMode = _dynamicFormulaNoneMode;
			PaCFormulaAggregation = PaCFormulaAggregation.None;
			CopyPaCSettingsToLayout(_originaLayout.CoreLayout);
			CopyLayoutFromOriginal(_originaLayout);
			if (deselectValue)
			{
				var oldSelectedValue = SelectedValue;
				SetSelectedValue(null);
				FocusSelectedValue(oldSelectedValue);
			}

			if (!SaveDataEntry(false))
			{
				SaveGroupsAndCurrentSelectedCell();
				ShowResult();
				BoardContext.Current.InvalidateLayouts(BoardContext.Current.CurrentScreen, ID, Layout.CoreLayout.DatabaseName);
			}
		}

		private void FocusSelectedValue(BoardSharedStructures.BoardDataViewValue value)
		{
			// No position means the value is not on the grid, and focus stays where it is.
			var position = DXGridSelector.GetRowAndColumnForValue(Grid, value);
			if (position != null)
			{
				((TableView)Grid.View).SelectionChanged -= TableView_SelectionChanged;
				Grid.View.FocusedRowHandle = position.Item1;
				((TableView)Grid.View).FocusedColumn = position.Item2;
				((TableView)Grid.View).SelectionChanged += TableView_SelectionChanged;
			}
		}

		/// <summary>
		/// The template is the highest-positioned PaC block, or else the highest-positioned block;
		/// with no blocks nothing happens. The new AlgorithmBlock goes to the end, and a
		/// LinkedToTopMost total becomes Sum.
		/// </summary>
		private void AddFormulaBlock(object sender, ExecuteRoutedEventArgs e)
		{
			//Get basis block
			var list = _originaLayout.CoreLayout.Blocks.Values.OrderByDescending(x => x.Position);
			var templateBlock =
				list.FirstOrDefault(x => x.PointAndClickMode != PointAndClickMode.None) ??
				list.FirstOrDefault();
			if (templateBlock == null) { return; }

			//Create new block
			var blockToAdd = new AlgorithmBlock
			{
				Position = Layout.CoreLayout.Blocks.Count,
				DatabaseName = Layout.CoreLayout.DatabaseName,
				TotalMode = templateBlock.TotalMode,
				RowTotal = templateBlock.RowTotal,
				DecDigits = templateBlock.DecDigits
			};
			if (blockToAdd.TotalMode == BoardUtilities.TotalModeEnum.LinkedToTopMost)
			{
				blockToAdd.TotalMode = BoardUtilities.TotalModeEnum.Sum;
			}
			// 120 is used only to widen the window; a width entry is recorded only when the
			// template block has one.
			var addedWidth = 120.0;
			if (DataViewConfigurationProperties.ColumnsWidths.ContainsKey(templateBlock.ID))
			{
				addedWidth = DataViewConfigurationProperties.ColumnsWidths[templateBlock.ID];
				DataViewConfigurationProperties.ColumnsWidths.Add(blockToAdd.ID, addedWidth);
			}
			var p = new PaCBlockInputBox(Layout.CoreLayout, templateBlock.PointAndClickMode == PointAndClickMode.None ? PointAndClickMode.AlgorithmBlock : templateBlock.PointAndClickMode);
			var dialog = new BoardModalWindow(p, p.OkButton, p.CancelButton) { Title = Localize.Me("Add Block") };
			dialog.WindowClosed += (sender1, e1) =>
			{
				if (e1.ClickedClosingButton == p.OkButton)
				{
					blockToAdd.Heading = p.Text;
					blockToAdd.PointAndClickMode = p.SelectedPaCMode.Configuration.Mode;
					// Added to the displayed layout, which is then rebuilt from itself; the
					// caller's layout receives the block on the next save through the append step
					// of CopyPaCSettingsToLayout.
					Layout.CoreLayout.AddBlock(blockToAdd);
					CopyLayoutFromOriginal(Layout);
					ShowResult();

					var window = BoardClientUtils.FindParent(this, typeof(RibbonWindow)) as RibbonWindow;
					if (window != null)
					{
						var size = window.RenderSize;
						window.SetSize(size.Width + addedWidth, size.Height);
					}
				}
			};
			dialog.ShowDialog();
		}

		/// <summary>
		/// The parameter comes from the column header template; anything other than GridColumnData
		/// is ignored.
		/// </summary>
		private void OnEditNexelColumnExecute(object sender, ExecutedRoutedEventArgs e)
		{
			var args = e.Parameter as GridColumnData;
			if (args == null) { return; }

			var blockId = ((BoardGridColumn)args.Column).BlockID;
			var block = Layout.CoreLayout.GetBlockByID(blockId);
			var p = new PaCBlockInputBox(Layout.CoreLayout, block.PointAndClickMode, block.Heading);
			var modalWindow = new BoardModalWindow(p, p.OkButton, p.CancelButton) { Title = Localize.Me("Edit Block") };
			modalWindow.WindowClosed += (sender1, e1) =>
			{
				if (e1.ClickedClosingButton == p.OkButton)
				{
					block.Heading = p.Text;
					var newMode = p.SelectedPaCMode.Configuration.Mode;
					// Changing the mode clears the block's formulas and pairing, so stale formulas
					// do not carry over into the new mode.
					if (block.PointAndClickMode != newMode)
					{
						block.PointAndClickMode = newMode;
						ResetPaCSettings(block);
					}
					CopyLayoutFromOriginal(Layout);
					ShowResult();
				}
			};
			modalWindow.ShowDialog();
		}

		public bool CanEditWritebackConfigurations
		{
			get
			{
				var settings = BoardContext.Current.GetDbSecuritySettings(Layout.CoreLayout.DatabaseName);
				// Requires read-write database access and at least a Power licence.
				return settings.DbAccessMode == DatabaseAccessMode.ReadWrite && LicenseUtils.IsAtLeast(LicenseType.Power);
			}
		}

		public bool IsWritebackSelected
		{
			// The "None" entry, and any configuration without a core layout, count as no
			// writeback.
			get { return SelectedWritebackConfiguration != WritebackConfigurations.First() && SelectedWritebackConfiguration.CoreLayout != null; }
		}

		public bool IsWritebackCubeEnabled
		{
			get { return SelectedValue != null && !SelectedValue.IsLTVGValue(); }
		}

		/// <summary>
		/// Serialises a clone with the PaC settings stripped, so two layouts that differ only in
		/// formulas produce equal strings.
		/// </summary>
		private static string GetLayoutHasStringToCompare(CoreLayout layout)
		{
			var clonedLayout = Cloner.Clone(layout);

			foreach (var block in clonedLayout.Blocks.Values.Where(b => b.PointAndClickMode != PointAndClickMode.None))
			{
				ResetPaCSettings(block);
			}

			return XamlWriter.Save(clonedLayout);
		}

		private static void ResetPaCSettings(Block block)
		{
			block.PointAndClickFormula = null;
			block.PointAndClickTotalFormula = null;
			block.DeepestEntityFormulas = null;
			block.FormulasByBlockID = Guid.Empty;
		}

		private IEnumerable<NexelConfiguration> GetWritebackConfigurations()
		{
			// Lazy serialises the caller's layout at most once, and only if some configuration
			// passes the cheaper row and column checks first, thanks to && short-circuiting.
			var layout = new Lazy<string>(() => GetLayoutHasStringToCompare(_originaLayout.CoreLayout));
			return ServiceLocator.BoardServerService.GetNexelConfigurations(_originaLayout.CoreLayout.DatabaseName).Where(x =>
				_originaLayout.CoreLayout.ByRowIdx.SequenceEqual(x.CoreLayout.ByRowIdx) && _originaLayout.CoreLayout.ByColIdx.SequenceEqual(x.CoreLayout.ByColIdx) && layout.Value == GetLayoutHasStringToCompare(x.CoreLayout));
		}

		public List<NexelConfiguration> WritebackConfigurations
		{
			get
			{
				// The "None" entry is always first, and the list is cached until
				// ResetWritebackConfigurations.
				return _writebackConfigurations ??
					   (_writebackConfigurations = new List<NexelConfiguration> { new NexelConfiguration { Name = Localize.Me("None") } }.Concat(GetWritebackConfigurations()).ToList());
			}
		}
		public NexelConfiguration SelectedWritebackConfiguration
		{
			// A null selection reads as the "None" entry.
			get { return _selectedWritebackConfiguration ?? WritebackConfigurations.First(); }
			set
			{
				_selectedWritebackConfiguration = value;

				// A real configuration is shown through a clone of the current Layout carrying the
				// configuration's core layout; anything else shows the caller's layout.
				if (value != null && value != WritebackConfigurations.First() && value.CoreLayout != null)
				{
					var layout = Cloner.XamlClone(Layout);
					layout.CoreLayout = Cloner.XamlClone(value.CoreLayout);
					CopyLayoutFromOriginal(layout);
				}
				else
				{
					CopyLayoutFromOriginal(_originaLayout);
				}

				ShowResult();

				NotifyPropertyChanged("SelectedWritebackConfiguration");
				NotifyPropertyChanged("IsWritebackSelected");
				NotifyPropertyChanged("ShowFormulasIsEnabled");
				NotifyPropertyChanged("ShowFormulasIcon");

				// The cubes depend on the displayed layout, so the cache is cleared and the cube
				// choice reset.
				_writebackCubes = null;
				NotifyPropertyChanged("WritebackCubes");
				WritebackCube = null;
			}
		}

		private void ResetWritebackConfigurations()
		{
			_writebackConfigurations = null;
			NotifyPropertyChanged("WritebackConfigurations");
		}

		public Cube WritebackCube
		{
			// Falls back to the "None" placeholder (Idx -1) for display, while the setter stores
			// null for that placeholder, so the range formula never receives it.
			get { return _writebackCube ?? WritebackCubes.FirstOrDefault(x => x.Idx < 0); }
			set
			{
				if (value != null && value.Idx < 0)
				{
					value = null;
				}

				_writebackCube = value;
				NotifyPropertyChanged("WritebackCube");
				NotifyPropertyChanged("SelectedRangeFormula");
			}
		}

		public List<Cube> WritebackCubes
		{
			get
			{
				if (_writebackCubes == null)
				{
					// The placeholder is always first, followed by the cubes found by layout
					// analysis of the current Layout.
					_writebackCubes = new List<Cube>() { new Cube() { Name = Localize.Me("None"), Extended = Localize.Me("None"), Idx = -1, AssignedGroup = "None", AssignedPosition = -1 } };
					_writebackCubes.AddRange(LayoutAnalysis.LayoutAnalysis.GetLayoutCubes(BoardContext.Current.GetDataDictionary(Layout.CoreLayout.DatabaseName), Layout.CoreLayout));
				}
				return _writebackCubes;
			}
		}

		private void NewWritebackClick(object sender, ExecuteRoutedEventArgs e)
		{
			var existingConfigNames = ServiceLocator.BoardServerService.GetNexelConfigurations(Layout.CoreLayout.DatabaseName).Select(x => x.Name).ToList();
			// The input box rejects names that match an existing configuration.
			var dlg = new InputBox(Localize.Me("New configuration"), Localize.Me("Name:"), existingConfigNames, string.Empty, Visibility.Visible, Localize.Me("A configuration with this name already exist."), true, ForbiddenTextAction.Invalidate);

			var d = new BoardModalWindow(dlg, dlg.OkButton, dlg.CancelButton) { Title = Localize.Me("New configuration") };
			d.WindowClosed += (sndr, args) =>
			{
				if (args.ClickedClosingButton == dlg.OkButton)
				{
					// The new configuration starts from the selected configuration's layout, or
					// from the caller's when none is selected, and then takes the current PaC
					// settings and filters.
					var cLayout = Cloner.Clone(IsWritebackSelected ? SelectedWritebackConfiguration.CoreLayout : _originaLayout.CoreLayout);
					CopyPaCSettingsToLayout(cLayout);
					ServiceLocator.BoardServerService.SaveNexelConfiguration(Layout.CoreLayout.DatabaseName, new NexelConfiguration { CoreLayout = cLayout, Name = dlg.Text, ClientFilters = Cloner.Clone(CurrentScreenFilters) });

					ResetWritebackConfigurations();
					// The list is reloaded so the new entry exists, and it is then selected by
					// name.
					SelectedWritebackConfiguration = WritebackConfigurations.FirstOrDefault(x => x.Name == dlg.Text);
				}
			};
			d.ShowDialog();
		}

		private void SaveWritebackClick(object sender, ExecuteRoutedEventArgs e)
		{
			// Only a real configuration can be saved; its layout gets the current PaC settings and
			// filters before the server call.
			if (!IsWritebackSelected) { return; }
			CopyPaCSettingsToLayout(SelectedWritebackConfiguration.CoreLayout);
			SelectedWritebackConfiguration.ClientFilters = Cloner.Clone(CurrentScreenFilters);
			SaveDataEntry(true);
			ServiceLocator.BoardServerService.SaveNexelConfiguration(Layout.CoreLayout.DatabaseName, SelectedWritebackConfiguration);
			BoardContext.Current.InvalidateLayouts(BoardContext.Current.CurrentScreen, Guid.Empty, Layout.CoreLayout.DatabaseName);
		}

		private void DeleteWritebackClick(object sender, ExecuteRoutedEventArgs e)
		{
			// After deletion the list is reloaded and selection returns to "None".
			if (!IsWritebackSelected) { return; }
			if (ServiceLocator.MessageBoxService.Show(string.Format(Localize.Me("Are you sure you want to delete the configuration '{0}'?"), SelectedWritebackConfiguration.Name), Localize.Me("Delete configuration"), MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
			{
				ServiceLocator.BoardServerService.RemoveNexelConfiguration(Layout.CoreLayout.DatabaseName, SelectedWritebackConfiguration.Name);
				ResetWritebackConfigurations();
				SelectedWritebackConfiguration = WritebackConfigurations.First();
			}
		}

		public bool NexelWriteInplaceEnabled
		{
			// Checks the caller's layout rather than the displayed clone, in which
			// CopyLayoutFromOriginal locks every block except text blocks.
			get { return Layout != null && _originaLayout.CoreLayout.Blocks.Values.Any(x => x.AllowChanges && x.PointAndClickMode != PointAndClickMode.None); }
		}

		public bool EnableNexelWriteInplace
		{
			// Requires the caller's layout to be a DataViewLayout; the cast throws otherwise.
			get { return ((DataViewLayout)_originaLayout).EnableNexelWriteInplace; }
		}

		private void EnableNexelWriteInplaceClick(object sender, ExecuteRoutedEventArgs e)
		{
			// Toggles the flag on the caller's layout itself, not on the displayed clone.
			var dataViewLayout = (DataViewLayout)_originaLayout;
			dataViewLayout.EnableNexelWriteInplace = !dataViewLayout.EnableNexelWriteInplace;
			NotifyPropertyChanged("EnableNexelWriteInplace");
		}

		public RoutedCommand EditNexelColumnCommand
		{
			get
			{
				return _editNexelColumnCommand;
			}
		}

		public override void AttachCommands()
		{
			base.AttachCommands();
			// Binds the header edit command in addition to the base class commands.
			CommandBindings.Add(new CommandBinding(EditNexelColumnCommand, OnEditNexelColumnExecute));
		}
	}
}
