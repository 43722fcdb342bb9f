/*
 * Shows a layout result in a DevExpress GridControl and sends the user's cell edits to a
 * DataEntryEngine. Users can sort, group, paste, cut, lock and edit cells. DisplayLayoutResult
 * does the rebuild: it resets the grid, has DXColumnMapper turn the layout response into a
 * BoardDataTable with columns, group columns and group summaries, then binds that table. The
 * grid's sort, row filter, group text and summary handlers read cells back from that same table
 * through each column's PositionInDataTable. Every kind of edit (editor close, paste, cut,
 * checkbox toggle, binary dialogs, suggested values) ends in PostValueToDataEntryEngine, which
 * either commits at once or only updates totals and refreshes, depending on
 * ExecuteDataEntryAfterEditing and DelayDataEntry. Initialize creates the engine, the templates
 * and the TableView that all the handlers hang on, so it has to run before the grid is used;
 * focus, group expansion and scroll offsets are saved before each refresh and put back after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Resources;
using BoardSharedStructures;
using System.ComponentModel;
using BoardUtilities;
using BoardSilverlightSharedStructures;
using BoardClientLibrary.ToolboxControls;
using BoardClientLibrary.ToolboxControls.Dataview;
using BoardUtilities.Globalization;
using BoardUILibrary;
using BoardClientLibrary;
using BoardSharedStructures.BoardBaseClasses;
using BoardBaseClasses;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Grid;
using BoardToolbox.BoardToolboxControls.DXGridControl;
using System.Windows.Input;
using System.Collections;
using DevExpress.Xpf.Core.Native;
using BoardToolbox;
using DevExpress.Utils;
using DevExpress.Xpf.Grid.Printing;
using System.Windows.Media;
using BoardWindows;
using Microsoft.Win32;
using System.IO;
using System.Windows.Documents;
using DevExpress.Xpf.Core;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.IO.Compression;
using System.Threading;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Security;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Abstract base. A subclass supplies the GridControl instance through Grid and implements the
    /// two drill-down command handlers. Everything else (columns, editing, paste, summaries,
    /// scrolling, data entry) is wired up here against that grid.
    /// </summary>
    public abstract class DXGridControl : BoardToolboxControlWithLayout, IDataViewOptionsControl, ISimpleDataView, IiOSDataView, IDataEntryDataview, BoardUtilities.IDataEntryControl, BoardSharedStructures.IBoardValueOwner, BoardSharedStructures.IToolTipHost, BoardUtilities.IDataEntryEngineHost, BoardUtilities.IDataEntryEngineHostAppearance, BoardUtilities.IBoardToolboxControl, BoardUtilities.IATOContainedElement, BoardUtilities.IDrillableControl, BoardSilverlightSharedStructures.IBoardDataViewControl, BoardUtilities.INotAdjustAspectRatio
    {
        /// <summary>
        /// Backing field for DelayDataEntry. While it is true, PostValueToDataEntryEngine still
        /// queues cells and updates totals, but it skips per-cell validation and refresh, and
        /// ExecuteDataEntryAfterEditing reports false, so nothing is committed until the flag is
        /// set back.
        /// </summary>
        private bool _delayDataEntry;

        public abstract DevExpress.Xpf.Grid.GridControl Grid { get; }

        protected abstract void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e);
        protected abstract void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e);

        /// <summary>
        /// The focused cell saved by SaveGroupsAndCurrentSelectedCell before a refresh: the grid
        /// row handle and the column's PositionInDataTable. A value of -1 means there is nothing to
        /// restore. RestoreSelectedCell sets both back to -1 once it has used them.
        /// </summary>
        private int _activeCellRow = -1;
        private int _activeCellColumn = -1;
        /// <summary>
        /// Holds grid group-row handles. SaveGroupsAndCurrentSelectedCell fills it,
        /// Grid_CustomSummary reads it to re-apply the non-default state while summaries are
        /// recomputed, and DisplayLayoutResult empties it after every rebuild.
        /// </summary>
        private readonly HashSet<int> _notDefaultExpandedGroups = new HashSet<int>(); // groups which have been expanded against their default behavior
        /// <summary>
        /// Passed unchanged to DXColumnMapper.ParseLayoutResponse on every rebuild.
        /// </summary>
        private readonly bool _showToolTipOnFormulasIn;

        private UserControl _searchBox = new DXDataViewSearchBox();

        /// <summary>
        /// These routed commands belong to this control type and are bound to their handlers in
        /// AttachCommands. The matching public properties expose them so templates can raise them
        /// with a cell, row or column as the parameter.
        /// </summary>
        private readonly RoutedCommand _masterCommand = new RoutedCommand("MasterCommand", typeof(DXGridControl));
        private readonly RoutedCommand _drillDownCommand = new RoutedCommand("DrillDownCommand", typeof(DXGridControl));
        private readonly RoutedCommand _configureDrillDownCommand = new RoutedCommand("ConfigureDrillDownCommand", typeof(DXGridControl));
        private readonly RoutedCommand _deViewCommand = new RoutedCommand("DeViewCommand", typeof(DXGridControl));

        private readonly RoutedCommand _binaryNewCellCommand = new RoutedCommand("BinaryNewCellCommand", typeof(DXGridControl));
        private readonly RoutedCommand _binaryDeleteCellCommand = new RoutedCommand("BinaryDeleteCellCommand", typeof(DXGridControl));
        private readonly RoutedCommand _binaryEditCellCommand = new RoutedCommand("BinaryEditCellCommand", typeof(DXGridControl));
        private readonly RoutedCommand _mouseLeftButtonUpCommand = new RoutedCommand("MouseLeftButtonUpCommand", typeof(DXGridControl));
        private readonly RoutedCommand _useSuggestedValueCommand = new RoutedCommand("UseSuggestedValueCommand", typeof(DXGridControl));
        private readonly RoutedCommand _useHelperCommand = new RoutedCommand("UseHelperCommand", typeof(DXGridControl));
        private readonly RoutedCommand _addNewRowCommand = new RoutedCommand("AddNewRowCommand", typeof(DXGridControl));
        private readonly RoutedCommand _closeSearchBoxCommand = new RoutedCommand("CloseSearchBoxCommand", typeof(DXGridControl));

        /// <summary>
        /// Filled once in Initialize from resources. ToggleCheckbox and
        /// TableView_FocusedColumnChanged compare column edit templates against
        /// CheckboxDisplayTemplate by reference, so the same instances have to be the ones handed
        /// to DXColumnMapper.
        /// </summary>
        protected DXStylesAndTemplates _stylesAndTemplates;
        /// <summary>
        /// Created in Initialize with this control as its host. Several handlers dereference it
        /// without a null check, including the ScreenRefreshingMessage handler registered in the
        /// constructor, so Initialize has to run first.
        /// </summary>
        private DataEntryEngine _dataEntryEngine;

        /// <summary>
        /// Scroll offsets taken at the start of DisplayLayoutResult and re-applied once in the
        /// IsLayoutRendered setter, where they are reset to zero. LayoutModified also zeroes them,
        /// so a changed layout starts at the top-left.
        /// </summary>
        private double _verticalScroll;
        private double _horizontalScroll;
        /// <summary>
        /// The grid's DataPresenter, found by InitScrollviewer. It stays null until the grid's
        /// visual tree exists, which is why DisplayLayoutResult postpones itself to the Loaded
        /// event when it cannot find one.
        /// </summary>
        protected System.Windows.Controls.Primitives.IScrollInfo _innerScrollViewer;

        /// <summary>
        /// Offsets received from a linked data view while _innerScrollViewer was still null.
        /// InitScrollviewer applies them to the scroll owner the first time it finds the presenter.
        /// </summary>
        private double m_VOffset;
        private double m_HOffset;

        /// <summary>
        /// Backing fields for the bindable search properties. Their setters raise PropertyChanged
        /// so the bound search box follows.
        /// </summary>
        private bool _showSearchPanel;
        private string _searchString;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand SearchCommand { get; set; }
        
        /// <summary>
        /// Built lazily on first access by the matching properties and cached for the control's
        /// lifetime.
        /// </summary>
        private BoardUtilities.BoardConfigurationControlCollection _windowConfigurationControls;
        private BoardUtilities.BoardConfigurationControlCollection _ribbonConfigurationControls;

        /// <summary>
        /// Loads the shared data-view resources, creates the configuration and performance report,
        /// and subscribes to scroll-sync and screen-refresh messages. Dispose unregisters the
        /// messages.
        /// </summary>
        protected DXGridControl(bool showToolTipOnFormulasIn = false) 
        {
            _showToolTipOnFormulasIn = showToolTipOnFormulasIn;
            // FindResource in Initialize searches this control's resources, and this merged
            // dictionary is part of them.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/BoardToolbox;component/Controls/DataViewResources.xaml") });
            // DataViewConfigurationProperties is just ConfigurationProperties cast, so this object
            // has to stay a DataViewConfigurationProperties for the rest of the control's life.
            ConfigurationProperties = new DataViewConfigurationProperties();
            PerformanceReport = new PerformanceReport(DataViewConfigurationProperties);
            // Scroll-sync receiver. Only messages whose sender is the configured LinkedDataView
            // count; an empty LinkedDataView turns following off.
            Messenger.Default.Register<ScrollDXMessage>(this, (m) =>
            {
                if (DataViewConfigurationProperties.LinkedDataView != Guid.Empty && m.SenderId == DataViewConfigurationProperties.LinkedDataView && Layout != null)
                {
                    if (_innerScrollViewer != null)
                    {
                        // Each axis follows only when both views have the same entity list on it.
                        // Example: both views have ByRowIdx [2,5] but different ByColIdx, so
                        // vertical scrolling is mirrored and horizontal scrolling stays
                        // independent.
                        if (Layout.CoreLayout.ByRowIdx.SequenceEqual(m.ByRowIdx))
                            _innerScrollViewer.SetVerticalOffset(m.VOffset);
                        if (Layout.CoreLayout.ByColIdx.SequenceEqual(m.ByColIdx))
                            _innerScrollViewer.SetHorizontalOffset(m.HOffset);
                    }
                    else
                    {
                        // There is no scroll viewer yet, so the offsets are kept for
                        // InitScrollviewer to apply later.
                        m_VOffset = m.VOffset;
                        m_HOffset = m.HOffset;
                    }
                }
            });

            Messenger.Default.Register<ScreenRefreshingMessage>(this, (m) =>
            {
                // Reacts to refreshes of the owning screen only. The control named as
                // DoNotInvalidateThisId keeps its simulated cells; every other grid on that screen
                // drops them.
                if (OwnerScreen == m.ScreenId && ID != m.DoNotInvalidateThisId)
                {
                    _dataEntryEngine.SimulatedCells.Clear();
                }
            });
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Removes everything subscribed to the grid, the messenger and the scroll owner before
        /// base.Dispose runs, so no handler fires into a disposed control.
        /// </summary>
        public override void Dispose()
        {
            PurgeEventsFromColumns();
            Grid.CustomColumnSort -= Grid_CustomColumnSort;
            Grid.EndSorting -= new RoutedEventHandler(Grid_EndSorting);
            Grid.CustomSummary -= Grid_CustomSummary;
            Grid.CustomGroupDisplayText -= Grid_CustomGroupDisplayText;
            Messenger.Default.Unregister<ViewModelUtils.IsDesignModeMessage>(this);
            Messenger.Default.Unregister<ScreenRefreshingMessage>(this);
            // The engine is disposed before the scroll viewer is detached. Both were created or
            // found by this control, so both are released here.
            _dataEntryEngine.Dispose();
            if (_innerScrollViewer != null)
            {
                // Detaches the handler that InitScrollviewer attached, then forgets the presenter.
                _innerScrollViewer.ScrollOwner.ScrollChanged -= Grid_ScrollChanged;
                _innerScrollViewer = null;
            }

            Messenger.Default.Unregister<ScrollDXMessage>(this);
            base.Dispose();

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowSearchPanel
        {
            get
            {
                return _showSearchPanel;
            }
            set
            {
                _showSearchPanel = value;
                NotifyPropertyChanged("ShowSearchPanel");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                _searchString = value;
                NotifyPropertyChanged("SearchString");
            }
        }

        public UserControl SearchBox { get { return _searchBox; } }
        public RoutedCommand CloseSearchBoxCommand { get { return _closeSearchBoxCommand; } }
        public RoutedCommand AddNewRowCommand { get { return _addNewRowCommand; } }
        public RoutedCommand UseSuggestedValueCommand { get { return _useSuggestedValueCommand; } }
        public RoutedCommand UseHelperCommand { get { return _useHelperCommand; } }
        public RoutedCommand MouseLeftButtonUpCommand { get { return _mouseLeftButtonUpCommand; } }
        public RoutedCommand BinaryEditCellCommand { get { return _binaryEditCellCommand; } }
        public RoutedCommand BinaryNewCellCommand { get { return _binaryNewCellCommand; } }
        public RoutedCommand BinaryDeleteCellCommand { get { return _binaryDeleteCellCommand; } }
        public RoutedCommand MasterCommand { get { return _masterCommand; } }
        public RoutedCommand DrillDownCommand { get { return _drillDownCommand; } }
        public RoutedCommand ConfigureDrillDownCommand { get { return _configureDrillDownCommand; } }
        public RoutedCommand DeViewCommand { get { return _deViewCommand; } }

        public virtual string MasterImageSource
        {
            get
            {
                return "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/DXGridControl/Images/Master.png";
            }
        }

        /// <summary>
        /// Thumbnails are asked for only when the DataViewLayout lists blocks that need them. With
        /// a sparkline column the overlay mode is returned; otherwise the plain paint mode.
        /// </summary>
        public virtual ThumbnailMode ThumbnailMode
        {
            get
            {
                var dvLayout = Layout as DataViewLayout;
                if (dvLayout.BlocksIDRequiredForThumbnails.Count > 0)
                {
                    if (!dvLayout.UseSparklineColumn) return ThumbnailMode.PaintThumbnail;
                    else return ThumbnailMode.PaintOverlayedThumbnail;
                }
                return ThumbnailMode.None;
            }
        }

        [SkipChangeTracking]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ActiveValue
        {
            get
            {
                // Only an active editor whose DataContext is EditGridCellData counts. The getter
                // reads the bound DataRowView at the column's PositionInDataTable and returns that
                // BoardDataViewValue's UnformattedValue; any other editor state gives null.
                if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.DataContext is EditGridCellData)
                {
                    var gridComboBoxItemData = (EditGridCellData)Grid.View.ActiveEditor.DataContext;

                    var value = ((System.Data.DataRowView)gridComboBoxItemData.RowData.Row)[((BoardGridColumn)gridComboBoxItemData.Column).PositionInDataTable] as BoardDataViewValue;
                    if (value != null) return value.UnformattedValue;
                    else return null;
                }
                else return null;
            }
            set
            {
                if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.DataContext is EditGridCellData)
                {
                    var gridComboBoxItemData = (EditGridCellData)Grid.View.ActiveEditor.DataContext;

                    var cellValue = ((System.Data.DataRowView)gridComboBoxItemData.RowData.Row)[((BoardGridColumn)gridComboBoxItemData.Column).PositionInDataTable] as BoardDataViewValue;
                    if (cellValue != null)
                    {
                        // An Element is rendered for display through DXElementToDisplayConverter
                        // for this column; anything else uses ToString. A null value leaves
                        // FormattedValue as it was but still sets UnformattedValue to null.
                        if (value != null) cellValue.FormattedValue = value is Element ? DXElementToDisplayConverter.GetElementAsString(Layout, (BoardGridColumn)gridComboBoxItemData.Column, value as Element) : value.ToString();
                        cellValue.UnformattedValue = value;
                    }
                }
                // Raised even when no editor is active, so bindings re-read the getter, which then
                // returns null.
                NotifyPropertyChanged("ActiveValue");
            }
        }

        [SkipChangeTracking]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsResizingColumns { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [SkipChangeTracking]
        public DataViewPropertiesStruct DataViewPropertiesStruct { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataViewConfigurationProperties DataViewConfigurationProperties { get { return (DataViewConfigurationProperties)ConfigurationProperties; } }
        public IDataViewConfigurationProperties DataViewProperties { get { return DataViewConfigurationProperties; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoardUtilities.BoardDataTable Table { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<Guid, LayoutBlockParams> LastLayoutAnalysis { get; private set;}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PerformanceReport PerformanceReport { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowFormatterSettings RowFormatterSettings { get; private set; }

        public override Layout GetDefaultLayout()
        {
            // The default layout's database is the owning screen's default database, or null when
            // the control has no owning screen object.
            return new DataViewLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }

        public virtual bool IsBlockVisible(Guid blockId)
        {
            // A block ID that is missing from the layout counts as visible; only a known block
            // whose Hidden flag is set returns false.
            return !Layout.CoreLayout.Blocks.ContainsKey(blockId) || !Layout.CoreLayout.Blocks[blockId].Hidden;
        }

        public override void ApplyFormattingSettings(ControlConfigurationProperties formattingSettings)
        {
            base.ApplyFormattingSettings(formattingSettings);
            // Formatting changes are applied by fully rebuilding the grid, not by restyling the
            // existing cells.
            DisplayLayoutResult();
        }

        public virtual void ResetDataEntryFromATOContainer()
        {

        }

        public override string GetObjectFriendlyName
        {
            get
            {
                return Localize.Me("DataView");
            }
        }

        public override void AdjustInternalRatio(double wratio, double hratio)
        {
            base.AdjustInternalRatio(wratio, hratio);
            this.AdjustInternalSize(wratio, hratio);
        }

        public override CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            return GetLayoutToAddToLayoutProxy();
        }

        /// <summary>
        /// Besides the base work, this drops the row formatting and the saved scroll offsets so the
        /// next render of the changed layout starts clean.
        /// </summary>
        public override void LayoutModified()
        {
            base.LayoutModified();
            RowFormatterSettings = new RowFormatterSettings();
            _verticalScroll = 0;
            _horizontalScroll = 0;
        }

        /// <summary>
        /// Fills a configuration-control list in a fixed order. The two collection getters call
        /// this before appending the base class's controls, so these appear first.
        /// </summary>
        private static void SetConfigurationControls(ICollection<IConfigurationControl> list)
        {
            list.Add(new DXColorConfigurator());
            list.Add(new DataViewOptions());
            list.Add(new DataViewDEOptions());
            list.Add(new FontConfigurationNoColor());
            list.Add(new MasterLayoutConfigurationControl());
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardUtilities.BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                // Built on first access and then reused, so the base controls are appended only
                // once.
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    SetConfigurationControls(_ribbonConfigurationControls);
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardUtilities.BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    SetConfigurationControls(_windowConfigurationControls);
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        /// <summary>
        /// Binds every routed command to its handler. Only DeViewCommand has a can-execute check.
        /// </summary>
        public override void AttachCommands()
        {
            base.AttachCommands();
            CommandBindings.Add(new CommandBinding(MasterCommand, OnMasterCommandExecute));
            CommandBindings.Add(new CommandBinding(DrillDownCommand, OnDrillDownCommandExecute));
            CommandBindings.Add(new CommandBinding(ConfigureDrillDownCommand, OnConfigureDrillDownCommand));
            CommandBindings.Add(new CommandBinding(DeViewCommand, OnDeViewCommandCommandExecute, OnDeViewCommandCanExecute));
            CommandBindings.Add(new CommandBinding(BinaryDeleteCellCommand, OnBinaryDeleteCellCommand));
            CommandBindings.Add(new CommandBinding(BinaryNewCellCommand, OnBinaryNewCellCommand));
            CommandBindings.Add(new CommandBinding(BinaryEditCellCommand, OnBinaryEditCellCommand));
            CommandBindings.Add(new CommandBinding(MouseLeftButtonUpCommand, OnMouseLeftButtonUpCommand));
            CommandBindings.Add(new CommandBinding(UseHelperCommand, OnUseHelperCommand));
            CommandBindings.Add(new CommandBinding(UseSuggestedValueCommand, OnUseSuggestedValueCommand));
            CommandBindings.Add(new CommandBinding(AddNewRowCommand, OnAddNewRowCommand));
            CommandBindings.Add(new CommandBinding(CloseSearchBoxCommand, OnCloseSearchBoxCommand));
        }

        /// <summary>
        /// Has to run before the grid is used. It creates the engine, resolves every template and
        /// style with FindResource, which throws if a key is missing, configures the grid, and
        /// installs a new TableView with all its event handlers.
        /// </summary>
        protected void Initialize(bool isDeControl = false)
        {
            _dataEntryEngine = new DataEntryEngine(this);
            
                _stylesAndTemplates = new DXStylesAndTemplates()
                {
                    DrilldownRowIndicatorTemplate = (DataTemplate)FindResource("drilldownRowIndicatorTemplate"),
                    BorderlessCustomFontCellStyle = (Style)FindResource("borderlessCustomFontCellStyle"),
                    LightCellStyle = (Style)FindResource("lightCellStyle"),
                    BorderCellStyle = (Style)FindResource("borderCellStyle"),
                    CustomFontCellStyle = (Style)FindResource("customFontCellStyle"),
                    CustomDisplayTemplate = (ControlTemplate)FindResource("customDisplayTemplate"),
                    CheckboxDisplayTemplate = (ControlTemplate)FindResource("checkboxDisplayTemplate"),
                    PrePostDisplayTemplate = (ControlTemplate)FindResource("prePostDisplayTemplate"),
                    PrePostCirclesDisplayTemplate = (ControlTemplate)FindResource("prePostCirclesDisplayTemplate"),
                    CirclesDisplayTemplate = (ControlTemplate)FindResource("circlesDisplayTemplate"),
                    ImagesDisplayTemplate = (ControlTemplate)FindResource("imagesDisplayTemplate"),
                    WrapHeaderTemplate = (DataTemplate)FindResource("WrapHeaderTemplate"),
                    NoWrapHeaderTemplate = (DataTemplate)FindResource("NoWrapHeaderTemplate"),
                    NewItemRowEditTemplate = (ControlTemplate)FindResource("NewItemRowEditTemplate"),
                    ButtonNewItemRowEditTemplate = (ControlTemplate)FindResource("ButtonNewItemRowEditTemplate"),
                    ProceduresRowIndicatorTemplate = (DataTemplate)FindResource("proceduresRowIndicatorTemplate"),
                    EditRelationshipsTemplate = (ControlTemplate)FindResource("editRelationshipsTemplate"),
                    BlobImagesDisplayTemplate = (ControlTemplate)FindResource("blobImagesDisplayTemplate"),
                    LogicBlobImagesDisplayTemplate = (ControlTemplate)FindResource("logicBlobImagesDisplayTemplate"),
                    EditableBlobTemplate = (ControlTemplate)FindResource("editableBlobTemplate"),
                    DefaultBlobTemplate = (ControlTemplate)FindResource("defaultBlobTemplate"),
                    BodoColumnDisplayTemplate = (ControlTemplate)FindResource("bodoColumnDisplayTemplate"),
                    TooltipByDefaultDisplayTemplate = (ControlTemplate)FindResource("tooltipByDefaultDisplayTemplate"),
                    CalcEditorTemplate = (ControlTemplate)FindResource("calcEditorTemplate"),
                    MultipleImagesDisplayTemplate = (ControlTemplate)FindResource("multipleImagesDisplayTemplate")
                };
                // Columns come only from DXColumnMapper through Columns.Assign in
                // DisplayLayoutResult. The grid must not invent its own columns from the
                // DataTable.
                Grid.AutoPopulateColumns = false;
                Grid.ShowBorder = false;
                // Only these three grid handlers are attached here. CustomColumnSort and
                // CustomRowFilter are attached and detached around each rebuild in
                // DisplayLayoutResult.
                Grid.CustomGroupDisplayText += Grid_CustomGroupDisplayText;
                Grid.CustomSummary += Grid_CustomSummary;
                Grid.EndSorting += new RoutedEventHandler(Grid_EndSorting);
                // Baseline view settings: editing off, selection by cell, editors open on mouse
                // up, sorting allowed without auto-scroll, and the grid's own grouping, filter and
                // search UI turned off. DisplayLayoutResult later overrides lines, headers,
                // resizing, scrollbars and the new-item row from configuration.
                var dxView = new TableView
                {
                    ShowHorizontalLines = false,
                    AllowCascadeUpdate = true,
                    AllowHorizontalScrollingVirtualization = true,
                    VerticalScrollbarVisibility = ScrollBarVisibility.Auto,
                    HorizontalScrollbarVisibility = ScrollBarVisibility.Auto,
                    AllowGrouping = false,
                    ShowGroupPanel = false,
                    AllowSorting = true,
                    AllowColumnMoving = false,
                    FixedLineWidth = 0,
                    AllowFixedGroups = DefaultBoolean.True,
                    FadeSelectionOnLostFocus = true,
                    AllowEditing = false,
                    MultiSelectMode = TableViewSelectMode.Cell,
                    EditorShowMode = EditorShowMode.MouseUp,
                    ShowAutoFilterRow = false,
                    AllowFilterEditor = false,
                    AllowColumnFiltering = false,
                    ShowFilterPanelMode = ShowFilterPanelMode.Never,
                    ShowSearchPanelMode = ShowSearchPanelMode.Never,
                    UseIndicatorForSelection = false,
                    ShowFocusedRectangle = false,
                    GroupSummaryDisplayMode = GroupSummaryDisplayMode.AlignByColumns,
                    AllowGroupSummaryCascadeUpdate = true,
                    BestFitArea = BestFitArea.None, //Performance Improvement if needed
                    AutoScrollOnSorting = false,
                    ClipboardCopyWithHeaders = false
                };
                dxView.PastingFromClipboard += TableView_PastingFromClipboard;
                dxView.ShowingEditor += TableView_ShowingEditor;
                dxView.HiddenEditor += TableView_HiddenEditor;
                dxView.SelectionChanged += TableView_SelectionChanged;
                dxView.ValidateRow += TableView_ValidateRow;
                dxView.InvalidRowException += TableView_InvalidRowException;
                dxView.ShownEditor += TableView_ShownEditor;
                dxView.FocusedColumnChanged += TableView_FocusedColumnChanged;
                // The header customization area is added only for grids not created as DE
                // controls.
                if (!isDeControl)
                {
                    dxView.ColumnHeaderCustomizationAreaTemplate = (DataTemplate)FindResource("headerCustomizationAreaTemplate");
                }
                dxView.RuntimeLocalizationStrings = new GridRuntimeStringCollection() { new RuntimeStringIdInfo(GridControlRuntimeStringId.GroupPanelDefaultRowText, "{1}") };
                Grid.View = dxView;
        }

        /// <summary>
        /// Hides rows case by case, using the first label cell of each source row and its
        /// RowAttribute. Rows without a RowAttribute keep the grid's default visibility.
        /// DisplayLayoutResult attaches this handler only when one of the three options below is
        /// on.
        /// </summary>
        private void Grid_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // ListSourceRowIndex indexes the rows of the underlying DataTable, not the visible
            // order, so the lookup is stable under sorting and grouping.
            var th = (BoardDataViewValue)((DataTable)Table).Rows[e.ListSourceRowIndex][Table.FirstLabelColumnPosition];
            if (th.RowAttribute != null)
            {
                // With FlattenGroups, Total rows that LayoutUtils selects for the configured
                // FlattenLevel are hidden.
                if (DataViewConfigurationProperties.FlattenGroups
                    && th.RowAttribute.LTVGtype == LTVGenum.Total
                    && LayoutUtils.ShouldFlattenTotal(Layout.CoreLayout.ByRowIdx, DataViewConfigurationProperties.FlattenLevel, th.RowAttribute.EntityIdx))
                {
                    e.Visible = false;
                    e.Handled = true;
                }

                // ShowOnlyGrandTotal hides every row except the GrandTotal. The GrandTotal's label
                // text is blanked so that only its figures remain.
                if (DataViewConfigurationProperties.ShowOnlyGrandTotal)
                {
                    if (th.RowAttribute.LTVGtype != LTVGenum.GrandTotal)
                    {
                        e.Visible = false;
                        e.Handled = true;
                    }
                    else
                    {
                        th.FormattedValue = string.Empty;
                    }
                }

                // For unbalanced hierarchies with down totals, a Total row is hidden when
                // CanShowTotal finds it summarises fewer than two values.
                if (DataViewConfigurationProperties.UnbalancedHierarchies && Layout.CoreLayout.DownTotal && th.RowAttribute.LTVGtype == LTVGenum.Total)
                {
                    if (!CanShowTotal(Layout.CoreLayout, Result, th.RowAttribute, th.RowPosition))
                    {
                        e.Visible = false;
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Decides from the spread row attributes whether a total row summarises more than one
        /// item. Example: ByRowIdx [1,2,3] and a total for entity 2 (the second-to-last entry) is
        /// shown only if the row two above it is an Item. For entity 1, the next entity is 2; the
        /// scan counts Value rows of entity 2 above the total, and two or more show it while one
        /// hides it.
        /// </summary>
        private static bool CanShowTotal(CoreLayout coreLayout, LayoutResponse result, SpreadRowAttribute myRowAttribute, int rowPosition)
        {
            var myRowIdx = myRowAttribute.EntityIdx;
            if (myRowIdx == coreLayout.ByRowIdx[coreLayout.ByRowIdx.Count - 2])
            {
                var seccondToLast = result.SpreadRowAttributes[rowPosition - 2];
                return seccondToLast.LTVGtype == LTVGenum.Item;
            }
            int nextUpIdx = coreLayout.ByRowIdx[coreLayout.ByRowIdx.IndexOf(myRowIdx) + 1];
            int count = 0;
            // The scan moves upward and stops at a null attribute or at another row of this
            // total's own entity, which marks the previous group.
            for (int x = rowPosition - 1; x >= 0; x--)
            {
                SpreadRowAttribute currentRowAttribute = result.SpreadRowAttributes[x];
                if (currentRowAttribute == null || myRowIdx == currentRowAttribute.EntityIdx) break;
                if (currentRowAttribute.LTVGtype == LTVGenum.Value && currentRowAttribute.EntityIdx == nextUpIdx)
                {
                    count++;
                }
            }
            return count > 1;
        }

        /// <summary>
        /// Runs the action attached to a clicked cell. A block with a configured drill-down action
        /// runs that action. A binary cell with a valid value that is not editable opens through
        /// BinaryEditCellCommand. A block with internal or external suggested values opens the
        /// choose window. When a branch runs, the selection is cleared and the command is marked
        /// handled.
        /// </summary>
        protected virtual void OnMouseLeftButtonUpCommand(object sender, ExecutedRoutedEventArgs args)
        {
            TableView view = (TableView)Grid.View;

            var presenter = args.Parameter as GridCellContentPresenter;
            // The parameter is the clicked cell's presenter. Any other parameter, such as a click
            // outside a cell, does nothing.
            if (presenter == null) return;

            var column = (BoardGridColumn)presenter.Column;
            // A negative PositionInDataTable means the column has no backing cell in Table.
            if (column.PositionInDataTable < 0) return;
            var row = (System.Data.DataRowView)presenter.RowData.Row;
            var value = (BoardDataViewValue)row[column.PositionInDataTable];

            // Cells the converter reports as having no action are ignored before any block lookup.
            if (!DXCellHasActionConverter.Convert(value)) return;
            
            if (value != null && value.ColumnAttribute != null && value.RowAttribute != null)
            {
                BoardSharedStructures.Block block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (block == null) return;
                if (((DataViewLayout)Layout).BlocksActions.Contains(value.ColumnAttribute.BlockID))
                {
                    AbstractDrillDownAction drillDownAction = ((DataViewLayout)Layout).BlocksActions[value.ColumnAttribute.BlockID];
                    // While maximized, only ContinueDrillDownAction is allowed; every other action
                    // shows a message and stops.
                    if (IsMaximized && !(drillDownAction is ContinueDrillDownAction))
                    {
                        BoardMessageBox.Show("This operation cannot be performed while the object is maximized");
                        return;
                    }

                    // The drill-down list combines the clicked row's coordinates with the clicked
                    // column's coordinates, so the target sees both axes of the cell.
                    var listDrillDown = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, value.RowAttribute, false);
                    listDrillDown.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(Layout.CoreLayout, Result, value.ColumnAttribute));

                    // A DXDrillDownControl drills one level below its own CurrentDrillLevel; any
                    // other grid starts at level 0. For example, a drill control at level 2 asks
                    // for level 3.
                    var nextLevel = this is DXDrillDownControl ? ((DXDrillDownControl)this).CurrentDrillLevel + 1 : 0;
                    if (drillDownAction is ContinueDrillDownAction)
                    {
                        // A clone of the hashtable is changed, so the table returned by
                        // GetDrillDownHashtable keeps its entries while the new level gets this
                        // action.
                        var drillDownHashtable = Cloner.XamlClone(GetDrillDownHashtable());
                        drillDownHashtable[nextLevel] = drillDownAction;
                        DrillDownHelper.ExecuteDrillDown(Layout, drillDownHashtable, Result, (ContinueDrillDownAction)drillDownAction, listDrillDown, DataViewConfigurationProperties, nextLevel, GetParentDrillDowns(), OwnerScreenObj, IsMaximized, true, DXUtils.GetRowFormatForDrill(value.RowAttribute, value.ColumnAttribute, DataViewConfigurationProperties, RowFormatterSettings, Result), GetMyATOContainer(), IsMasterLayout);
                    }
                    else if (drillDownAction is GotoScreenDrillDownAction)
                    {
                        var gotoScreenDrillDown = (GotoScreenDrillDownAction)drillDownAction;

                        // When the action names a block, that block's cell in the clicked row is
                        // read, and its text is looked up in the capsule's ScreenList. A non-empty
                        // key retargets a cloned action, so the stored action keeps its own
                        // ScreenGuid.
                        var blockToEvaluate = Layout.CoreLayout.GetBlockByID(gotoScreenDrillDown.DynamicScreenBasedOnBlock);
                        if (blockToEvaluate != null)
                        {
                            var val = Table.FindCellBasedOnBlockID(value, blockToEvaluate.ID);
                            if(val != null)
                            {
                                var drillIdDetected = BoardContext.Current.CurrentCapsule.ScreenList.GetKey(val.FormattedValue);
                                if(drillIdDetected != Guid.Empty)
                                {
                                    gotoScreenDrillDown = Cloner.XamlClone(gotoScreenDrillDown);     
                                    gotoScreenDrillDown.ScreenGuid = drillIdDetected;
                                }
                            }
                        }
                        DrillDownHelper.ExecuteGotoScreen(GetDrillDownHashtable(), nextLevel, gotoScreenDrillDown, BoardContext.Current.CurrentCapsule.Path, Layout.CoreLayout.DatabaseName,
                                            BoardContext.Current.CurrentScreen.Filters, GetParentDrillDowns(), listDrillDown, Result, true);
                    }
                    else if (drillDownAction is ProcedureDrillDownAction)
                    {
                        var procedureAction = (ProcedureDrillDownAction)drillDownAction;

                        // With no procedures nothing runs. With one, it runs directly. With
                        // several, the user picks one in a modal window, and the choice runs only
                        // on OK and only if it is still in the action's list.
                        if (procedureAction.Procedures.Count > 0)
                        {
                            if (procedureAction.Procedures.Count > 1)
                            {
                                var ocw = new ChooseProcedureWindow(procedureAction.Procedures);
                                var win = new BoardModalWindow(ocw, ocw.ClosingButtons);
                                win.WindowClosed += (sndr, e) =>
                                {
                                    if (e.ClickedClosingButton == ocw.ButtonOk)
                                    {
                                        if (procedureAction.Procedures.Contains(ocw.ChoosedCoreProcedure))
                                        {
                                            DrillDownHelper.ExecuteProcedure(GetDrillDownHashtable(), nextLevel, procedureAction, ocw.ChoosedCoreProcedure, BoardContext.Current.CurrentScreen.Filters,
                                            Layout.CoreLayout.DatabaseName, GetParentDrillDowns(), listDrillDown, Result, true);
                                        }
                                    }
                                };
                                win.ShowDialog(false);

                            }
                            else
                            {
                                DrillDownHelper.ExecuteProcedure(GetDrillDownHashtable(), nextLevel, procedureAction, procedureAction.Procedures[0], BoardContext.Current.CurrentScreen.Filters,
                                Layout.CoreLayout.DatabaseName, GetParentDrillDowns(), listDrillDown, Result, true);
                            }
                        }
                    }
                    else if (drillDownAction is DrillThroughDrillDownAction)
                    {
                        DrillDownHelper.ExecuteDrillThrough(GetDrillDownHashtable(), nextLevel, (DrillThroughDrillDownAction)drillDownAction, Layout.CoreLayout, BoardContext.Current.CurrentScreen.Filters,
                                Layout.CoreLayout.DatabaseName, GetParentDrillDowns(), listDrillDown, Result, true);
                    }

                    // Clearing the selection stops the clicked cell from staying selected after
                    // the action.
                    view.ClearSelection();
                    args.Handled = true;
                }
                else if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Binary && value.HasValidValue())
                {
                    // The condition is negated on purpose. A binary cell that is not editable is
                    // opened through BinaryEditCellCommand, and EditBinaryCell then shows it
                    // read-only or with the shell. Editable binary cells get no action on this
                    // path.
                    if (!DataViewUtils.CellIsEditable(value, Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, block, value.ColumnAttribute.ColumnType), false, LastLayoutAnalysis, Table, _dataEntryEngine.HasLockedTotals(block.ID)))
                    {
                        BinaryEditCellCommand.Execute(null, this);
                        view.ClearSelection();
                        args.Handled = true;
                    }
                }
                else if (block.SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.Internal ||
                         block.SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.External)
                {
                    // Suggested-value blocks are edited through the choose window only.
                    // TableView_ShowingEditor cancels the inline editor for them.
                    DXUtils.OpenChooseWindow(this, value, block);
                    view.ClearSelection();
                    args.Handled = true;
                }
            }
        }

        /// <summary>
        /// A selection made while the mouse is over the left strip is cleared: the strip is the
        /// indicator width plus 24 per row entity, minus one. Example: indicator 16 and 3 row
        /// entities give 16 + 72 - 1 = 87. The handler is detached around ClearSelection so that
        /// clearing does not run this handler again.
        /// </summary>
        protected virtual void TableView_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (Layout != null)
            {
                if (Mouse.GetPosition(this).X < ((TableView)Grid.View).ActualIndicatorWidth + Math.Max(0, 24 * Layout.CoreLayout.ByRowIdx.Count - 1))
                {
                    ((TableView)Grid.View).SelectionChanged -= TableView_SelectionChanged;
                    ((TableView)Grid.View).ClearSelection();
                    ((TableView)Grid.View).SelectionChanged += TableView_SelectionChanged;
                }
            }
            // The focused cell may have changed, so ActiveValue bindings are told to re-read it.
            NotifyPropertyChanged("ActiveValue");
        }

        /// <summary>
        /// Master/detail selection from a row indicator. It does nothing for vertically aligned
        /// layouts and for grids that are not master layouts.
        /// </summary>
        protected virtual void OnMasterCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (Layout != null && Layout.CoreLayout.Align == AlignDirection.V) return;
            var rowData = e.Parameter as RowData;
            if (rowData != null && rowData.Row is System.Data.DataRowView && Layout != null && IsMasterLayout)
            {
                BoardDataViewValue value = (BoardDataViewValue)((System.Data.DataRowView)rowData.Row)[Table.FirstLabelColumnPosition];

                // Total and Item rows restrict the screen to that row's coordinates. A GrandTotal
                // row clears the restriction. Value and other row types change nothing. Both
                // branches refresh the owning screen with this grid's ID.
                if (value.RowAttribute.LTVGtype == LTVGenum.Total || value.RowAttribute.LTVGtype == LTVGenum.Item)
                {
                    var list = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, value.RowAttribute, IsMasterLayout);
                    MasterSelection = new MasterSelection(list, Layout.CoreLayout.DatabaseName, ID);
                    var e1 = new ScreenEventArgs(OwnerScreen, this.ID, Layout.CoreLayout.DatabaseName);
                    WorkspaceCommands.RefreshScreen.Execute(e1, this);
                }
                else if (value.RowAttribute.LTVGtype == LTVGenum.GrandTotal)
                {
                    MasterSelection = null;
                    var e1 = new ScreenEventArgs(OwnerScreen, this.ID, Layout.CoreLayout.DatabaseName);
                    WorkspaceCommands.RefreshScreen.Execute(e1, this);
                }
            }
        }

        /// <summary>
        /// The action stored under key 0 is the first drill level. RefreshDrillIcon uses its type
        /// to choose the row indicator template.
        /// </summary>
        public virtual AbstractDrillDownAction NextLevelDrillDownAction
        {
            get
            {
                if (Layout != null && Layout.DrillDownActions.ContainsKey(0))
                {
                    return Layout.DrillDownActions[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Subclasses can return a different table. The base returns the layout's own actions,
        /// which is why callers clone it before writing to it.
        /// </summary>
        protected virtual DrillDownHashtable GetDrillDownHashtable()
        {
            return Layout.DrillDownActions;
        }

        /// <summary>
        /// The base grid has no parent drill-downs, so null is passed to every DrillDownHelper
        /// call.
        /// </summary>
        protected virtual List<ParentDrillDown> GetParentDrillDowns()
        {
            return null;
        }

        /// <summary>
        /// Rewrites group captions. The first eight characters of the grid's text are always
        /// dropped. With UnbalancedHierarchies, everything up to and including the first ": " is
        /// dropped as well; for example, a remaining "Area: North" becomes "North". Handled is set
        /// even when the text is empty.
        /// </summary>
        private void Grid_CustomGroupDisplayText(object sender, CustomGroupDisplayTextEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.DisplayText))
            {
                e.DisplayText = e.DisplayText.Substring(8);
                if (DataViewConfigurationProperties.UnbalancedHierarchies)
                {
                    int i = e.DisplayText.IndexOf(": ", StringComparison.CurrentCulture);
                    if (i > -1)
                    {
                        e.DisplayText = e.DisplayText.Substring(i + 2);
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Sorts by the BoardDataViewValue objects in Table rather than by display text. Handled is
        /// always set, so the grid never falls back to its own comparison.
        /// </summary>
        private void Grid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // SortOrder None leaves Result at its default.
            if (e.SortOrder == ColumnSortOrder.None)
            {
                e.Handled = true;
                return;
            }

            // ItemsSource is the BoardDataTable bound in DisplayLayoutResult, so both source row
            // indexes point into it.
            var table = (BoardUtilities.BoardDataTable)((GridControl)sender).ItemsSource;
            var value1 = ((System.Data.DataTable)table).Rows[e.ListSourceRowIndex1][((BoardGridColumn)e.Column).PositionInDataTable] as BoardDataViewValue;
            var value2 = ((System.Data.DataTable)table).Rows[e.ListSourceRowIndex2][((BoardGridColumn)e.Column).PositionInDataTable] as BoardDataViewValue;

            // A grouped column is ordered by the first column that is sorted and not grouped.
            // DXGroupSorter receives that column's direction and the ColumnPosition of its cell in
            // row 0.
            if (e.Column.IsGrouped)
            {
                var coa = (BoardGridColumn)((GridControl)sender).Columns.FirstOrDefault(x => ((ColumnBase)x).IsSorted && !x.IsGrouped);
                if (coa != null)
                {
                    var val = ((System.Data.DataTable)table).Rows[0][coa.PositionInDataTable] as BoardDataViewValue;
                    e.Result = DXGroupSorter.SortGroups(Layout, Result, value1, value2, ((ColumnBase)coa).SortOrder == ColumnSortOrder.Ascending, val.ColumnPosition);
                }
            }
            else
            {
                // Plain columns compare with the column's CompareMode, with the direction taken
                // from the requested order.
                e.Result = SortStringComparer.CompareValues(value1, value2, ((BoardGridColumn)e.Column).CompareMode, e.SortOrder == ColumnSortOrder.Ascending);
            }
            e.Handled = true;
        }

        /// <summary>
        /// After each sort the focused row handle is set to int.MinValue, so no row handle from
        /// before the sort stays focused.
        /// </summary>
        private void Grid_EndSorting(object sender, RoutedEventArgs e)
        {
            Grid.View.FocusedRowHandle = int.MinValue;
        }

        /// <summary>
        /// Used to batch many edits, as the paste handler does. Setting it back to false refreshes
        /// the grid once and, if edits are to be committed at once and the engine holds unsaved
        /// cells, saves them in a single call.
        /// </summary>
        protected bool DelayDataEntry
        {
            get { return _delayDataEntry; }
            set
            {
                _delayDataEntry = value;
                if (!_delayDataEntry)
                {
                    RefreshWithoutNotifySelectionChanged();
                    if (ExecuteDataEntryAfterEditing && _dataEntryEngine.HasCellsToSave)
                    {
                        SaveDataEntry(false, false);
                    }
                }

            }
        }

        /// <summary>
        /// The lock icons show only when DXUtils allows data entry on the current layout and
        /// result.
        /// </summary>
        public virtual Visibility LockIconsVisibility
        {
            get
            {
                if (!DXUtils.CanDoDeOnLayout(Layout, Result, LastLayoutAnalysis)) return System.Windows.Visibility.Collapsed;
                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Save and Undo show when data entry is possible and edits are not committed
        /// automatically. Example: the screen has no SaveUndoMode, so edits commit at once and the
        /// buttons are hidden, unless the screen runs a data-entry simulation.
        /// </summary>
        public Visibility SaveAndUndoVisibility
        {
            get
            {
                if (OwnerScreenObj == null || !DXUtils.CanDoDeOnLayout(Layout, Result, LastLayoutAnalysis) || (ExecuteDataEntryAfterEditing && !OwnerScreenObj.DataEntrySimulation))
                {
                    return System.Windows.Visibility.Collapsed;
                }
                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Copies the focused cell's SuggestedValue into its formatted text and posts it like a
        /// typed edit. An open editor is closed afterwards.
        /// </summary>
        private void OnUseSuggestedValueCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Grid.View.FocusedRow != null && ((TableView)Grid.View).FocusedColumn != null)
            {
                var value = ((System.Data.DataRowView)Grid.View.FocusedRow).Row[((BoardGridColumn)((TableView)Grid.View).FocusedColumn).PositionInDataTable] as BoardDataViewValue;

                value.FormattedValue = value.SuggestedValue;

                PostValueToDataEntryEngine(value);
                if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.IsEditorActive)
                {
                    Grid.View.CloseEditor();
                }
            }
        }

        /// <summary>
        /// Opens the data-entry helper for the focused cell. The flag tells the helper whether the
        /// cell belongs to the new item row.
        /// </summary>
        private void OnUseHelperCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Grid.View.FocusedRow != null && ((TableView)Grid.View).FocusedColumn != null)
            {
                var value = ((System.Data.DataRowView)Grid.View.FocusedRow).Row[((BoardGridColumn)((TableView)Grid.View).FocusedColumn).PositionInDataTable] as BoardDataViewValue;
                DXUtils.OpenDataEntryHelper(this, value, Grid.View.FocusedRowHandle == DevExpress.Xpf.Grid.GridControl.NewItemRowHandle);

                if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.IsEditorActive)
                {
                    Grid.View.CloseEditor();
                }
            }
        }

        /// <summary>
        /// Copies the selection to the clipboard first, then blanks every selected cell that passes
        /// the same editability test as typing and posts each one. Nothing sets DelayDataEntry
        /// here, so each posted cell may commit on its own when ExecuteDataEntryAfterEditing is
        /// true.
        /// </summary>
        protected override void CutExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Grid.View.CopyToClipboard();
            foreach (var cell in ((TableView)Grid.View).GetSelectedCells())
            {
                var column = (BoardGridColumn)cell.Column;
                if (column.PositionInDataTable < 0) return;
                var row = (DataRowView)Grid.GetRow(cell.RowHandle);
                var value = (BoardDataViewValue)row[column.PositionInDataTable];
                if (value != null && value.ColumnAttribute != null && value.RowAttribute != null)
                {
                    var block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                    if (block != null && DataViewUtils.CellIsEditable(value, Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, block, value.ColumnAttribute.ColumnType), false, LastLayoutAnalysis, Table, _dataEntryEngine.HasLockedTotals(block.ID)))
                    {
                        value.FormattedValue = string.Empty;
                        PostValueToDataEntryEngine(value);
                    }
                }
            }
            
            e.Handled = true;
        }

        /// <summary>
        /// Handles paste itself. A 1x1 clipboard value fills every selected cell; a larger block is
        /// laid out from the top-left selected cell.
        /// </summary>
        private void TableView_PastingFromClipboard(object sender, PastingFromClipboardEventArgs e)
        {
            // While an editor is open, the paste is left to the editor and this handler does
            // nothing.
            if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.IsEditorActive) return;

            // ClipboardHelper returns a two-dimensional array, rows first and columns second, or
            // null when it cannot read the clipboard.
            var values = ClipboardHelper.PerformPaste(Clipboard.GetDataObject());
            if (values == null) return;

            if (Grid.View.FocusedRow == null || ((TableView)Grid.View).FocusedColumn == null) return;
            try
            {
                // Batches the paste: each cell is queued without its own refresh or commit, and
                // the finally block's reset to false flushes everything once. The finally block
                // also runs when one of the early returns below is taken.
                DelayDataEntry = true;
                // Sorting by row handle and then by visible column index puts the top-left
                // selected cell first.
                var selectedCells = ((TableView)Grid.View).GetSelectedCells().OrderBy(x => x.RowHandle).ThenBy(x => x.Column.VisibleIndex).ToList();

                if (!selectedCells.Any()) return;

                // perform single value paste on selection or just paste array contents onto grid cells
                if (values.GetLength(0) == 1 && values.GetLength(1) == 1)
                {
                    foreach (var cell in selectedCells)
                    {
                        var column = (BoardGridColumn)cell.Column;
                        if (column.PositionInDataTable < 0) return;

                        var row = (DataRowView)Grid.GetRow(cell.RowHandle);
                        var value = (BoardDataViewValue)row[column.PositionInDataTable];
                        PasteValueOnCell(value, values[0, 0]);
                    }
                }
                else
                {
                    // Example: a 2x3 block pasted with the top-left cell at column index 4 and row
                    // handle 10. The target columns are index 4 and the next two visible columns;
                    // the rows are handles 10 and 11. Fewer columns are used when the grid runs
                    // out of them.
                    var firstCell = selectedCells.First();
                    var columnPositions = new List<int>();

                    var columnIndex = Grid.Columns.IndexOf(firstCell.Column);
                    for (int i = 0; i < values.GetLength(1); i++)
                    {
                        // Positions are walked in Grid.Columns order, skipping hidden columns, so
                        // pasted values land on what the user sees side by side.
                        var column = columnIndex < Grid.Columns.Count ? Grid.Columns[columnIndex] as BoardGridColumn : null;
                        if (column == null) break;

                        columnPositions.Add(column.PositionInDataTable);

                        // move to next visible column
                        do
                        {
                            columnIndex++;
                            column = columnIndex < Grid.Columns.Count ? Grid.Columns[columnIndex] as BoardGridColumn : null;
                        } while (column != null && !column.Visible);
                    }

                    var rowHandle = firstCell.RowHandle;

                    for (int i = 0; i < values.GetLength(0); i++)
                    {
                        // Rows past the last valid handle are dropped silently, along with their
                        // clipboard values.
                        if (!Grid.IsValidRowHandle(rowHandle)) break;
                        var row = (DataRowView)Grid.GetRow(rowHandle);
                        for (int j = 0; j < columnPositions.Count; j++)
                        {
                            var value = (BoardDataViewValue)row[columnPositions[j]];
                            PasteValueOnCell(value, values[i, j]);
                        }
                        // Rows are advanced by handle, one at a time.
                        rowHandle += 1;
                    }
                }
            }
            finally
            {
                DelayDataEntry = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes one clipboard string into a cell, but only when the cell has both attributes, a
        /// known block and passes CellIsEditable. Number columns store a double when the text
        /// parses, so "12.5" becomes 12.5; text that does not parse is stored as the string.
        /// </summary>
        private void PasteValueOnCell(BoardDataViewValue value, string val)
        {
            if (value != null && value.ColumnAttribute != null && value.RowAttribute != null)
            {
                var block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (block != null && DataViewUtils.CellIsEditable(value, Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, block, value.ColumnAttribute.ColumnType), false, LastLayoutAnalysis, Table, _dataEntryEngine.HasLockedTotals(block.ID)))
                {
                    object unformatted = val;
                    double doubleVal;
                    if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Number && val.BoardTryParseNumber(out doubleVal)) unformatted = doubleVal;

                    // The block is passed along so SetUnformattedValue can apply that block's
                    // rules before the engine sees the value.
                    value.SetUnformattedValue(block, unformatted);
                    PostValueToDataEntryEngine(value);
                }
            }
        }

        /// <summary>
        /// Undo and save buttons. SaveClick commits simulated changes as well.
        /// </summary>
        protected void UndoClick(object sender, RoutedEventArgs args)
        {
            UndoDataEntry();
        }

        protected void SaveClick(object sender, RoutedEventArgs args)
        {
            SaveDataEntry(false, true);
        }

        /// <summary>
        /// Disabled while this grid's ATO container is active.
        /// </summary>
        private void OnDeViewCommandCanExecute(object send, CanExecuteRoutedEventArgs arg)
        {
            var myATOContainer = GetMyATOContainer();
            if (myATOContainer != null && myATOContainer.IsActive)
            {
                arg.CanExecute = false;
                return;
            }
            arg.CanExecute = true;
        }

        /// <summary>
        /// A click on a group summary opens the DE view for that column's block, grouped by the
        /// enclosing Value rows. A click on a column header opens it without grouping.
        /// </summary>
        private void OnDeViewCommandCommandExecute(object send, ExecutedRoutedEventArgs arg)
        {
            var columnSummary = arg.Parameter as GridGroupSummaryColumnData;
            if (columnSummary != null && columnSummary.Column is BoardGridColumn)
            {
                var themeRow = (BoardDataViewValue)((System.Data.DataRowView)((RowData)columnSummary.GroupRowData).Row)[((BoardGridColumn)columnSummary.Column).PositionInDataTable];
                var groups = new List<int>();
                var gBy = new DEGroupByWrapper();
                // Walks up from the summary's row and collects one Value attribute per entity,
                // stopping at a null attribute or at entity 0. Example: rows above show Value
                // entity 3, then Value entity 1, so gBy receives [3,1].
                for (int i = themeRow.RowPosition; i > 0; i--)
                {
                    var coll = Result.SpreadRowAttributes[i];
                    if(coll == null || coll.EntityIdx == 0) break;
                    if (!groups.Contains(coll.EntityIdx) && coll.LTVGtype == LTVGenum.Value)
                    {
                        gBy.GroupEntities.Add(coll);
                        groups.Add(coll.EntityIdx);
                    }
                }
                // Reversing puts the outermost group first; in the example above the final order
                // is [1,3].
                gBy.GroupEntities.Reverse();


                DXUtils.OpenDEView(((BoardGridColumn)columnSummary.Column).BlockID, gBy, Layout, Result, DataViewConfigurationProperties, OwnerScreen, GetMyATOContainer());
            }
            else
            {
                var coa = arg.Parameter as GridColumnData;
                if (coa!= null && coa.Column is BoardGridColumn)
                {
                    DXUtils.OpenDEView(((BoardGridColumn)coa.Column).BlockID, null, Layout, Result, DataViewConfigurationProperties, OwnerScreen, GetMyATOContainer());
                }
            }
        }

        /// <summary>
        /// Edits commit right after each change only when there is a current screen, that screen is
        /// not in SaveUndoMode, this grid's ATO container is not active, and no batch is running
        /// through DelayDataEntry.
        /// </summary>
        protected bool ExecuteDataEntryAfterEditing
        {
            get
            {
                var myATOContainer = GetMyATOContainer();
                var isActive = myATOContainer != null && myATOContainer.IsActive;
                return BoardContext.Current.CurrentScreen != null && !BoardContext.Current.CurrentScreen.SaveUndoMode && !isActive && !DelayDataEntry;
            }
        }

        /// <summary>
        /// Runs when an editor closes. For a normal row the edited value goes to the engine. For
        /// the new item row, a change clears later columns whose entity maps, through
        /// InsertRowBasedOn, to a cube that exists in the layout's data dictionary.
        /// </summary>
        private void TableView_HiddenEditor(object sender, EditorEventArgs e)
        {
            var column = ((BoardGridColumn)e.Column);
            var data = e.Row as System.Data.DataRowView;
            if (data != null && Layout != null)
            {
                var editedValue = (BoardDataViewValue)data[column.PositionInDataTable];
                if (e.RowHandle == GridControl.NewItemRowHandle)
                {
                    // insertRowOn becomes true when the loop reaches the edited cell, so only
                    // columns to its right are cleared. Example: editing column 1 can clear
                    // columns 2 and 3 but never column 0.
                    var insertRowOn = false;

                    var dataDictionary = BoardContext.Current.GetDataDictionary(Layout.CoreLayout.DatabaseName);
                    var hashtable = ((DataViewLayout)Layout).InsertRowBasedOn;
                    for (int i = 0; i < data.Row.ItemArray.Length; i++)
                    {
                        var index = i;
                        var nrValue = (NewRowValue)data[index];

                        //Set insertValueBasedOn blocks
                        if (dataDictionary != null && nrValue != null && nrValue.EntityIdx > 0)
                        {
                            if (insertRowOn && hashtable.ContainsKey(nrValue.EntityIdx))
                            {
                                if (dataDictionary.Cubes.Any(x => x.Name == hashtable[nrValue.EntityIdx]))
                                {
                                    nrValue.FormattedValue = string.Empty;
                                    nrValue.UnformattedValue = null;
                                    nrValue.OnPropertyChanged("UnformattedValue");
                                    nrValue.OnPropertyChanged("FormattedValue");

                                    // The cell's GridCellData is blanked too, so the visible text
                                    // matches the cleared NewRowValue before the next refresh.
                                    var cell = (FrameworkElement)Grid.View.GetCellElementByRowHandleAndColumn(e.RowHandle, Grid.Columns.OfType<BoardGridColumn>().FirstOrDefault(x => x.PositionInDataTable == index));
                                    var cellData = cell.DataContext as GridCellData;
                                    if (cellData != null)
                                    {
                                        cellData.Value = string.Empty;
                                    }
                                }
                            }
                            if (nrValue == editedValue) insertRowOn = true;
                        }
                    }
                }
                else
                {
                    // NewRowValue cells belong only to the new item row, so they are never posted
                    // as ordinary edits.
                    if (!(editedValue is NewRowValue))
                        PostValueToDataEntryEngine(editedValue);
                }
            }
            // Handled is set for every closed editor, whether or not anything was posted.
            e.Handled = true;
        }

        /// <summary>
        /// The single entry point for every edit. Once AddCell accepts the cell, the change is
        /// either committed immediately or kept pending with totals recalculated. In the pending
        /// case, validation and a refresh follow unless a batch is running, and the ATO container
        /// is notified. The wait cursor is shown during the call.
        /// </summary>
        public virtual void PostValueToDataEntryEngine(BoardDataViewValue value)
        {
            MouseManager.SetWait();
            // When AddCell returns false, nothing happens except the cursor change.
            if (value != null && _dataEntryEngine.AddCell(value, false, true))
            {
                if (ExecuteDataEntryAfterEditing)
                {
                    SaveDataEntry(false, false);
                }
                else
                {
                    _dataEntryEngine.UpdateTotals();
                    if (!DelayDataEntry)
                    {
                        DataEntryEngine.ValidateRowAndColumn(value);
                        RefreshWithoutNotifySelectionChanged();
                    }
                    NotifyDataEntryStatus();
                }
            }
            MouseManager.SetToNull();
        }

        /// <summary>
        /// RefreshData and RestoreSelectedCell both change the selection. The handler is detached
        /// so that TableView_SelectionChanged does not clear the selection by mouse position or
        /// raise ActiveValue during the refresh.
        /// </summary>
        protected void RefreshWithoutNotifySelectionChanged()
        {
            ((TableView)Grid.View).SelectionChanged -= TableView_SelectionChanged;
            RefreshGrid();
            ((TableView)Grid.View).SelectionChanged += TableView_SelectionChanged;
        }

        /// <summary>
        /// Saves the focus and the group expansion state, refreshes the bound data, then puts the
        /// focus back. Grid_CustomSummary re-applies the saved groups while the data is refreshed.
        /// </summary>
        protected void RefreshGrid()
        {
            SaveGroupsAndCurrentSelectedCell();
            Grid.RefreshData();
            RestoreSelectedCell();
        }

        /// <summary>
        /// For validate newItemRow
        /// </summary>
        private void TableView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Returns at once while columns are being rebuilt or the control is disposing.
            // Otherwise only the new item row is validated, and an accepted row is handed to the
            // engine as a NewRowWrapper.
            if (IsResizingColumns || m_IsDisposing) return;
            if (e.RowHandle == GridControl.NewItemRowHandle)
            {
                var newRowWrapper = new NewRowWrapper();
                var data = (System.Data.DataRowView)e.Row;
                // A new row in which every value is null or empty text is rejected outright.
                if (data.Row.ItemArray.OfType<NewRowValue>().All(x => x.UnformattedValue == null || x.UnformattedValue.ToString() == string.Empty))
                {
                    e.IsValid = false;
                    e.Handled = true;
                    return;
                }

                foreach (var column in Grid.Columns.Where(x => x.Visible).OfType<BoardGridColumn>())
                {
                    var b = (NewRowValue)data[column.PositionInDataTable];
                    // Visible axis columns (EntityIdx above 0) have to hold an Element, usually
                    // chosen from a list. Example: typed text with no Element behind it rejects
                    // the row.
                    if (b.EntityIdx > 0)
                    {
                        var value = b.UnformattedValue as Element;
                        if (value == null)
                        {
                            e.IsValid = false;
                            e.Handled = true;
                            return;
                        }
                        newRowWrapper.Axis.Add(b);
                    }
                    //if cube is infocube value must valided
                    if (b.EntityIdx == 0)
                    {
                        // Value columns (EntityIdx 0) have to belong to an InfocubeBlock and hold
                        // a value. Each one is keyed by its cube name in CubeValues.
                        var block = Layout.CoreLayout.GetBlockByID(b.ColumnAttribute.BlockID);
                        if (block != null)
                        {
                            var cube = block as InfocubeBlock;
                            if (cube == null)
                            {
                                e.IsValid = false;
                                return;
                            }
                            if (b.UnformattedValue == null)
                            {
                                e.IsValid = false;
                                e.Handled = true;
                                return;
                            }
                            newRowWrapper.CubeValues.Add(cube.CubeName, b);
                        }
                    }
                }
                // Only a row that passed every check reaches the engine.
                _dataEntryEngine.AddNewRow(newRowWrapper);
            }
        }

        /// <summary>
        /// For the new item row, the grid's own invalid-row error is switched off; the row simply
        /// stays in edit. Other rows keep the default handling.
        /// </summary>
        private void TableView_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            if (e.RowHandle == GridControl.NewItemRowHandle)
            {
                e.ExceptionMode = ExceptionMode.Ignore;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Prepares editors. For the new item row, the first editor opened on an empty row fills
        /// every column with a fresh NewRowValue, and list-style insert rows may open the choose
        /// window.
        /// </summary>
        private void TableView_ShownEditor(object sender, EditorEventArgs e)
        {
            // An empty editor reports an empty string instead of null.
            e.Editor.NullValue = string.Empty;
            if (Grid.View.FocusedRowHandle == DevExpress.Xpf.Grid.GridControl.NewItemRowHandle)
            {
                if (e.Editor.EditValue == null)
                {
                    //Init new row values
                    var colorsStruct = new DataViewPropertiesStruct(DataViewConfigurationProperties);

                    try
                    {
                        // Raises a no-op EditValueChanged on the editor. Any exception it throws
                        // is swallowed.
                        e.Editor.RaiseEvent(new DevExpress.Xpf.Editors.EditValueChangedEventArgs(e.Editor.EditValue, e.Editor.EditValue));
                    }
                    catch
                    {

                    }

                    var data = Grid.GetRow(DevExpress.Xpf.Grid.GridControl.NewItemRowHandle) as System.Data.DataRowView;
                    if (data == null) return;
                    // Every column of Table gets a new NewRowValue, replacing whatever the row
                    // held. Block columns receive block, type and alignment data; other columns
                    // receive an entity index.
                    for (int index = 0; index < Table.Columns.Count; index++)
                    {
                        var gc = Grid.Columns.OfType<BoardGridColumn>().FirstOrDefault(x => x.PositionInDataTable == index);
                        var block = Layout.CoreLayout.GetBlockByID(gc.BlockID);

                        var value = new NewRowValue
                        {
                            ColumnAttribute = new SpreadColAttribute(),
                            RowAttribute = new SpreadRowAttribute(),
                            BackColor = colorsStruct.EDITABLEBACKGROUND,
                            ForeColor = colorsStruct.FOREGROUND,
                            RightBorderColor = colorsStruct.BORDER,
                            Owner = this
                        };

                        data[index] = value;

                        if (block != null)
                        {
                            value.ColumnAttribute.BlockID = block.ID;
                            value.ColumnAttribute.ColHeading = block.Label;
                            value.ColumnAttribute.LTVGtype = LTVGenum.Item;
                            value.RowAttribute.LTVGtype = LTVGenum.Item;
                            value.SetOriginalValue(block.HideZeros, string.Empty);
                            AbstractDataTableBuilder.CheckAndAssignColumnType(value, block, BoardContext.Current.GetDataDictionary(Layout.CoreLayout.DatabaseName), null);
                            value.TextAlignment = value.ColumnAttribute.ColumnType == ColumnTypeEnum.String ? TextAlignment.Left : TextAlignment.Right;
                        }
                        else
                        {
                            value.SetOriginalValue(true, string.Empty);
                            // Axis columns take their entity from ByRowIdx at the same index, and
                            // 0 falls back to the last entry. Example: ByRowIdx [0,4] gives column
                            // 0 entity 4 and column 1 entity 4.
                            value.EntityIdx = Layout.CoreLayout.ByRowIdx[index];
                            if (value.EntityIdx == 0) value.EntityIdx = Layout.CoreLayout.ByRowIdx.LastOrDefault();
                        }
                    }
                }

                // With list-style insert rows, focusing an axis cell opens the choose dialog,
                // unless Enter is held down. The call is queued on the dispatcher at background
                // priority instead of running inside this event.
                if (((DataViewLayout)Layout).ShowListInsteadOfComboInInsertRows)
                {
                    var dataViewRow = (System.Data.DataRowView)Grid.GetRow(e.RowHandle);
                    var dataValue = (NewRowValue)dataViewRow[((BoardGridColumn)e.Column).PositionInDataTable];
                    if (dataValue.EntityIdx > 0 && !Keyboard.IsKeyDown(Key.Return))
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new Action(() => OnAddNewRowCommand(this, null)));
                    }
                }
            }
        }

        private void OnCloseSearchBoxCommand(object sender, ExecutedRoutedEventArgs args)
        {
            ShowSearchPanel = false;
        }

        /// <summary>
        /// Lets the user pick a value for the focused new-row cell through
        /// DXUtils.ClickOnInsertBlock, which receives all the row's NewRowValues. The cell's text
        /// is then updated and the editor closed.
        /// </summary>
        private void OnAddNewRowCommand(object sender, ExecutedRoutedEventArgs args)
        {
            var data = Grid.GetRow(GridControl.NewItemRowHandle) as System.Data.DataRowView;
            // Runs only while the new item row exists and an editor is open.
            if (data == null || Grid.View.ActiveEditor == null) return;
            var value = (NewRowValue)data[((BoardGridColumn)((TableView)Grid.View).FocusedColumn).PositionInDataTable];

            DXUtils.ClickOnInsertBlock((DataViewLayout)Layout, GetMyATOContainer(), OwnerScreen, value, data.Row.ItemArray.OfType<NewRowValue>().ToList());

            // The unformatted value is captured before FormattedValue is set and written back
            // afterwards, so the chosen value is kept whatever the FormattedValue setter does.
            var unformattedValue = value.UnformattedValue;
            value.FormattedValue = value.UnformattedValue == null ? string.Empty : value.UnformattedValue.ToString();
            value.UnformattedValue = unformattedValue;
            NotifyPropertyChanged("ActiveValue");

            Grid.View.CloseEditor();
        }

        /// <summary>
        /// Checkbox cells are toggled in TableView_ShowingEditor rather than edited, so the editor
        /// is hidden as soon as focus moves onto one.
        /// </summary>
        private void TableView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            var coll = sender as TableView;
            if (coll == null) return;
            if (e.NewColumn != null && e.NewColumn.EditTemplate == _stylesAndTemplates.CheckboxDisplayTemplate)
            {
                coll.HideEditor();
            }
        }

        /// <summary>
        /// Decides whether an inline editor may open. Checkbox cells are toggled here instead, and
        /// editing is cancelled for cells with no attributes, unknown blocks, binary cells,
        /// suggested-value blocks, non-editable cells, and totals of algorithm blocks.
        /// </summary>
        protected virtual void TableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            var column = ((BoardGridColumn)e.Column);
            System.Data.DataRowView data;
            BoardDataViewValue value;
            FrameworkElement focusedElement;
            GridCellData cellData;
            // New-row cells skip every editability check; only checkbox toggling applies, and it
            // writes the new text straight into the cell data.
            if (e.RowHandle == GridControl.NewItemRowHandle)
            {
                data = e.Row as System.Data.DataRowView;
                if (data != null)
                {
                    value = (BoardDataViewValue)data[column.PositionInDataTable];
                    if (ToggleCheckbox(e, value))
                    {
                        focusedElement = Grid.View.GetCellElementByRowHandleAndColumn(e.RowHandle, e.Column);
                        cellData = focusedElement.DataContext as GridCellData;
                        if (cellData != null)
                        {
                            cellData.Value = value.FormattedValue;
                        }
                        e.Cancel = true;
                    }
                }
                return;
            }
            data = e.Row as System.Data.DataRowView;
            if (data == null)
            {
                e.Cancel = true;
                return;
            }
            value = (BoardDataViewValue)data[column.PositionInDataTable];
            // Binary cells and cells whose block is missing from the layout never get an inline
            // editor.
            if (value.ColumnAttribute == null || value.RowAttribute == null || !Layout.CoreLayout.Blocks.ContainsKey(value.ColumnAttribute.BlockID) || value.ColumnAttribute.ColumnType == ColumnTypeEnum.Binary)
            {
                e.Cancel = true;
                return;
            }

            var block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
            // Suggested-value blocks are edited through the choose window opened on mouse up,
            // never inline.
            if (block.SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.External ||
                block.SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.Internal)
            {
                e.Cancel = true;
                return;
            }

            // Uses the same editability rule as paste, cut and GetSelectedValues, including the
            // engine's locked totals for this block.
            var isEditable = DataViewUtils.CellIsEditable(value, Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, block, value.ColumnAttribute.ColumnType), false, LastLayoutAnalysis, Table, _dataEntryEngine.HasLockedTotals(block.ID));
           
            if (!isEditable)
            {
                e.Cancel = true;
            }
            else if (Layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID] is AlgorithmBlock)
            {
                // Algorithm blocks accept edits only on non-total rows.
                if (value.RowAttribute.LTVGtype == LTVGenum.Total || value.RowAttribute.LTVGtype == LTVGenum.GrandTotal)
                {
                    e.Cancel = true;
                }
            }
            // ToggleCheckbox returns false once e.Cancel is set, so only editable checkboxes flip.
            // A flipped value is posted at once and the editor is cancelled.
            if (ToggleCheckbox(e, value))
            {
                PostValueToDataEntryEngine(value);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Flips a checkbox cell's text between "0" and "1" and reports whether it did. A cell
        /// counts as checked when its text is not "0" and it is not empty. So "1" becomes "0",
        /// while "0" or empty text becomes "1".
        /// </summary>
        private bool ToggleCheckbox(ShowingEditorEventArgs e, BoardDataViewValue value)
        {
            if (e.Cancel) return false;
            if (e.Column.EditTemplate == _stylesAndTemplates.CheckboxDisplayTemplate)
            {
                var isChecked = value.FormattedValue != "0" && value.ToString() != string.Empty;
                value.FormattedValue = isChecked ? "0" : "1";
                return true;
            }
            return false;
        }

        // if false a problem ocurred while saving
        public bool SaveDataEntry(bool disableRefresh)
        {
            // The one-argument overload also commits simulated changes.
            return SaveDataEntry(disableRefresh, true);
        }

        /// <summary>
        /// Closes any open editor, commits the simulation layer when asked and the screen
        /// simulates, then commits the engine. Returns the engine's Commit result, and runs the
        /// Nexel in-place write either way.
        /// </summary>
        public bool SaveDataEntry(bool disableRefresh, bool ifSimulatedCommit)
        {
            // Closing the editor first fires TableView_HiddenEditor, which posts the pending edit,
            // so that edit is included in the commit.
            if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.IsEditorActive)
            {
                Grid.View.CloseEditor();
            }

            // In simulation mode the simulated changes are committed first, then the regular
            // Commit runs.
            if (ifSimulatedCommit && OwnerScreenObj != null && OwnerScreenObj.DataEntrySimulation)
            {
                if (_dataEntryEngine.CommitDataEntryChanges(disableRefresh, false))
                {
                    SaveGroupsAndCurrentSelectedCell();
                }
            }
            if (_dataEntryEngine.Commit(disableRefresh))
            {
                SaveGroupsAndCurrentSelectedCell();

                PerformNexelWriteInplace();

                return true;
            }

            PerformNexelWriteInplace();
            return false;
        }

        /// <summary>
        /// When the layout enables it, at least one block has a point-and-click mode, and no layout
        /// is open in the Nexel designer, the server call runs on a background task. A non-null
        /// response then replaces Result, re-lays out the grid, focuses it and invalidates the
        /// screen's other layouts.
        /// </summary>
        private void PerformNexelWriteInplace()
        {
            if (((DataViewLayout)Layout).EnableNexelWriteInplace)
            {
                if (Layout.CoreLayout.Blocks.Any(x => x.Value.PointAndClickMode != PointAndClickMode.None))
                {
                    if (!BoardContext.Current.CurrentLayoutOnNexelDesigner.HasValue)
                    {
                        Task.Factory.StartNew<LayoutResponse>(() =>
                            {
                                try
                                {
                                    // Polls every 500 ms until no data entry is running, so the
                                    // write sees committed data.
                                    while (BoardContext.Current.RunningDataEntries > 0)
                                    {
                                        Thread.Sleep(500);
                                    }
                                    // Any exception is turned into a null result, which the
                                    // continuation ignores, so no error dialog appears.
                                    return ServiceLocator.BoardServerService.NexelWriteInplace(CurrentScreenFilters, OwnerScreen, ID, Layout.CoreLayout);
                                }
                                catch (Exception)
                                {
                                    //do nothing here so we do not throw the error dialog 
                                    return null;
                                }
                            })
                            .ContinueWith(result =>
                            {

                                // The continuation runs on the UI synchronization context, so
                                // Result and the grid are updated on the dispatcher thread.
                                if (result.Result != null)
                                {
                                    Result = result.Result;
                                    LayoutResult();
                                    this.Focus();
                                    BoardContext.Current.InvalidateLayouts(OwnerScreen, ID, Layout.CoreLayout.DatabaseName);
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                    }

                }
            }

        }

        /// <summary>
        /// Closes an open editor so its value is posted first, then lets the engine apply data
        /// entry based on this value. The focus is saved only when the engine reports a change.
        /// </summary>
        public void PerformDataEntryBasedOn(BoardDataViewValue value)
        {
            if (Grid.View.ActiveEditor != null && Grid.View.ActiveEditor.IsEditorActive)
            {
                Grid.View.CloseEditor();
            }
            if (_dataEntryEngine.PerformDataEntryBasedOn(value))
            {
                SaveGroupsAndCurrentSelectedCell();
            }
        }

        /// <summary>
        /// Drops the engine's simulated cells. If there were any, the result is redrawn with
        /// ShowResult; otherwise the layout is run again with LayoutResult. A notification is shown
        /// in both cases.
        /// </summary>
        public void UndoDataEntry()
        {
            // Has to be read before Reset, which removes the cells being counted.
            bool isComingFromSimulation = _dataEntryEngine.SimulatedCells.Count > 0;
            _dataEntryEngine.Reset(ResetMode.RemoveSimulatedCells);
            if (isComingFromSimulation)
            {
                ShowResult();
            }
            else
            {
                LayoutResult();
            }
            WorkspaceCommands.ShowNotification.Execute(new Notification("Reset performed."), this);
        }

        /// <summary>
        /// A value qualifies when it is an LTVG value and, unless ignoreEditable is set, passes
        /// CellIsEditable with the block's locked totals.
        /// </summary>
        private bool IsEditable(BoardDataViewValue value, bool ignoreEditable = false)
        {
            return value.IsLTVGValue() && (ignoreEditable || DataViewUtils.CellIsEditable(value, Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID), value.ColumnAttribute.ColumnType), false, LastLayoutAnalysis, Table, HasLockedTotals(value.ColumnAttribute.BlockID)));
        }

        /// <summary>
        /// Values in selected cells of visible columns, with non-BoardDataViewValue cells and, by
        /// default, non-editable cells filtered out.
        /// </summary>
        protected IList<BoardDataViewValue> GetSelectedValues(bool ignoreEditable = false)
        {
            return ((TableView)Grid.View).GetSelectedCells().Where(x => x.Column.Visible).Select(x => ((System.Data.DataRowView)Grid.GetRow(x.RowHandle))[((BoardGridColumn)x.Column).PositionInDataTable]).OfType<BoardDataViewValue>()
                     .Where(value => IsEditable(value, ignoreEditable)).ToList();
        }

        /// <summary>
        /// Like GetSelectedValues but with no editability test; any value with both attributes
        /// counts. The lock and unlock commands use it.
        /// </summary>
        protected IList<BoardDataViewValue> GetAllSelectedValues()
        {
            return ((TableView)Grid.View).GetSelectedCells().Where(x => x.Column.Visible).Select(x => ((System.Data.DataRowView)Grid.GetRow(x.RowHandle))[((BoardGridColumn)x.Column).PositionInDataTable]).OfType<BoardDataViewValue>()
                     .Where(value => value.ColumnAttribute != null && value.RowAttribute != null).ToList();
        }

        /// <summary>
        /// Locks each selected value in the engine, then refreshes once with the focus preserved.
        /// </summary>
        protected virtual void LockClick(object sender, RoutedEventArgs e)
        {
            foreach (var value in GetAllSelectedValues())
            {
                _dataEntryEngine.LockValue(value);
            }
            RefreshGrid();
        }

        protected virtual void UnlockClick(object sender, RoutedEventArgs e)
        {
            foreach (var value in GetAllSelectedValues())
            {
                _dataEntryEngine.UnLockValue(value);
            }
            RefreshGrid();
        }

        /// <summary>
        /// True when any mapped column allows editing; always false without a layout.
        /// </summary>
        public bool DataEntryEnabled
        {
            get { return Layout != null ? Grid.Columns.OfType<BoardGridColumn>().Any(x => ((ColumnBase)x).AllowEditing == DefaultBoolean.True) : false; }
        }

        internal DataEntryEngine DataEntryEngine
        {
            get { return _dataEntryEngine; }
        }

        /// <summary>
        /// Forwards data-entry status only while the ATO container is active.
        /// </summary>
        public void NotifyDataEntryStatus()
        {
            var myATOContainer = GetMyATOContainer();
            if (myATOContainer != null && myATOContainer.IsActive)
            {
                myATOContainer.NotifyDataEntryStatus();
            }
        }

        public bool HasLockedTotals(Guid blockId)
        {
            return _dataEntryEngine.HasLockedTotals(blockId);
        }

        public bool CellHasBeenEdited(BoardDataViewValue value)
        {
            return _dataEntryEngine.CellHasBeenEdited(value);
        }

        public virtual Brush GetOverriedBackground(BoardDataViewValue value)
        {
            return null;
        }

        public virtual Brush GetOverriedForeground(BoardDataViewValue value)
        {
            return null;
        }

        /// <summary>
        /// True when the engine has this cell among its recalculated total cells.
        /// </summary>
        public bool CellTotalHasBeenEdited(BoardDataViewValue value)
        {
            return _dataEntryEngine.TotalCells.Contains(value);
        }

        public Visibility PrintVisibility
        {
            get { return BoardContext.Current.DenyExportAndPrint ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Exports this single layout. The response list holds null in place of a result.
        /// </summary>
        protected void ExcelClick(object sender, RoutedEventArgs e)
        {
            var screen = OwnerScreenObj;
            var layouts = new List<Layout> { Layout };
            var nullableresponse = new List<LayoutResponse> { null };
            ReportingUtilities.GenerateExcelWorkbook(screen, layouts,
                                                     nullableresponse, new List<ControlConfigurationProperties>() { ConfigurationProperties }, false, false);
        }

        protected void LayoutClick(object sender, RoutedEventArgs e)
        {
            ShowLayout();
        }

        /// <summary>
        /// Turns PrintColors off in the configuration before building the print grid. The flag
        /// stays off after printing.
        /// </summary>
        protected virtual void PrintClick(object sender, RoutedEventArgs e)
        {
            DataViewConfigurationProperties.PrintColors = false;

            var g = PrintingGrid;
            g.Tag = string.Empty;
            if (!string.IsNullOrEmpty((string)g.Tag))
            {
                var value = (string)g.Tag;
                g.Tag = value.Remove(value.Length - " / ".Length);
            }
            var dialog = new BoardPrintDialog(g, OwnerScreenObj);
            var win = new BoardModalWindow(dialog, dialog.OKButton, dialog.CancelButton) { Title = Localize.Me("Print") };
            win.ShowDialog();
        }

        /// <summary>
        /// Creates content for an empty binary cell. Document cubes open the text editor, whose OK
        /// is handled by WindowedCellEditorClosed. Other cube types pick a file of the cube's
        /// extension, and the cell is posted pointing at that local file.
        /// </summary>
        public void NewBinaryCell(BoardDataViewValue value)
        {
            if (value == null || value.ColumnAttribute == null || value.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary) return;

            var blobCube = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as InfocubeBlock;
            if (blobCube != null && blobCube.Cube != null)
            {
                if (blobCube.Cube.DataType == DataTypeEnum.Document)
                {
                    var ed = new TextEditor(value, value.UnformattedValue as FlowDocument, false);
                    var win = new BoardModalWindow(ed, ed.OKButton, ed.CancelButton) { Title = Localize.Me("Text Editor") };
                    win.WindowClosed += WindowedCellEditorClosed;
                    win.ShowDialog(550, 650, true);
                }
                else
                {
                    var dialog = new OpenFileDialog();
                    // Example: if BLOBExtension is ".pdf", the filter reads "Compatible files
                    // (.pdf) |*.pdf".
                    var filter = new StringBuilder("Compatible files ");
                    var extension = blobCube.Cube.BLOBExtension;
                    filter.Append(" (" + extension + ") ");
                    filter.Append("|");
                    filter.Append("*" + extension);
                    dialog.Filter = filter.ToString();

                    if (dialog.ShowDialog().GetValueOrDefault())
                    {
                        if (File.Exists(dialog.FileName))
                        {
                            // A file is posted only when it still exists after the dialog closes.
                            value.UnformattedValue = new BLOBPointer { Uri = new Uri(dialog.FileName) };
                            PostValueToDataEntryEngine(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the cell for deletion with a Delete pointer and posts it like any other edit.
        /// </summary>
        public void DeleteBinaryCell(BoardDataViewValue value)
        {
            if (value == null || value.ColumnAttribute == null || value.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary) return;
            value.UnformattedValue = new BLOBPointer() { Delete = true };
            PostValueToDataEntryEngine(value);
        }

        /// <summary>
        /// Edits only binary cells where both axes are Item. Document cubes open the text editor,
        /// read-only when the cell is not editable. Image, Word and PDF cubes open the downloaded
        /// file with the shell; editable files are watched until they are released, and reposted if
        /// they changed.
        /// </summary>
        public void EditBinaryCell(BoardDataViewValue value)
        {
            if (value == null || value.ColumnAttribute == null || value.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary ||
                value.ColumnAttribute.LTVGtype != LTVGenum.Item ||
                value.RowAttribute == null || value.RowAttribute.LTVGtype != LTVGenum.Item) return;

            var blobCube = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as InfocubeBlock;
            if (blobCube != null && blobCube.Cube != null)
            {
                var isEditable = DataViewUtils.CellIsEditable(value, Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, blobCube, value.ColumnAttribute.ColumnType), false, LastLayoutAnalysis, Table, _dataEntryEngine.HasLockedTotals(blobCube.ID));
                // Cells of blocks whose analysis marks them as Logic are not opened here.
                if (!LastLayoutAnalysis[blobCube.ID].Logic)
                {
                    MouseManager.SetWait();
                    // Fetches the BLOB content first so UnformattedValue holds the document or a
                    // pointer to a local file.
                    BoardClientUtils.DownloadBLOBIfNeeded(value, Layout, blobCube, false);
                    MouseManager.SetToNull();
                    if (blobCube.Cube.DataType == DataTypeEnum.Document)
                    {
                        var ed = new TextEditor(value, value.UnformattedValue as FlowDocument, !isEditable);
                        var win = new BoardModalWindow(ed, ed.OKButton, ed.CancelButton) { Title = Localize.Me("Text Editor") };
                        win.WindowClosed += WindowedCellEditorClosed;
                        win.ShowDialog(550, 650, true);
                    }
                    else if (blobCube.Cube.DataType == DataTypeEnum.Jpeg ||blobCube.Cube.DataType == DataTypeEnum.Gif||blobCube.Cube.DataType == DataTypeEnum.Bitmap
                                                                       ||blobCube.Cube.DataType == DataTypeEnum.Word||blobCube.Cube.DataType == DataTypeEnum.Pdf)
                    {
                        var pointer = value.UnformattedValue as BLOBPointer;
                        if (pointer != null && File.Exists(pointer.Uri.LocalPath))
                        {
                            // Setting IsReadOnly on FileInfo changes the file attribute on disk,
                            // so a non-editable cell's file opens read-only.
                            var file = new FileInfo(pointer.Uri.LocalPath) { IsReadOnly = !isEditable };
                            if (!isEditable)
                            {
                                // A read-only file is only displayed; nothing is watched or
                                // posted.
                                ShellCommands.ExecuteCommandAsync("\"" + pointer.Uri.LocalPath + "\"", Environment.CurrentDirectory);
                                return;
                            }
                            else
                            {
                                DateTime lastMod = file.LastWriteTime;
                                BoardBackgroundWorker<object, LayoutResponse> worker = new BoardBackgroundWorker<object, LayoutResponse>();

                                worker.DoWork += (sender, args) =>
                                {
                                    ShellCommands.ExecuteCommandAsync("\"" + pointer.Uri.LocalPath + "\"", Environment.CurrentDirectory);
                                    // Waits 5 s for the external program to open the file, then
                                    // checks every 1.5 s until no handles on it remain. The
                                    // application's windows stay disabled for the whole wait.
                                    Thread.Sleep(5000);
                                    while (BoardClientUtils.HasActiveHandles(new System.IO.FileInfo(pointer.Uri.LocalPath)))
                                    {
                                        Thread.Sleep(1500);
                                    };
                                };
                                worker.RunWorkerCompleted += (sender, args) =>
                                {
                                    foreach (Window win in Application.Current.Windows)
                                    {
                                        win.IsEnabled = true;
                                    }

                                    MouseManager.SetToNull();
                                    
                                    // The cell is reposted only when the file's last write time
                                    // moved. Opening and closing the file without saving changes
                                    // nothing.
                                    if (lastMod != new FileInfo(pointer.Uri.LocalPath).LastWriteTime)
                                    {
                                        //The value has been modified so it should be uploaded again when commit
                                        PostValueToDataEntryEngine(value);
                                    }
                                };
                                // On failure the windows are re-enabled and the cursor reset, but
                                // nothing is posted.
                                worker.RunWorkerFailed += (sender, args) =>
                                {
                                    foreach (Window win in Application.Current.Windows)
                                    {
                                        win.IsEnabled = true;
                                    }

                                    MouseManager.SetToNull();

                                };
                                // Every application window is disabled before the worker starts.
                                // Both completion handlers re-enable them.
                                MouseManager.SetWait();
                                foreach (Window win in Application.Current.Windows)
                                {
                                    win.IsEnabled = false;
                                }
                                worker.RunWorkerAsync();
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each of these three command handlers reads the focused cell from the focused row and
        /// column and passes it to the matching binary method, which checks it again.
        /// </summary>
        private void OnBinaryEditCellCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Grid.View.FocusedRow != null && ((TableView)Grid.View).FocusedColumn != null)
            {
                var value = ((System.Data.DataRowView)Grid.View.FocusedRow).Row[((BoardGridColumn)((TableView)Grid.View).FocusedColumn).PositionInDataTable] as BoardDataViewValue;
              EditBinaryCell(value);
            }
        }

        private void OnBinaryNewCellCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Grid.View.FocusedRow != null && ((TableView)Grid.View).FocusedColumn != null)
            {
                var value = ((System.Data.DataRowView)Grid.View.FocusedRow).Row[((BoardGridColumn)((TableView)Grid.View).FocusedColumn).PositionInDataTable] as BoardDataViewValue;
               NewBinaryCell(value);
            }
        }
        
        /// <summary>
        /// Shared OK handler for the text editor windows. The edited value is stored through its
        /// block's SetUnformattedValue and posted; cancel or a missing block changes nothing.
        /// </summary>
        private void WindowedCellEditorClosed(object sender, DialogCloseEventArgs e)
        {
            var editor = (IDataEntryHelper)e.DialogContent;
            if (editor.OKButton == e.ClickedClosingButton && editor.EditedValue != null && editor.EditedValue.ColumnAttribute != null)
            {
                var block = Layout.CoreLayout.GetBlockByID(editor.EditedValue.ColumnAttribute.BlockID);
                if (block != null)
                {
                    editor.EditedValue.SetUnformattedValue(block, editor.Value);
                    PostValueToDataEntryEngine(editor.EditedValue);
                }
            }
        }

        private void OnBinaryDeleteCellCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Grid.View.FocusedRow != null && ((TableView)Grid.View).FocusedColumn != null)
            {
                var value = ((System.Data.DataRowView)Grid.View.FocusedRow).Row[((BoardGridColumn)((TableView)Grid.View).FocusedColumn).PositionInDataTable] as BoardDataViewValue;
                DeleteBinaryCell(value);
            }
        }

        /// <summary>
        /// Returns the row for the next grid row handle.
        /// </summary>
        public System.Data.DataRowView GetNextRow(int row)
        {
            return (System.Data.DataRowView)Grid.GetRow(row + 1);
        }

        #region DataGrid

        /// <summary>
        /// Clears everything the previous render left: source, column event hooks, filters, sorting
        /// and grouping. Group auto-expansion is set from CollapseGrouping, and every engine change
        /// is discarded. Callers wrap it in BeginDataUpdate so the grid does not redraw between
        /// steps.
        /// </summary>
        private void ResetGrid()
        {
            Grid.AllowLiveDataShaping = false;
            Grid.ItemsSource = null;
            PurgeEventsFromColumns();
            Grid.FilterString = null;
            Grid.ClearMRUFilter();
            Grid.ClearSorting();
            Grid.ClearGrouping();
            Grid.CollapseAllGroups();
            Grid.AutoExpandAllGroups = !Layout.CoreLayout.CollapseGrouping;
            // A rebuild discards pending edits, locks and simulated cells held by the engine.
            _dataEntryEngine.Reset(ResetMode.ClearAll);   
            ((TableView)Grid.View).HeaderPanelMinHeight = 30;    
        }

        /// <summary>
        /// Finds the grid's DataPresenter in the visual tree once and treats it as the scroll
        /// surface. Returns without setting anything while the tree has no presenter yet.
        /// </summary>
        private void InitScrollviewer()
        {
            if (_innerScrollViewer == null)
            {
                var encumerator = new VisualTreeEnumerator(Grid.View);
                while (encumerator.MoveNext())
                {
                    if (encumerator.Current is DataPresenter)
                    {
                        _innerScrollViewer = encumerator.Current as System.Windows.Controls.Primitives.IScrollInfo;
                        _innerScrollViewer.ScrollOwner.ScrollChanged += Grid_ScrollChanged;
                        // With deferred scrolling, dragging a scrollbar thumb updates the content
                        // only on release. After that, any offsets received from a linked view are
                        // applied.
                        _innerScrollViewer.ScrollOwner.IsDeferredScrollingEnabled = true;
                        _innerScrollViewer.ScrollOwner.ScrollToVerticalOffset(m_VOffset);
                        _innerScrollViewer.ScrollOwner.ScrollToHorizontalOffset(m_HOffset);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Broadcasts this grid's own scroll changes to linked views. Events bubbling from nested
        /// scroll viewers and zero-change events are ignored.
        /// </summary>
        void Grid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_innerScrollViewer.ScrollOwner == e.OriginalSource)
            {
                if (e.HorizontalChange != 0 || e.VerticalChange != 0)
                {
                    Messenger.Default.Send(new ScrollDXMessage(ID, Layout.CoreLayout.ByRowIdx, Layout.CoreLayout.ByColIdx, e.HorizontalOffset, e.VerticalOffset, _innerScrollViewer.ScrollOwner.ComputedVerticalScrollBarVisibility));
                }
            }
        }

        private void PurgeEventsFromColumns()
        {
            foreach (BoardGridColumn gc in Grid.Columns)
            {
                DXColumnMapper.PurgeEventsFromColumn(gc);
            }
        }

        /// <summary>
        /// One-shot: the handler removes itself before retrying the render that DisplayLayoutResult
        /// put off.
        /// </summary>
        private void DXGridControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= DXGridControl_Loaded;
            DisplayLayoutResult();
        }

        /// <summary>
        /// Rebuilds the grid from Layout and Result. The rebuild is put off until Loaded when the
        /// scroll surface does not exist yet; outside printing the current offsets are saved. Sort
        /// and filter hooks are detached while ResetGrid and DXColumnMapper produce the new table,
        /// columns, groups and summaries, and everything is reattached and published in finally.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            if (Layout == null || Result == null) return;
            InitScrollviewer();

            if (!IsPrinting)
            {
                
                // Outside printing, a missing scroll viewer means the grid is not in the visual
                // tree yet, so the whole rebuild is retried once on Loaded.
                if (_innerScrollViewer == null)
                {
                    Loaded += DXGridControl_Loaded;
                    return;
                }
                _verticalScroll = _innerScrollViewer.VerticalOffset;
                _horizontalScroll = _innerScrollViewer.HorizontalOffset;;

            }
            var dxView = (TableView)Grid.View;
            DataViewPropertiesStruct = new DataViewPropertiesStruct(DataViewConfigurationProperties);

            PerformanceReport = new PerformanceReport(DataViewConfigurationProperties);
            InitializeRowFormatterSettings();
            
            // When the screen has no filters, an empty ClientFilters is used.
            LastLayoutAnalysis = GetLastLayoutAnalysis(CurrentScreenFilters ?? new ClientFilters());

            // Both hooks are removed so the grid does not call them against a half-built table.
            // Sort comes back in finally, and the filter comes back only if an option needs it.
            Grid.CustomColumnSort -= Grid_CustomColumnSort;
            Grid.CustomRowFilter -= Grid_CustomRowFilter;
            //BLOCK FOR PERFORMANCE YOU WOULD NOT BELIEVE!!!
            Grid.BeginDataUpdate();
            Grid.GroupSummary.BeginUpdate();
            ResetGrid();
            // Suppresses TableView_ValidateRow until the IsLayoutRendered setter clears the flag.
            IsResizingColumns = true;

            var summaryItems = new List<GridSummaryItem>();
            // Whether a new item row is allowed. It shapes the parsed columns and the
            // NewItemRowPosition.
            var b = DXUtils.AllowAddNewRow(Layout, Result, DataViewConfigurationProperties, LastLayoutAnalysis);

            try
            {
                // The row filter costs a call per row, so it is attached only when flattening,
                // grand-total-only display, or unbalanced hierarchies with down totals need it.
                if (DataViewConfigurationProperties.FlattenGroups
                    || DataViewConfigurationProperties.ShowOnlyGrandTotal
                    || (DataViewConfigurationProperties.UnbalancedHierarchies && Layout.CoreLayout.DownTotal)
                )
                {
                    Grid.CustomRowFilter += Grid_CustomRowFilter;
                }

                var parsedLayout = DXColumnMapper.ParseLayoutResponse(this, DataViewConfigurationProperties, _stylesAndTemplates, PerformanceReport, b, Grid.View.AllowSorting, _showToolTipOnFormulasIn);
                Table = parsedLayout.Table;

                dxView.ShowVerticalLines = parsedLayout.LayoutBorderType == BorderType.VerticalOnly;
                dxView.NewItemRowPosition = b ? NewItemRowPosition.Top : NewItemRowPosition.None;
                dxView.ShowColumnHeaders = !DataViewConfigurationProperties.HideHeader;
                dxView.AllowResizing = DataViewConfigurationProperties.AllowColumnResize;
                dxView.VerticalScrollbarVisibility = DataViewConfigurationProperties.HideScrollBars ? ScrollBarVisibility.Hidden : ScrollBarVisibility.Auto;
                dxView.HorizontalScrollbarVisibility = DataViewConfigurationProperties.HideScrollBars ? ScrollBarVisibility.Hidden : ScrollBarVisibility.Auto;
                RefreshDrillIcon();

                // Columns, grouping and source are applied inside the BeginDataUpdate block, so
                // the grid processes them together at EndDataUpdate.
                Grid.Columns.Assign(parsedLayout.Columns);
                summaryItems = parsedLayout.GroupSummaries;

                Grid.GroupSummary.Clear();
                foreach (var column in parsedLayout.GroupColumns)
                {
                    Grid.GroupBy(column);
                }
                // A phantom row, when the table builder made one, is removed before binding.
                if (Table.CreatedPhantomRow) ((System.Data.DataTable)Table).Rows.Clear();
                Grid.ItemsSource = Table;
                Grid.Visibility = Visibility.Visible;
            }
            catch (Exception)
            {
                // Any failure while building hides the grid instead of showing partial columns.
                // The finally block still restores the grid's update state.
                Grid.Visibility = Visibility.Hidden;
            }
            finally
            {
                // Ends the first summary update, then applies the collected summaries in a second
                // one; on failure the list is empty and the group summaries are simply cleared.
                Grid.GroupSummary.EndUpdate();
                Grid.GroupSummary.BeginUpdate();
                Grid.GroupSummary.Assign(summaryItems);
                Grid.GroupSummary.EndUpdate();
                Grid.EndDataUpdate();
                NotifyPropertyChanged("SaveAndUndoVisibility");
                NotifyPropertyChanged("LockIconsVisibility");
                Grid.CustomColumnSort += Grid_CustomColumnSort;
                // Handles saved before this rebuild no longer match its group rows, so the set is
                // emptied.
                _notDefaultExpandedGroups.Clear();
            }
        }

        /// <summary>
        /// Procedure drill-downs get their own indicator template. The indicator is 32 wide for
        /// horizontal master layouts and 16 otherwise.
        /// </summary>
        protected void RefreshDrillIcon()
        {
            var dxView = (TableView)Grid.View;
            dxView.RowIndicatorContentTemplate = NextLevelDrillDownAction is ProcedureDrillDownAction ? _stylesAndTemplates.ProceduresRowIndicatorTemplate : _stylesAndTemplates.DrilldownRowIndicatorTemplate;
            dxView.IndicatorWidth = IsMasterLayout && Layout.CoreLayout.Align != AlignDirection.V ? 32 : 16;
        }

        /// <summary>
        /// The layout-rendered signal is where saved offsets and the focused cell are put back.
        /// Scroll positions of 0 are not restored, because 0 is the starting offset anyway.
        /// </summary>
        public override bool IsLayoutRendered
        {
            get
            {
                return base.IsLayoutRendered;
            }
            set
            {
                base.IsLayoutRendered = value;
                if (value)
                {
                    // Each saved offset is applied once and then zeroed, so a later render does
                    // not jump back.
                    if (_horizontalScroll > 0)
                    {
                        _innerScrollViewer.SetHorizontalOffset(_horizontalScroll);
                        _horizontalScroll = 0;
                    }
                    if (_verticalScroll > 0)
                    {
                        _innerScrollViewer.SetVerticalOffset(_verticalScroll);
                        _verticalScroll = 0;
                    }

                    RestoreSelectedCell();
                }
                IsResizingColumns = false;
            }
        }
        /// <summary>
        /// Selects and focuses the saved cell by matching PositionInDataTable against the new
        /// columns, then gives the view keyboard focus. A column that no longer exists leaves the
        /// saved values in place for a later attempt.
        /// </summary>
        private void RestoreSelectedCell()
        {
            if (_activeCellRow > -1 && _activeCellColumn > -1)
            {
                var colToSelect = Grid.Columns.Cast<BoardGridColumn>().FirstOrDefault(x => x.PositionInDataTable == _activeCellColumn);
                if (colToSelect != null)
                {
                    var tableView = ((TableView)Grid.View);
                    tableView.SelectCell(_activeCellRow, colToSelect);
                    tableView.FocusedColumn = colToSelect;
                    tableView.FocusedRowHandle = _activeCellRow;
                    Keyboard.Focus(Grid.View);
                    _activeCellRow = -1;
                    _activeCellColumn = -1;//this has to happen only once
                }
            }
        }

        /// <summary>
        /// Records the focused cell and every group row whose expansion differs from the layout's
        /// default. Example: with CollapseGrouping on, only expanded groups are stored; with it
        /// off, only collapsed ones.
        /// </summary>
        protected void SaveGroupsAndCurrentSelectedCell()
        {
            var dxView = (TableView)Grid.View;
            _activeCellRow = dxView.FocusedRowHandle;
            if (dxView.FocusedColumn != null) _activeCellColumn = ((BoardGridColumn)dxView.FocusedColumn).PositionInDataTable;

            _notDefaultExpandedGroups.Clear();
            var groupRownIdxs = new HashSet<int>();
            DXGridSelector.GetGroupRowHandles(Grid, groupRownIdxs);

            foreach (var idx in groupRownIdxs)
            {
#pragma warning disable 612,618
                if (Layout.CoreLayout.CollapseGrouping && Grid.IsGroupRowExpanded(idx))
                    _notDefaultExpandedGroups.Add(idx); //Expanded when by default alwaysCollapsed
                else
                    if (!Layout.CoreLayout.CollapseGrouping && !Grid.IsGroupRowExpanded(idx))
                        _notDefaultExpandedGroups.Add(idx); //Collapsed when by default alwaysExpanded
#pragma warning restore 612,618
            }
        }

        /// <summary>
        /// DXUtils builds the settings from the current ones. DefaultRowFormat is then cleared, so
        /// only explicit row formats apply.
        /// </summary>
        public virtual void InitializeRowFormatterSettings()
        {
            RowFormatterSettings = DXUtils.GetRowFormatter(Layout, DataViewConfigurationProperties, RowFormatterSettings);
            RowFormatterSettings.DefaultRowFormat = null;
        }

        /// <summary>
        /// Computes a group summary object when summarising starts. Header position 1 also
        /// re-applies saved non-default expansion. Without down totals the summary is blank;
        /// otherwise it takes the group's total cell and, when alerts apply, counts the Item rows
        /// per alert brush.
        /// </summary>
        private void Grid_CustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (e.IsGroupSummary && e.SummaryProcess == CustomSummaryProcess.Start)
            {
                var themeRow = (System.Data.DataRowView)Grid.GetRow(e.GroupRowHandle);
                // Each summary item's Tag holds the column position of its cell in the row;
                // DXColumnMapper sets it.
                var headerPosition = (int)((GridSummaryItem)e.Item).Tag;

                //Collapse should be executed here
                if (headerPosition == 1)
                {
                    // Groups stored in _notDefaultExpandedGroups are flipped away from the
                    // default: expanded when the layout collapses by default, collapsed otherwise.
                    if (_notDefaultExpandedGroups.Contains(e.GroupRowHandle))
                    {
                        if (Layout.CoreLayout.CollapseGrouping)
                        {
                            Grid.ExpandGroupRow(e.GroupRowHandle);
                        }
                        else
                        {

                            Grid.CollapseGroupRow(e.GroupRowHandle);
                        }
                    }
                }

                var dxSummary = new DXSummary();
                // Without down totals there is no total row to show, so an empty value is used.
                if (!Layout.CoreLayout.DownTotal)
                {
                    dxSummary.Value = new BoardDataViewValue { FormattedValue = string.Empty, Owner = this };
                }
                else
                {
                    var themeRowValue = (BoardDataViewValue)themeRow[headerPosition];
                    if (themeRowValue.RowAttribute != null && Layout.CoreLayout.Align == AlignDirection.H && themeRowValue.ColumnAttribute != null)
                    {
                        var blockAlert = Layout.CoreLayout.Blocks[themeRowValue.ColumnAttribute.BlockID];

                        if (blockAlert.AlertType != AlertTypeEnum.None && !DataViewPropertiesStruct.DISABLEGROUPBYALERTS)
                        {
                            dxSummary.FirstAlert = blockAlert.FirstAlert;
                        }
                        // When the group row is itself a Total or GrandTotal, its own cell is the
                        // summary.
                        if (themeRowValue.RowAttribute.LTVGtype == LTVGenum.Total || themeRowValue.RowAttribute.LTVGtype == LTVGenum.GrandTotal)
                        {
                            dxSummary.Value = themeRowValue;
                        }
                        else
                        {
                            // Walks back from the group row to the Value row that opens this group
                            // at its level, with the entity taken from ByRowIdx at GroupLevel.
                            var entityIdx = Layout.CoreLayout.ByRowIdx[e.GroupLevel];
                            var idx = themeRowValue.RowPosition;
                            for (; idx > 0; idx--)
                            {
                                if (Result.SpreadRowAttributes[idx].LTVGtype == LTVGenum.Value && Result.SpreadRowAttributes[idx].EntityIdx == entityIdx)
                                {
                                    break;
                                }
                            }

                            // Scans forward from that Value row. Every Item row adds to the alert
                            // counts; the scan ends at this entity's Total row or at a GrandTotal
                            // row, and that row's cell becomes the summary value.
                            for (int i = idx; i < Result.SpreadRowAttributes.Length; i++)
                            {
                                SpreadRowAttribute rowAttribute = Result.SpreadRowAttributes[i];
                                if (rowAttribute.LTVGtype == LTVGenum.Item && !DataViewPropertiesStruct.DISABLEGROUPBYALERTS)
                                {
                                    if (blockAlert.AlertType != AlertTypeEnum.None)
                                    {
                                        // The alert weight is the raw result value. When the block
                                        // is alerted by another block, that block's original value
                                        // in the same row is used, with empty text read as "0".
                                        object resultVal = ((object[,])Result.Values)[i, ((BoardDataViewValue)themeRow[headerPosition]).ColumnPosition] ?? string.Empty;

                                        if (Layout.CoreLayout.Blocks.ContainsKey(blockAlert.AlertByBlockID))
                                        {
                                            var cellBasedOn = Table.FindCellBasedOnBlockID((BoardDataViewValue)Table.GetDataRowFromCoordinates(i)[headerPosition], blockAlert.AlertByBlockID);
                                            resultVal = cellBasedOn.OriginalValue.ToString() == string.Empty ? "0" : cellBasedOn.OriginalValue.ToString();
                                        }

                                        double weight;
                                        // Counts Item rows per alert brush. Example: weights 5, 80
                                        // and 90 that map to red, green and green give InnerValues
                                        // {red:1, green:2}.
                                        if ((resultVal.ToString() == string.Empty ? "0" : resultVal.ToString()).BoardTryParseNumber(out weight))
                                        {
                                            var color = AlertUtils.GetBrushBasedOnValue(blockAlert.FirstAlert, weight);
                                            if (!dxSummary.InnerValues.ContainsKey(color))
                                            {
                                                dxSummary.InnerValues.Add(color, 1);
                                            }
                                            else
                                            {
                                                var val = dxSummary.InnerValues[color];
                                                dxSummary.InnerValues[color] = ++val;
                                            }
                                        }
                                    }
                                }
                                else if (rowAttribute.LTVGtype == LTVGenum.Total && rowAttribute.EntityIdx == entityIdx)
                                {
                                    dxSummary.Value = Table.GetDataRowFromCoordinates(i)[headerPosition] as BoardDataViewValue;
                                    break;
                                }
                                else if (rowAttribute.LTVGtype == LTVGenum.GrandTotal)
                                {
                                    dxSummary.Value = Table.GetDataRowFromCoordinates(i)[headerPosition] as BoardDataViewValue;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Marking the value ready makes the grid use it without further calculation.
                e.TotalValue = dxSummary;
                e.TotalValueReady = true;
            }
        }

        /// <summary>
        /// Vertical layouts copy the resized column's width to the other propagatable columns.
        /// Horizontal layouts re-apply stored widths per block. The resized column keeps focus, and
        /// the resizing flag ends here.
        /// </summary>
        public void RefreshColumnWidths(BoardGridColumn source)
        {
            foreach (BoardGridColumn gc in Grid.Columns)
            {
                if (Layout.CoreLayout.Align == AlignDirection.V)
                {
                    if (IsColumnToBeResized(source, gc, Grid.Columns.Count))
                    {
                        gc.Width = source.ActualWidth;
                    }
                }
                else
                {
                if (DataViewConfigurationProperties.ColumnsWidths.Contains(gc.BlockID) && gc.Width != DataViewConfigurationProperties.ColumnsWidths[gc.BlockID])
                    gc.Width = DataViewConfigurationProperties.ColumnsWidths[gc.BlockID];
                }
            }
            if(source != null) ((TableView)Grid.View).FocusedColumn = source;
            IsResizingColumns = false;
        }

        /// <summary>
        /// Only when propagation is enabled, and never the first column, the last column, the
        /// source column, or when the source is the first column. Example: with 5 columns and
        /// source 2, columns 1 and 3 are resized.
        /// </summary>
        private bool IsColumnToBeResized(BoardGridColumn source, BoardGridColumn gc, int colCount)
        {
            return DataViewConfigurationProperties.VerticalAlignColumnWidthPropagate && source.PositionInDataTable != gc.PositionInDataTable && gc.PositionInDataTable < colCount - 1 && gc.PositionInDataTable != 0 && source.PositionInDataTable != 0;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public DataViewControl PrintingGrid { get { return DXUtils.GetDataViewControlToPrint(OwnerScreen, Layout as DataViewLayout, Result, DataViewConfigurationProperties); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public System.Data.DataTable PrintingTable
        {
            // Builds a plain table for printing with the RTF builder matching the alignment, then
            // removes the columns of hidden blocks, judged by the cell in row 0.
            get
            {
                AbstractDataTableBuilder builder;
                if (Layout.CoreLayout.Align == AlignDirection.H)
                    builder = new RTFDataTableBuilder();
                else
                    builder = new RTFVerticalDataTableBuilder();
                var dataTable = builder.BuildDataStructure(this, Layout.CoreLayout, Result, DataViewConfigurationProperties, RowFormatterSettings, LastLayoutAnalysis);

                var hiddenColumnsToRemove = new List<int>();
                // Indexes are collected from highest to lowest, so each RemoveAt leaves the
                // remaining indexes valid.
                for (var i = dataTable.Columns.Count - 1; i >= 0; i--)
                {
                    if (dataTable.Rows[0][i] != null && ((BoardDataViewValue)dataTable.Rows[0][i]).ColumnAttribute != null && Layout.CoreLayout.Blocks.ContainsKey(((BoardDataViewValue)dataTable.Rows[0][i]).ColumnAttribute.BlockID) && Layout.CoreLayout.Blocks[((BoardDataViewValue)dataTable.Rows[0][i]).ColumnAttribute.BlockID].Hidden)
                    {
                        hiddenColumnsToRemove.Add(i);
                    }
                }
                foreach (int hiddenColumnsToRemoveIndex in hiddenColumnsToRemove)
                {
                    dataTable.Columns.RemoveAt(hiddenColumnsToRemoveIndex);
                }

                return dataTable;
            }
        }

        #endregion
    }

}
