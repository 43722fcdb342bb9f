/*
 * Renders a layout result as a WPF heatmap where the user can select cells, drill down from cells
 * or rows, and copy the control's state into a TransitHeatmap. DisplayLayoutResult turns the
 * result into a table and picks the value blocks to show. It hands them to CreateStructure, then
 * reallocates the bool[,] SelectedCells matrix and recomputes minimum grid sizes from font
 * metrics. Named template parts are looked up through GetElements, cached, and reused by the size
 * handlers. Mouse clicks map a pixel position to a row and column, update SelectedCells and redraw
 * the selection canvas; drill-down dispatches on the action type and clears the selection
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardClientLibrary.ToolboxControls.Heatmap;
using BoardLayoutConfigurator;
using BoardSharedStructures;
using BoardServerInterface;
using BoardSharedStructures.BoardBaseClasses;
using BoardSilverlightSharedStructures;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using BoardUtilities.Globalization;
using GalaSoft.MvvmLight.Command;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.HeatMap;
using System.ComponentModel;
using BoardToolbox.BoardToolboxControls.HeatmapControl.LayoutWinCustomization;

namespace BoardToolbox.Controls
{
    public sealed partial class HeatmapControl : BoardToolboxControlWithLayout, ISelectingControl, IDrillableControl, IAddinToolboxControl, ISilverlightControlProvider
    {
        #region Cell looks


        /// <summary>
        /// Sets the colorizer key for a block, keyed by block ID. An existing entry is changed in
        /// place, so values already stored on it, such as the Offset written by the legend slider
        /// handler, are kept. A missing block gets a new entry that carries only the key.
        /// </summary>
        private void UpdateColorizerByBlockGuid(Guid blockId, ColorizerKeyType key)
        {
            if (ColorizerByBlockGuid.ContainsKey(blockId))
            {
                ColorizerByBlockGuid[blockId].ColorizerKey = key;
            }
            else
            {
                ColorizerByBlockGuid.Add(blockId, new BlockColorizerInfo { ColorizerKey = key });
            }
        }

        #endregion


        #region ToolboxControlWithLayout

        /// <summary>
        /// The value is written with the namespace-qualified enum name, because inside this class
        /// the bare name ToolbarMode is also this constant.
        /// </summary>
        private const ToolbarMode ToolbarMode = Controls.DXGrid.ToolbarMode.Full;

        public bool ForceToolbarOpen => false;

        public bool ShowToolbar => true;

        /// <summary>
        /// Only reveals the expander and the reset button; the contents of SelectedCells are left
        /// as they are.
        /// </summary>
        protected override void PartiallyExpandAndResetVisible()
        {
            AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clears every cell flag before redrawing, so DrawSelectionLayer ends with an empty
        /// selection canvas. Then the expander is collapsed.
        /// </summary>
        protected override void ResetSelectedItemsAndCollapseExpander()
        {
            Array.Clear(SelectedCells, 0, SelectedCells.Length);
            DrawSelectionLayer();
            AnimatedExpander.Collapse();
        }


        /// <summary>
        /// Does the same clearing as ResetSelectedItemsAndCollapseExpander. When stored user
        /// selections exist, it opens the expander again straight after the collapse, so the reset
        /// button stays reachable; it stays collapsed only when CurrentUserSelections is empty.
        /// </summary>
        protected override void ShowResetOrCollapse()
        {
            Array.Clear(SelectedCells, 0, SelectedCells.Length);
            DrawSelectionLayer();
            AnimatedExpander.Collapse();
            if (CurrentUserSelections.Count <= 0)
                return;
            AnimatedExpander.PartiallyExpand();
            ResetSelectionButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Typed view over ConfigurationProperties. The getter cast throws if a different
        /// properties type was stored. The setter goes through the ConfigurationProperties setter,
        /// so both property names are raised, "ConfigurationProperties" first.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HeatmapControlConfigurationProperties HeatmapConfigurationProperties
        {
            get { return (HeatmapControlConfigurationProperties)ConfigurationProperties; }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("HeatmapConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get { return base.ConfigurationProperties; }
            set
            {
                base.ConfigurationProperties = value;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        /// <summary>
        /// Built on first read and cached. The three heatmap configurators come before the controls
        /// inherited from the base class. Later reads return the same collection, so the base list
        /// is copied in only once.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls != null)
                    return _ribbonConfigurationControls;

                _ribbonConfigurationControls = new BoardConfigurationControlCollection
                {
                    new HeatmapControlConfigurator(),
                    new FontConfiguration(),
                    new MasterLayoutConfigurationControl()
                };

                _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                return _ribbonConfigurationControls;
            }
        }

        /// <summary>
        /// Same lazy build and caching as the ribbon collection, kept in a separate instance for
        /// the layout window.
        /// </summary>
        private BoardConfigurationControlCollection _windowConfigurationControls = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls != null)
                    return _windowConfigurationControls;

                _windowConfigurationControls = new BoardConfigurationControlCollection
                {
                    new HeatmapControlConfigurator(),
                    new FontConfiguration(),
                    new MasterLayoutConfigurationControl()
                };

                _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                return _windowConfigurationControls;
            }
        }

        /// <summary>
        /// Backing list for FormattingObject; the getter reuses this one instance.
        /// </summary>
        private List<FormattingObject> _formattingObject = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
        {
            // Every read clears the list and fills it again with the Rows, Columns and Groups
            // entries. A list assigned through the setter therefore loses its contents on the next
            // read, and any caller holding an earlier reference sees it refilled.
            get
            {
                if (_formattingObject == null)
                    _formattingObject = new List<FormattingObject>();

                _formattingObject.Clear();
                _formattingObject.Add(new FormattingObject("Rows"));
                _formattingObject.Add(new FormattingObject("Columns"));
                _formattingObject.Add(new FormattingObject("Groups"));

                return _formattingObject;
            }
            set => _formattingObject = value;
        }

        /// <summary>
        /// Casts the base Layout. A null Layout gives null, and a layout of another type makes the
        /// cast throw.
        /// </summary>
        public HeatmapLayout HeatmapLayout
        {
            get { return (HeatmapLayout)Layout; }
            set
            {

            }
        }

        /// <summary>
        /// Colorizer settings per block ID. The getter creates the dictionary on first read, so it
        /// never returns null. UpdateColorizerByBlockGuid and the legend slider handler write into
        /// it, and AddSilverlightControl assigns it to the transit heatmap.
        /// </summary>
        private Dictionary<Guid, BlockColorizerInfo> _colorizerByBlockGuid;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Dictionary<Guid, BlockColorizerInfo> ColorizerByBlockGuid
        {
            get { return _colorizerByBlockGuid ?? (_colorizerByBlockGuid = new Dictionary<Guid, BlockColorizerInfo>()); }
            set
            {
                _colorizerByBlockGuid = value;
                NotifyPropertyChanged("ColorizerByBlockGuid");
            }
        }

        /// <summary>
        /// The setter stores the block and mirrors its ID into SelectedValueBlockGuid, with
        /// Guid.Empty for null. It then re-renders. DisplayLayoutResult resolves the block again
        /// from that Guid, so a null value falls back to the layout's first value block.
        /// </summary>
        private Block _selectedValueBlock;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Block SelectedValueBlock
        {
            get { return _selectedValueBlock; }
            set
            {
                _selectedValueBlock = value;
                SelectedValueBlockGuid = value?.ID ?? Guid.Empty;
                DisplayLayoutResult();
                NotifyPropertyChanged("SelectedValueBlock");
            }
        }

        /// <summary>
        /// The persisted form of the selected value block; the Block property itself is hidden from
        /// serialization. Setting only the Guid neither re-renders nor raises a notification. The
        /// next DisplayLayoutResult reads it.
        /// </summary>
        private Guid _selectedValueBlockGuid = Guid.Empty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedValueBlockGuid
        {
            get { return _selectedValueBlockGuid; }
            set { _selectedValueBlockGuid = value; }
        }

        /// <summary>
        /// Works like SelectedValueBlock: it mirrors the ID into SelectedColorBlockGuid, runs a
        /// full re-render, then notifies.
        /// </summary>
        private Block _selectedColorBlock;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Block SelectedColorBlock
        {
            get { return _selectedColorBlock; }
            set
            {
                _selectedColorBlock = value;
                SelectedColorBlockGuid = value?.ID ?? Guid.Empty;
                DisplayLayoutResult();
                NotifyPropertyChanged("SelectedColorBlock");
            }
        }

        /// <summary>
        /// Persisted ID of the colour block. AddSilverlightControl copies it into the transit
        /// heatmap.
        /// </summary>
        private Guid _selectedColorBlockGuid = Guid.Empty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Guid SelectedColorBlockGuid
        {
            get { return _selectedColorBlockGuid; }
            set { _selectedColorBlockGuid = value; }
        }

        private HorizontalDefinition _heatmapHorizontalDefinition;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HorizontalDefinition HeatmapHorizontalDefinition
        {
            get { return _heatmapHorizontalDefinition; }
            set
            {
                _heatmapHorizontalDefinition = value;
                NotifyPropertyChanged("HeatmapHorizontalDefinition");
            }
        }

        /// <summary>
        /// Data rows in display order. Row i and cell j here must line up with row i and column j
        /// of SelectedCells, because GetAllSelectedValues and RadHeatMap_MouseDown index both with
        /// the same pair. The getter creates the list on first read. HandleMapRowsSizeChanged reads
        /// the backing field, so it does nothing until a list exists.
        /// </summary>
        private List<BoardHeatMapRow> _dataWithoutGroups;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<BoardHeatMapRow> DataWithoutGroups
        {
            get { return _dataWithoutGroups ?? (_dataWithoutGroups = new List<BoardHeatMapRow>()); }
            set
            {
                _dataWithoutGroups = value;
                NotifyPropertyChanged("DataWithoutGroups");
            }
        }

        /// <summary>
        /// One inner list per grouping level. HandleMapRowsSizeChanged sets the pixel Size of each
        /// group in every level.
        /// </summary>
        private List<List<RowHeaderGroup>> _groupsHeaders;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<List<RowHeaderGroup>> GroupsHeaders
        {
            get { return _groupsHeaders ?? (_groupsHeaders = new List<List<RowHeaderGroup>>()); }
            set
            {
                _groupsHeaders = value;
                NotifyPropertyChanged("GroupsHeaders");
            }
        }

        private List<HeatMapLabelInfo> _rowHeaders;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<HeatMapLabelInfo> RowHeaders
        {
            get { return _rowHeaders; }
            set
            {
                _rowHeaders = value;
                NotifyPropertyChanged("RowHeaders");
            }
        }

        private List<HeatMapLabelInfo> _columnHeaders;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<HeatMapLabelInfo> ColumnHeaders
        {
            get { return _columnHeaders; }
            set
            {
                _columnHeaders = value;
                NotifyPropertyChanged("ColumnHeaders");
            }
        }

        private List<LegendItem> _legendItems;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<LegendItem> LegendItems
        {
            get { return _legendItems; }
            set
            {
                _legendItems = value;
                NotifyPropertyChanged("LegendItems");
            }
        }

        /// <summary>
        /// Minimum pixel height of the colour grid, derived in RecalculateMinimunDimensions.
        /// Assigning the same value is ignored, so no redundant notification is raised.
        /// </summary>
        private int _heatMapColorGridMinHeight;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HeatMapColorGridMinHeight
        {
            get { return _heatMapColorGridMinHeight; }
            set
            {
                if (_heatMapColorGridMinHeight == value)
                    return;

                _heatMapColorGridMinHeight = value;
                NotifyPropertyChanged("HeatMapColorGridMinHeight");
            }
        }

        /// <summary>
        /// Minimum pixel width of the colour grid, set together with the height. Equal values are
        /// also skipped here.
        /// </summary>
        private int _heatMapColorGridMinWidth;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HeatMapColorGridMinWidth
        {
            get { return _heatMapColorGridMinWidth; }
            set
            {
                if (_heatMapColorGridMinWidth == value)
                    return;

                _heatMapColorGridMinWidth = value;
                NotifyPropertyChanged("HeatMapColorGridMinWidth");
            }
        }

        /// <summary>
        /// Floor in pixels for the measured cell side in both directions. Small fonts therefore
        /// still give cells at least 20 pixels on a side.
        /// </summary>
        private const int UserCellMinHeight = 20;
        private const int UserCellMinWidth = 20;

        /// <summary>
        /// Stored user selections. Only Count is read here: a non-empty table keeps the expander
        /// and the reset button visible across renders, clicks and resets. It is created lazily on
        /// first read.
        /// </summary>
        private GenericSerializableHashtable<string,
            SortedDictionary<int, List<int>>> _currentUserSelections;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string,
            SortedDictionary<int, List<int>>> CurrentUserSelections
        {
            get { return _currentUserSelections ?? (_currentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>()); }
            set { _currentUserSelections = value; }
        }

        /// <summary>
        /// MasterCommand is created in the constructor and applies the master selection taken from
        /// the row attribute of the row's first cell.
        /// </summary>
        public RelayCommand<BoardHeatMapRow> MasterCommand { get; private set; }
        public RelayCommand ApplySelectCommand { get; private set; }
        public RelayCommand ResetSelectCommand { get; private set; }

        /// <summary>
        /// Stays true until one GetElements call finds every named part and both scroll bars. A
        /// failed lookup leaves it set, so later size events try again.
        /// </summary>
        private bool _getElements = true;

        /// <summary>
        /// Template parts cached by GetElements; the size and selection code reads them after a
        /// successful lookup.
        /// </summary>
        private ScrollViewer _scrollViewer;
        private HeatMapColorGrid _colorGrid;
        private ScrollViewer _columnsScrollViewer;
        private ScrollBar _columnsScrollViewerScrollBar;
        private ScrollViewer _rowsScrollViewer;
        private ScrollBar _rowsScrollViewerScrollBar;
        private HeatMapRowLabelsControl _heatMapRowLabelsControl;
        private ItemsControl _groupsHeadersIC;
        private Canvas _selectionLayer;

        /// <summary>
        /// FirstClickCoordinates holds [row, column] of the last plain click and is the anchor for
        /// Shift ranges. HandleHeatMapSizeChanged sets it to null, after which a Shift-click
        /// behaves like a plain click.
        /// </summary>
        private int[] FirstClickCoordinates { get; set; }
        private int[] SecondClickCoordinates { get; set; }
        /// <summary>
        /// One flag per cell, indexed [row, column] and sized from Map's header counts. It is
        /// reallocated after each render and cleared whenever the grid size changes.
        /// </summary>
        private bool[,] SelectedCells { get; set; }

        /// <summary>
        /// SelectedCells is sized after InitializeComponent from whatever header counts Map holds
        /// at that point; DisplayLayoutResult reallocates it once data has been built.
        /// SelectedValuesFunc is pointed at GetAllSelectedValues, so reading the selection goes
        /// through this control's cell matrix.
        /// </summary>
        public HeatmapControl()
        {
            ConfigurationProperties = new HeatmapControlConfigurationProperties();
            InitializeComponent();
            SelectedCells = new bool[Map.RowHeaders.Count, Map.ColumnHeaders.Count];
            MasterCommand = new RelayCommand<BoardHeatMapRow>(DoMaster);
            SelectedValuesFunc = GetAllSelectedValues;
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Uses the owning screen's default database, or null when there is no owner screen.
        /// </summary>
        public override Layout GetDefaultLayout()
        {
            return new HeatmapLayout(OwnerScreenObj?.DefaultDatabase);
        }

        /// <summary>
        /// Returns an empty title when there is no layout or its database is not available. Given a
        /// master selection on the same database, the title is the server-side description of the
        /// master's current element, but only if its entity is not already a row or column axis of
        /// this layout. For example, entity 5 with rows [2, 3] and columns [7] gives the
        /// description; entity 3 gives an empty title. Otherwise the localized layout title is
        /// used.
        /// </summary>
        public override string Title
        {
            get
            {
                if (Layout == null
                    || !BoardContext.Current.AvailableDatabases.Contains(Layout.CoreLayout.DatabaseName))
                    return string.Empty;

                if (OwnerScreenObj?.CurrentMasterSelection?.EntitiesByPage?.Count > 0
                    && OwnerScreenObj.CurrentMasterSelection.Database.Equals(Layout.CoreLayout.DatabaseName))
                {
                    var listOfIdx = Layout.CoreLayout.ByRowIdx.Concat(Layout.CoreLayout.ByColIdx);

                    if (!listOfIdx.Contains(OwnerScreenObj.CurrentMasterSelection.EntitiesByPage[0].EntityIdx))
                        return ServiceLocator.BoardServerService.GetElementByIdx(
                            Layout.CoreLayout.DatabaseName,
                            OwnerScreenObj.CurrentMasterSelection.EntitiesByPage[0].EntityIdx,
                            OwnerScreenObj.CurrentMasterSelection.EntitiesByPage[0].CurrentElementIdx).Description;

                    return string.Empty;
                }
                if (string.IsNullOrEmpty(Layout.CoreLayout.Title))
                    return string.Empty;
                return Localize.CapsuleWithCheckDesignMode(Layout.CoreLayout.Title);
            }
        }

        /// <summary>
        /// Only property names containing "Font" pass, for example "RowsFontSize", because fonts
        /// drive the minimum cell size. The dimensions are recomputed first, since both size
        /// handlers compare against them.
        /// </summary>
        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Contains("Font"))
                return;

            RecalculateMinimunDimensions();
            HandleHeatMapSizeChanged();
            HandleMapRowsSizeChanged();
        }

        /// <summary>
        /// Hides the placeholder and clears the cell selection unless stored user selections exist.
        /// It stops early when the result or the layout is missing. An empty table sets the failure
        /// message and returns without setting IsLayoutRendered, so clicks stay ignored.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            placeholderImage.Visibility = Visibility.Hidden;
            if (CurrentUserSelections.Count <= 0)
                ResetSelectedItemsAndCollapseExpander();

            if (Result == null || Result.Values == null || Layout == null)
                return;

            var defaultTableBuilder = new DefaultDataTableBuilder();
            var table = defaultTableBuilder.BuildDataStructure(null, Layout.CoreLayout, Result);

            if (table.Rows.Count == 0)
            {
                IsRenderFailedMessage = Localize.Me("This layout is empty");
                return;
            }

            var listOfGroupsObject = new List<int>();
            // For each group description, collects the index of every table column that is the
            // column the description selects; for example, grouping on the third column adds index
            // 2.
            defaultTableBuilder.GroupDescriptions.ForEach(gd =>
            {
                for (var i = 0; i < table.Columns.Count; i++)
                    if (table.Columns[gd] == table.Columns[i])
                        listOfGroupsObject.Add(i);
            });

            // A persisted Guid takes priority over the layout's first value block. The backing
            // field is assigned instead of the property because the setter calls
            // DisplayLayoutResult, which would re-enter this method.
            _selectedValueBlock = SelectedValueBlockGuid != Guid.Empty
                ? Layout.CoreLayout.GetBlockByID(SelectedValueBlockGuid)
                : HeatmapLayout.ValueBlocks.FirstOrDefault();
            NotifyPropertyChanged("SelectedValueBlock");

            // Tiled view shows every visible value block ordered by Position; otherwise only the
            // selected value block is shown.
            CreateStructure(new BoardDataTableAdapter(table), listOfGroupsObject,
                HeatmapLayout.TiledView ? HeatmapLayout.ValueBlocks.Where(b => !b.Hidden).OrderBy(b => b.Position).ToList() : new List<Block>{SelectedValueBlock});

            // Reallocated after CreateStructure so that its size matches the header counts Map
            // holds at this point; any earlier cell selection is dropped.
            SelectedCells = new bool[Map.RowHeaders.Count, Map.ColumnHeaders.Count];

            // Must run before the two size handlers below, which compare the viewer size with
            // these minimums.
            RecalculateMinimunDimensions();

            NotifyPropertyChanged("Title");
            NotifyPropertyChanged("DataWithoutGroups");

            HandleHeatMapSizeChanged();
            HandleMapRowsSizeChanged();

            // RadHeatMap_MouseDown ignores clicks until this flag is set.
            IsLayoutRendered = true;
        }

        /// <summary>
        /// Casts to GroupByValue and uses its LabelRowPosition to index the result's
        /// SpreadRowAttributes; any other value type makes the cast throw.
        /// </summary>
        private string GetRowElementDescription(IBoardDataViewValue groupValue)
        {
            return Result.SpreadRowAttributes[((GroupByValue)groupValue).LabelRowPosition].ElementDescription;
        }

        /// <summary>
        /// Reads the element description of the value's column attribute; the cast throws for types
        /// other than BoardDataViewValue.
        /// </summary>
        private static string GetHeaderDescription(IBoardDataViewValue groupValue)
        {
            return ((BoardDataViewValue)groupValue).ColumnAttribute.ElementDescription;
        }


        protected override void SetUpLayoutWindow(LayoutWindow lw)
        {
            lw.OptionsTabContent = new HeatmapLayoutOptions();
        }

        public override string ToString()
        {
            return Localize.Me("Heatmap");
        }

        public override CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            return GetLayoutToAddToLayoutProxy();
        }

        public override string GetObjectFriendlyName => Localize.Me("Heatmap");

        /// <summary>
        /// Returns the base class strings copied into a new list; this control adds none of its
        /// own.
        /// </summary>
        public override List<string> GetStringsForTranslation()
        {
            var ret = new List<string>();

            ret.AddRange(base.GetStringsForTranslation());

            return ret;
        }
        #endregion

        #region DrillDown

        /// <summary>
        /// Builds the drill-down list from the cell's row attribute. Column entries are added only
        /// when the column attribute has a non-zero element or entity index; with both at zero, the
        /// column contributes nothing. The first configured drill-down action is used.
        /// </summary>
        private void DoDrillByCell(BoardDataViewValue cell)
        {
            var list = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, cell.RowAttribute, IsMasterLayout);

            if (cell.ColumnAttribute.ElementIdx != 0 || cell.ColumnAttribute.EntityIdx != 0)
            {
                list.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(Layout.CoreLayout, Result, cell.ColumnAttribute));
            }

            OpenDrillDownWindow(Layout.DrillDownActions[0], list);
        }

        /// <summary>
        /// Takes the row attribute of the row's first cell. Without a layout, result or attribute
        /// it does nothing. Otherwise it opens the first configured action, or starts drill-down
        /// configuration when none is configured.
        /// </summary>
        private void DoDrilldownByRow(BoardHeatMapRow row)
        {
            var selectedRow = ((BoardDataViewValue)row.Cells[0].Value).RowAttribute;

            if (Layout == null || Result == null || selectedRow == null)
                return;

            if (Layout.IsDrillDownConfigured)
                OpenDrillDownWindow(Layout.DrillDownActions[0], selectedRow);
            else
                ConfigureDrillDown(selectedRow);
        }

        /// <summary>
        /// Returns at once when drill-down is disabled. While maximized, only
        /// ContinueDrillDownAction may run; any other action shows a message and stops. Actions are
        /// dispatched by type, and a procedure action runs only when it has at least one procedure,
        /// in which case the first is used. Any other case falls through without a call. Whatever
        /// happened, the selection is then cleared and redrawn.
        /// </summary>
        protected override void OpenDrillDownWindow(AbstractDrillDownAction action, List<LayoutEntityByPage> entities)
        {
            if (ConfigurationProperties.DisableDrillDown)
                return;

            if (IsMaximized && !(action is ContinueDrillDownAction))
            {
                BoardMessageBox.Show("This operation cannot be performed while the object is maximized");
                return;
            }

            if (action is ContinueDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillDown(Layout, Layout.DrillDownActions, Result,
                    (ContinueDrillDownAction)action, entities, new DataViewConfigurationProperties(), 0, null, OwnerScreenObj,
                    IsMaximized, false, null, GetMyATOContainer(), IsMasterLayout);
            }
            else if (action is GotoScreenDrillDownAction)
            {
                DrillDownHelper.ExecuteGotoScreen(Layout.DrillDownActions, 0, (GotoScreenDrillDownAction) action,
                    BoardContext.Current.CurrentCapsule.Path, Layout.CoreLayout.DatabaseName, CurrentScreenFilters,
                    null, entities, Result, IsMasterLayout);
            }
            else if (action is ProcedureDrillDownAction && ((ProcedureDrillDownAction)action).Procedures.Count > 0)
            {
                DrillDownHelper.ExecuteProcedure(Layout.DrillDownActions, 0, (ProcedureDrillDownAction)action,
                    ((ProcedureDrillDownAction)action).Procedures[0], CurrentScreenFilters, Layout.CoreLayout.DatabaseName,
                    null, entities, Result, IsMasterLayout);
            }
            else if (action is DrillThroughDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillThrough(Layout.DrillDownActions, 0, (DrillThroughDrillDownAction)action,
                    Layout.CoreLayout, CurrentScreenFilters, Layout.CoreLayout.DatabaseName, null,
                    entities, Result, IsMasterLayout);
            }

            Array.Clear(SelectedCells, 0, SelectedCells.Length);
            DrawSelectionLayer();
        }

        /// <summary>
        /// Checks CanDrillDown first, then expands the row attribute into an entity list and hands
        /// over to the list overload.
        /// </summary>
        protected override void OpenDrillDownWindow(AbstractDrillDownAction action, SpreadRowAttribute selectedRow)
        {
            if (!CanDrillDown(action))
                return;

            var list = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, selectedRow, IsMasterLayout);

            OpenDrillDownWindow(action, list);
        }
        #endregion

        #region MasterDetail
        /// <summary>
        /// Uses the row attribute of the row's first cell, the same cell that DoMaster and
        /// DoDrilldownByRow read.
        /// </summary>
        private void ConfigureDrillDown(BoardHeatMapRow row)
        {
            ConfigureDrillDown(((BoardDataViewValue)row.Cells[0].Value).RowAttribute);
        }

        private void DoMaster(BoardHeatMapRow row)
        {
            ApplyMaster(((BoardDataViewValue)row.Cells[0].Value).RowAttribute);
        }
        #endregion

        /// <summary>
        /// Scans the matrix row by row. Selecting (0,1) and (1,0) therefore yields (0,1) first.
        /// Values are cast with as, so a cell that is not a BoardDataViewValue adds a null entry.
        /// </summary>
        private IEnumerable<BoardDataViewValue> GetAllSelectedValues()
        {
            var values = new List<BoardDataViewValue>();

            for (var i = 0; i < Map.RowHeaders.Count; i++)
                for (var j = 0; j < Map.ColumnHeaders.Count; j++)
                    if (SelectedCells[i, j])
                        values.Add(DataWithoutGroups[i].Cells[j].Value as BoardDataViewValue);

            return values;
        }

        #region SizeChanged
        /// <summary>
        /// Measures the letter "M" in the row and column fonts. The cell height is the larger of
        /// the two heights and the width the larger of the two widths, each raised to at least 20.
        /// The larger of height and width is used as a square side. Example: heights 26 and 18 and
        /// widths 15 and 12 give 26 and 20, so the side is 26; 30 rows and 8 columns then give a
        /// 780 by 208 minimum.
        /// </summary>
        private void RecalculateMinimunDimensions()
        {
            var rowHeaderFormattedText = new FormattedText("M",
                     CultureInfo.CurrentUICulture,
                     FlowDirection.LeftToRight,
                     new Typeface(HeatmapConfigurationProperties.RowsFontFamily, HeatmapConfigurationProperties.RowsFontStyle, HeatmapConfigurationProperties.RowsFontWeight, new FontStretch()),
                     HeatmapConfigurationProperties.RowsFontSize,
                     Brushes.Black);

            var columnHeaderFormattedText = new FormattedText("M",
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(HeatmapConfigurationProperties.ColumnsFontFamily, HeatmapConfigurationProperties.ColumnsFontStyle, HeatmapConfigurationProperties.ColumnsFontWeight, new FontStretch()),
                HeatmapConfigurationProperties.ColumnsFontSize,
                Brushes.Black);

            int cellHeigth = Math.Max((int)rowHeaderFormattedText.Height, (int)columnHeaderFormattedText.Height);

            if (cellHeigth < UserCellMinHeight)
                cellHeigth = UserCellMinHeight;

            int cellWidth = Math.Max((int)rowHeaderFormattedText.Width, (int)columnHeaderFormattedText.Width);

            if (cellWidth < UserCellMinWidth)
                cellWidth = UserCellMinWidth;

            int cellMinSize = Math.Max(cellWidth, cellHeigth);

            HeatMapColorGridMinHeight = cellMinSize * Map.RowHeaders.Count;
            HeatMapColorGridMinWidth = cellMinSize * Map.ColumnHeaders.Count;
        }

        /// <summary>
        /// Treats the event sender as the heatmap's root ScrollViewer and resolves the named parts
        /// in its name scope. It then looks up the template scroll bars that
        /// HandleHeatMapSizeChanged toggles. Any missing part returns false and leaves _getElements
        /// set, so the next event retries.
        /// </summary>
        private bool GetElements(object s)
        {
            _scrollViewer = s as ScrollViewer;

            if (_scrollViewer == null) return false;
            _colorGrid = _scrollViewer.FindName("HeatMapColorGrid") as HeatMapColorGrid;
            _columnsScrollViewer = _scrollViewer.FindName("ColumnsScrollViewer") as ScrollViewer;
            _rowsScrollViewer = _scrollViewer.FindName("RowsScrollViewer") as ScrollViewer;
            _heatMapRowLabelsControl = _scrollViewer.FindName("HeatMapRowLabelsControl") as HeatMapRowLabelsControl;
            _groupsHeadersIC = _scrollViewer.FindName("GroupsHeadersItemsControl") as ItemsControl;
            _selectionLayer = _scrollViewer.FindName("SelectionLayer") as Canvas;

            if (_colorGrid == null ||
                _columnsScrollViewer == null ||
                _rowsScrollViewer == null ||
                _heatMapRowLabelsControl == null ||
                _groupsHeadersIC == null ||
                _selectionLayer == null)
                return false;

            _columnsScrollViewerScrollBar = _columnsScrollViewer.Template.FindName("PART_VerticalScrollBar", _columnsScrollViewer) as ScrollBar;
            _rowsScrollViewerScrollBar = _rowsScrollViewer.Template.FindName("PART_HorizontalScrollBar", _rowsScrollViewer) as ScrollBar;
            if (_columnsScrollViewerScrollBar == null || _rowsScrollViewerScrollBar == null)
            {
                return false;
            }
            _getElements = false;
            return true;
        }

        /// <summary>
        /// Does the same lookup as the sender overload, but starts from the ScrollViewer that
        /// Map.FindChildByType returns. This lets code paths without an event sender fill the
        /// cache.
        /// </summary>
        private bool GetElements()
        {
            _scrollViewer = Map.FindChildByType<ScrollViewer>();

            if (_scrollViewer == null) return false;
            _colorGrid = _scrollViewer.FindName("HeatMapColorGrid") as HeatMapColorGrid;
            _columnsScrollViewer = _scrollViewer.FindName("ColumnsScrollViewer") as ScrollViewer;
            _rowsScrollViewer = _scrollViewer.FindName("RowsScrollViewer") as ScrollViewer;
            _heatMapRowLabelsControl = _scrollViewer.FindName("HeatMapRowLabelsControl") as HeatMapRowLabelsControl;
            _groupsHeadersIC = _scrollViewer.FindName("GroupsHeadersItemsControl") as ItemsControl;
            _selectionLayer = _scrollViewer.FindName("SelectionLayer") as Canvas;

            if (_colorGrid == null ||
                _columnsScrollViewer == null ||
                _rowsScrollViewer == null ||
                _heatMapRowLabelsControl == null ||
                _groupsHeadersIC == null ||
                _selectionLayer == null)
                return false;

            _columnsScrollViewerScrollBar = _columnsScrollViewer.Template.FindName("PART_VerticalScrollBar", _columnsScrollViewer) as ScrollBar;
            _rowsScrollViewerScrollBar = _rowsScrollViewer.Template.FindName("PART_HorizontalScrollBar", _rowsScrollViewer) as ScrollBar;
            if (_columnsScrollViewerScrollBar == null || _rowsScrollViewerScrollBar == null)
            {
                return false;
            }
            _getElements = false;
            return true;
        }

        /// <summary>
        /// If the lookup from the sender fails, the handler returns. If it succeeds,
        /// HandleHeatMapSizeChanged skips its own lookup.
        /// </summary>
        private void HeatMapCG_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_getElements && !GetElements(sender))
                return;

            HandleHeatMapSizeChanged();
        }

        /// <summary>
        /// Returns without effect until all parts are cached.
        /// </summary>
        private void HandleHeatMapSizeChanged()
        {
            if (_getElements && !GetElements())
                return;

            // Example: a 500 pixel high viewer with a 600 pixel minimum sets the bar to Hidden,
            // which keeps its layout space; a taller viewer collapses it so it takes no space.
            if (_scrollViewer.ActualHeight <= HeatMapColorGridMinHeight)
                _columnsScrollViewerScrollBar.Visibility = Visibility.Hidden;
            else
                _columnsScrollViewerScrollBar.Visibility = Visibility.Collapsed;

            if (_scrollViewer.ActualWidth <= HeatMapColorGridMinWidth)
                _rowsScrollViewerScrollBar.Visibility = Visibility.Hidden;
            else
                _rowsScrollViewerScrollBar.Visibility = Visibility.Collapsed;

            // Selection rectangles are positioned from the grid size at drawing time, so after a
            // resize they would be misplaced. The drawn rectangles, the Shift anchor and the cell
            // flags are therefore all cleared.
            _selectionLayer.Children.Clear();

            FirstClickCoordinates = null;

            if (SelectedCells != null)
                Array.Clear(SelectedCells, 0, SelectedCells.Length);
        }

        private void HeatMapRowLabelsControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_getElements && !GetElements(sender)) return;

            HandleMapRowsSizeChanged();
        }

        /// <summary>
        /// Divides the row label height evenly by the number of data rows and gives each group
        /// header that height times its element count. Example: 400 pixels over 20 rows is 20
        /// pixels per row, so a group of 3 elements gets 60.
        /// </summary>
        private void HandleMapRowsSizeChanged()
        {
            if (_dataWithoutGroups == null || _heatMapRowLabelsControl == null) return;
            var rowHeight = _heatMapRowLabelsControl.ActualHeight / _dataWithoutGroups.Count;

            double totalSize;
            foreach (var groupLvlI in _groupsHeaders)
            {
                foreach (var group in groupLvlI)
                {
                    totalSize = group.NumberOfElements * rowHeight;
                    group.Size = totalSize;
                }
            }
        }

        #endregion

        /// <summary>
        /// Does nothing until the selection canvas has been found. It loops over Map's header
        /// counts, so SelectedCells must be at least that large in both dimensions.
        /// </summary>
        private void DrawSelectionLayer()
        {
            if (_selectionLayer == null) return;

            _selectionLayer.Children.Clear();

            for (int i = 0; i < Map.RowHeaders.Count; i++)
            {
                for (int j = 0; j < Map.ColumnHeaders.Count; j++)
                {
                    if (SelectedCells[i, j])
                    {
                        DrawSingleSelectionCanvas(i, j);
                    }
                }

            }
        }

        /// <summary>
        /// Cell size is the colour grid size divided by the header counts. Example: an 800 by 400
        /// grid with 10 columns and 20 rows makes cell (3, 2) 80 by 20, placed at top 60 and left
        /// 160. The rectangle is not hit-testable, so clicks reach the grid beneath. Any exception
        /// just leaves the cell undrawn.
        /// </summary>
        private void DrawSingleSelectionCanvas(int i, int j)
        {
            try
            {
                var canvas = new Canvas();

                var border = new Rectangle
                {
                    Fill = new SolidColorBrush(Colors.LightBlue),
                    Opacity = .8,
                    IsHitTestVisible = false,
                    Width = _colorGrid.ActualWidth / Map.ColumnHeaders.Count,
                    Height = _colorGrid.ActualHeight / Map.RowHeaders.Count
                };

                double posTop = i * _colorGrid.ActualHeight / Map.RowHeaders.Count;
                double posLeft = j * _colorGrid.ActualWidth / Map.ColumnHeaders.Count;

                Canvas.SetLeft(border, posLeft);
                Canvas.SetTop(border, posTop);
                canvas.Children.Add(border);

                _selectionLayer.Children.Add(canvas);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Example for the mapping below: a 400 pixel high grid with 20 rows gives a row height of
        /// 20, so a click at y = 57 falls in row 2.
        /// </summary>
        private void RadHeatMap_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsLayoutRendered) return;
            var cg = (Telerik.Windows.Controls.HeatMap.HeatMapColorGrid)sender;
            double rowHeight = cg.ActualHeight / Map.RowHeaders.Count;
            double columnWidth = cg.ActualWidth / Map.ColumnHeaders.Count;

            var point = e.GetPosition(cg);

            // Math.Floor before the cast keeps the index whole. A click exactly on the far edge
            // is kept in the last row or column.
            int iRow = Math.Min((int)Math.Floor(point.Y / rowHeight), Map.RowHeaders.Count - 1);
            int jColumn = Math.Min((int)Math.Floor(point.X / columnWidth), Map.ColumnHeaders.Count - 1);

            // A double-click drills on the cell at once and then falls through to the selection
            // handling below, so the cell is also selected.
            if (e.ClickCount == 2)
            {
                DoDrillByCell(DataWithoutGroups[iRow].Cells[jColumn].Value as BoardDataViewValue);
            }

            // Ctrl toggles one cell and leaves the Shift anchor unchanged. With the new count,
            // zero collapses the expander, one shows the selection button and the drill-down
            // button (unless drill-down is disabled), and more shows only the selection button.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                SelectedCells[iRow, jColumn] = !SelectedCells[iRow, jColumn];

                var selectedCellCount = SelectedCellsCount();

                if (selectedCellCount == 0)
                {
                    AnimatedExpander.Collapse();
                }
                else if (selectedCellCount == 1)
                {
                    AnimatedExpander.PartiallyExpand();
                    SelectionButton.Visibility = Visibility.Visible;

                    if (!ConfigurationProperties.DisableDrillDown)
                        DrilldownButton.Visibility = Visibility.Visible;
                }
                else
                {
                    AnimatedExpander.PartiallyExpand();
                    SelectionButton.Visibility = Visibility.Visible;
                }
            }
            else
                if (Keyboard.Modifiers == ModifierKeys.Shift && FirstClickCoordinates != null)
                {
                    SecondClickCoordinates = new[] { iRow, jColumn };

                    var topRow = FirstClickCoordinates[0];
                    var downRow = SecondClickCoordinates[0];
                    var leftColumn = FirstClickCoordinates[1];
                    var rightColumn = SecondClickCoordinates[1];

                    // Swaps so that the loops always run from low to high. Example: anchor (5, 1)
                    // and click (2, 4) give rows 2 to 5 and columns 1 to 4, which is 16 cells.
                    int aux = topRow;
                    if (downRow < topRow)
                    {
                        topRow = downRow;
                        downRow = aux;
                    }

                    aux = leftColumn;
                    if (rightColumn < leftColumn)
                    {
                        leftColumn = rightColumn;
                        rightColumn = aux;
                    }

                    for (int i = topRow; i <= downRow; i++)
                        for (int j = leftColumn; j <= rightColumn; j++)
                            SelectedCells[i, j] = true;

                    AnimatedExpander.PartiallyExpand();
                    SelectionButton.Visibility = Visibility.Visible;
                }
                else
                {
                    // A plain click, or Shift without an anchor, sets a new anchor and replaces
                    // the whole selection with this one cell.
                    FirstClickCoordinates = new[] { iRow, jColumn };
                    SecondClickCoordinates = null;
                    Array.Clear(SelectedCells, 0, SelectedCells.Length);
                    SelectedCells[FirstClickCoordinates[0], FirstClickCoordinates[1]] = true;

                    AnimatedExpander.PartiallyExpand();
                    SelectionButton.Visibility = Visibility.Visible;
                    if (!ConfigurationProperties.DisableDrillDown)
                        DrilldownButton.Visibility = Visibility.Visible;
                }

            // Stored user selections keep the contextual actions and the reset button visible
            // whatever the click did to the cell flags.
            if (CurrentUserSelections.Count > 0)
            {
                AnimatedExpander.ContextualActionsVisibility = Visibility.Visible;
                ResetSelectionButton.Visibility = Visibility.Visible;
            }
            DrawSelectionLayer();
        }

        /// <summary>
        /// foreach over a two-dimensional array visits every element, so this counts all true flags
        /// in the matrix.
        /// </summary>
        private int SelectedCellsCount()
        {
            int count = 0;
            foreach (bool x in SelectedCells)
            {
                if (x)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Re-raises the wheel movement as a MouseWheel event on the scroll viewer's parent, with
        /// the same device, timestamp and delta. The original preview event is marked handled only
        /// when such a parent exists. Marking it handled stops the sender from scrolling on that
        /// movement itself.
        /// </summary>
        private void HandlePreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!(sender is ScrollViewer) || e.Handled)
                return;

            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };
            var parent = ((ScrollViewer)sender).Parent as UIElement;

            if (parent == null)
                return;

            e.Handled = true;
            parent.RaiseEvent(eventArg);
        }

        /// <summary>
        /// A right click on a row button opens drill-down configuration for that row. The event is
        /// marked handled so that it does not route further.
        /// </summary>
        private void UIElement_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var element = sender as Button;
            if (element == null)
                return;

            var row = element.DataContext as BoardHeatMapRow;
            if (row == null)
                return;

            ConfigureDrillDown(row);

            e.Handled = true;
        }

        /// <summary>
        /// A left click on a row button drills from that row using its first cell's row attribute.
        /// </summary>
        private void ButtonBase_OnClickD(object sender, RoutedEventArgs e)
        {
            var element = sender as Button;

            if (element == null)
                return;

            var row = element.DataContext as BoardHeatMapRow;
            DoDrilldownByRow(row);

            e.Handled = true;
        }

        /// <summary>
        /// Each legend slider writes its value as the Offset of the colorizer entry whose key is
        /// the legend item's Id. Unlike UpdateColorizerByBlockGuid, it creates no entry for an
        /// unknown Id, and it does not re-render.
        /// </summary>
        private void RangeBase_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var slider = sender as Slider;
            if (slider == null)
                return;

            var legendItem = slider.DataContext as LegendItem;

            if (legendItem == null)
                return;

            if (ColorizerByBlockGuid.ContainsKey(legendItem.Id))
            {
                ColorizerByBlockGuid[legendItem.Id].Offset = slider.Value;
            }
        }

        /// <summary>
        /// Runs the layout through ExecuteLayoutAndAddSilverlightControl first, then copies the
        /// colorizers onto the transit heatmap. Block IDs, selected Guids and view flags are copied
        /// only when Layout is a HeatmapLayout. Finally it fills the data table with the layout
        /// analysis taken from the client filters.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters,
            ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid, Screen scr)
        {
            var transitHeatmap = new TransitHeatmap(this, masterObjectGuid);

            ExecuteLayoutAndAddSilverlightControl(transitHeatmap, targetList,
                layoutResults, ExecuteLayoutCallback);

            transitHeatmap.ColorizerByBlockGuid = ColorizerByBlockGuid;

            var layout = Layout as HeatmapLayout;

            if (layout != null)
            {
                transitHeatmap.ValueBlocksGuids = layout.ValueBlocksIds;
                transitHeatmap.SelectedValueBlockGuid = SelectedValueBlockGuid;
                transitHeatmap.ColorBlocksGuids = layout.ColorBlocksIds;
                transitHeatmap.SelectedColorBlockGuid = SelectedColorBlockGuid;
                transitHeatmap.SingleBlockView = layout.SingleBlockView;
                transitHeatmap.TiledView = layout.TiledView;
            }

            DataTableUtils.FillDataTable(transitHeatmap, Layout, Result, new DataViewConfigurationProperties(), null, true,
                GetLastLayoutAnalysis(clientFilters), false, clientFilters, MergeATOandMasterForSilverlight());

            return transitHeatmap;
        }
    }
}
