/*
 * Renders a data grid view on an Infragistics XamDataGrid, which each subclass supplies through
 * the abstract Grid property, and routes the user's edits to a data entry engine. DrawGrid is the
 * render path. It saves scroll offsets, picks a horizontal or vertical table builder, analyzes the
 * layout and resets the grid. It then binds the built BoardDataTable and sets up field layouts and
 * the add-new record, RefreshGrid paints tooltips, colors and borders, and a one-shot
 * LayoutUpdated handler restores the scroll position. Edits arrive from edit-mode, keyboard,
 * clipboard, note and binary-cell handlers and go through InputReceived into the lazily created
 * DataEntryEngine, which saves at once in online mode or updates totals otherwise. Fields such as
 * m_Table, m_Builder, m_LastLayoutAnalysis and m_RowFormatterSettings are rebuilt on each draw and
 * read by the refresh, edit and drill code.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using System.Data;
using GalaSoft.MvvmLight.Messaging;
using ViewModelUtils;
using BoardSilverlightSharedStructures;
using System.IO;
using BoardToolbox;
using System.ComponentModel;
using BoardSharedStructures;
using BoardSharedStructures.Security;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardUILibrary;
using BoardUtilities;
using BoardClientLibrary;
using BoardToolbox.Controls;
using BoardServerInterface;
using BoardUtilities.Globalization;
using BoardBaseClasses;
using BoardClientLibrary.ToolboxControls.Dataview;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using BoardToolbox.Controls.DXGrid;
using MoreLinq;
#endregion

namespace BoardToolbox.Controls
{
	public abstract class DataViewAbstractControl : BoardToolboxControlWithLayout, IBoardValueOwner, IDataViewControl, IDataEntryControl, INotifyPropertyChanged, BoardUtilities.IUndoRedo, IDataEntryDataview, BoardUtilities.IBoardToolboxControl, BoardUtilities.INotAdjustAspectRatio, ISimpleDataView, IDataViewOptionsControl, BoardSharedStructures.IToolTipHost, BoardUtilities.IDataEntryEngineHost, BoardUtilities.IATOContainedElement, BoardUtilities.IDataEntryEngineHostAppearance, BoardSilverlightSharedStructures.IBoardDataViewControl, IiOSDataView
	{
		#region Members

        /// <summary>
        /// Set by XamDataGridControl_EditModeEnding when the engine accepted an edited value;
        /// XamDataGridControl_EditModeEnded consumes it, refreshing the grid only when data entry
        /// is not online, and then clears it.
        /// </summary>
        private bool m_NeedsRefresh = false;
		/// <summary>
		/// Builder chosen by DrawGrid from the layout alignment. A null builder means no data view
		/// is currently rendered, and XamDataGridControl_InitializeRecord and InitializeFieldLayout
		/// then do nothing; DisableDataview and Dispose set it back to null.
		/// </summary>
		protected AbstractDataTableBuilder m_Builder;
		/// <summary>
		/// Table bound to the grid through its DefaultView. RefreshGrid, InitializeFieldLayout and
		/// the editability checks read cell values from it; DisableDataview replaces it with an
		/// empty table.
		/// </summary>
		protected BoardDataTable m_Table;

		/// <summary>
		/// Vertical offset waiting to be restored after a redraw. Zero means nothing is pending:
		/// DrawGrid captures the current offset only in that case, and the restore step in
		/// DataViewAbstractControlLayoutUpdated sets it back to zero once it has been applied.
		/// </summary>
		double m_VerticalScroll = 0;
		/// <summary>
		/// Horizontal offset captured on every DrawGrid and applied again after the layout pass
		/// whenever it differs from the grid's current offset.
		/// </summary>
		double m_HorScroll = 0;

		/// <summary>
		/// Backing field of the DataEntryEngine property. Some methods use the field directly
		/// instead of the property; ResetGrid creates the instance through the property during
		/// every draw.
		/// </summary>
		private DataEntryEngine m_DataEntryEngine;
		/// <summary>
		/// Routed commands owned by this control. They are exposed through read-only properties and
		/// bound to their handlers in AttachCommands, so XAML bindings and handlers share the same
		/// instances.
		/// </summary>
		private readonly RoutedCommand m_UseHelperCommand = new RoutedCommand("UseHelperCommand", typeof(DataViewAbstractControl));
		private readonly RoutedCommand m_ConfigureDrillDownCommand = new RoutedCommand("ConfigureDrillDownCommand", typeof(DataViewAbstractControl));
		private readonly RoutedCommand m_UseSuggestedValueCommand = new RoutedCommand("UseSuggestedValueCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_ConfigureDrillProcedureCommand = new RoutedCommand("ConfigureDrillProcedureCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_DrillDownCommand = new RoutedCommand("DrillDownCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_DrillProcedureCommand = new RoutedCommand("DrillProcedureCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_MasterCommand = new RoutedCommand("MasterCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_ButtonInCellClickCommand = new RoutedCommand("ButtonInCellClickCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_BinaryEditCellCommand = new RoutedCommand("BinaryEditCellCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_BinaryNewCellCommand = new RoutedCommand("BinaryNewCellCommand", typeof(DataViewAbstractControl));
        private readonly RoutedCommand m_BinaryDeleteCellCommand = new RoutedCommand("BinaryDeleteCellCommand", typeof(DataViewAbstractControl));
        /// <summary>
        /// Window and ribbon configuration control lists, each built on first access by its
        /// property getter and then cached for the lifetime of the control.
        /// </summary>
        private BoardConfigurationControlCollection _windowConfigurationControls;
		private BoardConfigurationControlCollection _ribbonConfigurationControls;

		/// <summary>
		/// Set by Grid_FieldLayoutInitialized when binding the data source generates a new field
		/// layout. DrawGrid clears it just before binding and skips its own InitializeFieldLayout
		/// call when the event has already done that work.
		/// </summary>
		private bool m_hasNewFieldLayout;
		/// <summary>
		/// Column widths assigned through the ColumnsWidths setter, kept so that
		/// DisplayLayoutResult can write them back into the configuration properties before the
		/// next draw and then clear this field.
		/// </summary>
		private GuidDoubleHashtable m_OldGuidDoubleHashtable;
		/// <summary>
		/// When true, XamDataGridControl_InitializeRecord leaves the child-count suffix off group
		/// row descriptions.
		/// </summary>
		private bool m_Printing;
		/// <summary>
		/// Created on first access by the SortCommand and DeViewCommand getters.
		/// </summary>
		private RoutedCommand sortCommand;
		private RoutedCommand deViewCommand;

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection RibbonConfigurationControls
		{
			// On first access the data view's own configuration controls are added first and the
			// base class controls appended after them; the result is cached and returned unchanged
			// on later calls.
			get
			{
				if (_ribbonConfigurationControls == null)
				{
					_ribbonConfigurationControls = new BoardConfigurationControlCollection();

                    SetConfigurationControls(_ribbonConfigurationControls);
					_ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
				}

				return _ribbonConfigurationControls;
			}
		}

        /// <summary>
        /// Adds the five data view configuration controls in a fixed order; the ribbon and window
        /// lists both call it, so both start with the same entries in the same order.
        /// </summary>
        private static void SetConfigurationControls(ICollection<BoardSharedStructures.BoardBaseClasses.IConfigurationControl> list)
        {
            list.Add(new DataViewConfigurator());
            list.Add(new DataViewOptions());
            list.Add(new DataViewDEOptions());
            list.Add(new FontConfigurationNoColor());
            list.Add(new MasterLayoutConfigurationControl());
        }

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection WindowConfigurationControls
		{
			// Built the same way as the ribbon list but as a separate collection instance, so
			// adding to or removing from one list leaves the other untouched.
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
		/// Row formatter state computed by InitializeRowFormatterSettings before every table build
		/// and passed to the builders, the border logic and the color helpers. LayoutModified
		/// replaces it with a fresh, empty instance.
		/// </summary>
		protected RowFormatterSettings m_RowFormatterSettings;

        /// <summary>
        /// Whether the grid is currently being rendered.
        /// </summary>
        private bool m_Rendering;

        /// <summary>
        /// Re-entrancy guard for LlabelSizeChanged: setting field widths inside that handler raises
        /// further size changes, and those must be ignored until the handler has finished.
        /// </summary>
        private bool m_ResizingField;

        /// <summary>
        /// Per-block analysis computed at the start of each DrawGrid. The editability checks index
        /// it by block ID, so it must belong to the layout that is currently drawn.
        /// </summary>
        private Dictionary<Guid, LayoutBlockParams> m_LastLayoutAnalysis;

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [XmlIgnore()]
        public RowFormatterSettings RowFormatterSettings
        {
            get { return m_RowFormatterSettings; }
        }

        public Dictionary<Guid, LayoutBlockParams> LastLayoutAnalysis
        {
            get { return m_LastLayoutAnalysis; }
        }

        #endregion

        #region Abstract members

        /// <summary>
        /// Implemented by subclasses to configure drilling; OnConfigureDrillProcedureCommand
        /// forwards to this method as well, so both configuration commands end up in the same
        /// handler.
        /// </summary>
        public abstract void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e);

        /// <summary>
        /// Implemented by subclasses; bound to DrillDownCommand in AttachCommands.
        /// </summary>
        public abstract void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e);

        /// <summary>
        /// Implemented by subclasses; bound to DrillProcedureCommand in AttachCommands.
        /// </summary>
        protected abstract void OnDrillProcedureCommand(object sender, ExecutedRoutedEventArgs e);

        /// <summary>
        /// Drill level of this view. CurrentDrillDownAction uses it as the key into
        /// Layout.DrillDownActions, and DrillFromCell passes it plus one as the next level for
        /// every view except DataViewControl, which always passes zero.
        /// </summary>
        public abstract int CurrentDrillLevel
        {
            get;
        }

        #endregion

        #region Constructor

        // Called for deserialization
        protected DataViewAbstractControl()
            : base()
        {
            // The data view resource dictionary is merged first so that the later FindResource
            // calls for label, selector, editor and presenter styles can find their keys.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/BoardToolbox;component/Controls/DataViewResources.xaml") });
            // Assigned through the ConfigurationProperties setter, which also copies Border into
            // HeaderBorder.
            this.ConfigurationProperties = new DataViewConfigurationProperties();
            // Clears m_Rendering when a render completes or fails, which lets LlabelSizeChanged
            // react to header resizes again.
            this.BoardLayoutRenderedOrFailed += new LayoutRenderedHandler(DataViewAbstractControl_BoardLayoutRenderedOrFailed);
			// Font changes are broadcast to every registered control; this handler redraws only
			// when the message carries this control's ID. Dispose removes the registration.
			Messenger.Default.Register<FontChangedMessage>(this, x =>
				{
					// Refresh the dataview grid
					if (x.SenderId == this.ID)
					{
						this.LayoutModified();
						this.DisplayLayoutResult();
					}
				});
        }

        #endregion

        #region Init

        /// <summary>
        /// Called by subclasses to hook the keyboard, field layout and clipboard events of their
        /// Grid; the constructor does not attach these handlers.
        /// </summary>
        protected void InitializeGridEvents()
        {
            Grid.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(Grid_PreviewKeyDown);
            Grid.KeyUp += new System.Windows.Input.KeyEventHandler(XamDataGridControl_KeyUp);
            Grid.FieldLayoutInitialized += new EventHandler<FieldLayoutInitializedEventArgs>(Grid_FieldLayoutInitialized);
            Grid.ClipboardOperationError += new EventHandler<ClipboardOperationErrorEventArgs>(Grid_ClipboardOperationError);
            Grid.ClipboardPasting += new EventHandler<ClipboardPastingEventArgs>(Grid_ClipboardPasting);
        }

        #endregion

        #region Accept

        /// <summary>
        /// Double dispatch: the visitor receives this control as its concrete type.
        /// </summary>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Returns null for every value, so no background brush is overridden.
        /// </summary>
        public Brush GetOverriedBackground(BoardDataViewValue value)
        {
            return null;
        }

        /// <summary>
        /// Returns null for every value, so no foreground brush is overridden.
        /// </summary>
        public Brush GetOverriedForeground(BoardDataViewValue value)
        {
            return null;
        }

        /// <summary>
        /// Delete is swallowed unless a cell is being edited, so it never reaches the grid's own
        /// handling of selected cells or records; inside an editor the key still works on the text.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (Grid.ActiveCell == null || !Grid.ActiveCell.IsInEditMode)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The default layout uses the owner screen's default database, or a null database when the
        /// control has no owner screen.
        /// </summary>
        public override Layout GetDefaultLayout()
        {
            return new DataViewLayout(this.OwnerScreenObj == null ? null : this.OwnerScreenObj.DefaultDatabase);
        }

        /// <summary>
        /// Marks the layout as not rendered and redraws under a wait cursor. Any exception from
        /// DisplayLayoutResult is caught here, and the cursor is reset on every path;
        /// IsLayoutRendered becomes true again in the deferred step of
        /// DataViewAbstractControlLayoutUpdated.
        /// </summary>
        public override void LayoutResult()
        {
            MouseManager.SetWait();
            this.IsRenderFailedMessage = string.Empty;
            this.IsLayoutRendered = false;

            try
            {
                DisplayLayoutResult();
            }
            catch
            {
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        /// <summary>
        /// Rendering has finished or failed, so header resizes may be stored again.
        /// </summary>
        void DataViewAbstractControl_BoardLayoutRenderedOrFailed(IBoardToolboxControlWithLayout control)
        {
            m_Rendering = false;
        }

        /// <summary>
        /// Picks the wrapped or non-wrapped header style from WrapHeaders. The SizeChanged event
        /// setter is added to the shared style only when the style has no EventSetter yet, so
        /// repeated draws do not attach LlabelSizeChanged twice; the style is assigned only when it
        /// differs from the current one.
        /// </summary>
        protected void SelectTheRightLabelPresenterStyle()
        {
            if (Grid != null)
            {
                var targetStyle = this.DataViewConfigurationProperties.WrapHeaders ? (Style)this.FindResource("WrappedLabelPresenter") : (Style)this.FindResource("NoWrapLabelPresenter");

                if (targetStyle != null && Grid.FieldSettings.LabelPresenterStyle != targetStyle)
                {
                    if (targetStyle.Setters.Count(x => x is EventSetter) == 0)
                    {
                        targetStyle.Setters.Add(new EventSetter(LabelPresenter.SizeChangedEvent, new SizeChangedEventHandler(LlabelSizeChanged)));
                    }

                    Grid.FieldSettings.LabelPresenterStyle = targetStyle;
                }
            }
        }

        /// <summary>
        /// Stores a user-resized header width in ColumnsWidths, keyed by the block Guid in the
        /// field's Tag, and applies it to every other field that carries the same Guid. Changes of
        /// two pixels or less, changes during rendering or during a resize already being handled,
        /// and a first sizing from a previous width of zero are all ignored.
        /// </summary>
        private void LlabelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) > 2 && !m_ResizingField && !m_Rendering)
            {
                if (e.PreviousSize.Width > 0)
                {
                    m_ResizingField = true;
                    var label = sender as LabelPresenter;

                    if (label != null && Grid.DefaultFieldLayout != null)
                    {
                        var field = label.Field;
                        // The field's resolved label width is the new width being stored.
                        double width = field.LabelWidthResolved;

                        // Fields without a Guid tag have no entry in ColumnsWidths, so nothing is
                        // stored for them.
                        if (!(field.Tag is Guid))
                        {
                            m_ResizingField = false;

                            return;
                        }

                        var guid = (Guid)field.Tag;

                        // A rounded width equal to the stored one means the event came from
                        // applying a stored width rather than from a drag, so the handler stops
                        // here and no feedback loop starts.
                        if (ColumnsWidths.Contains(guid) && Math.Round(ColumnsWidths[guid]) == Math.Round(width))
                        {
                            m_ResizingField = false;

                            return;
                        }

                        // A Guid seen for the first time is added with the new width before the
                        // checks below.
                        if (!ColumnsWidths.Contains(guid))
                        {
                            ColumnsWidths.Add(guid, width);
                        }

                        // Widths of five or less are not spread to sibling fields; the field is
                        // instead given the width that is stored for its Guid.
                        if (width > 5)
                        {
                            ColumnsWidths[guid] = width;
                            var horOffset = 0.0;

                            foreach (var fld in Grid.DefaultFieldLayout.Fields)
                            {
                                if (fld.Tag is Guid)
                                {
                                    var key = (Guid)fld.Tag;

                                    // Other fields carrying the same block Guid receive the same
                                    // label and cell width as the resized field.
                                    if (key == guid && fld != field)
                                    {
                                        // Growth of that sibling: the stored width minus its
                                        // current resolved cell width, e.g. a stored 120 against a
                                        // resolved 100 gives 20.
                                        var actualWidth = ColumnsWidths[key] - Grid.DefaultFieldLayout.Fields[fld.Index].CellWidthResolved;

                                        fld.Settings.LabelWidth = ColumnsWidths[key];
                                        fld.Settings.CellWidth = ColumnsWidths[key];

                                        // Only siblings to the left of the resized field move the
                                        // content, so only their growth counts toward the
                                        // horizontal offset.
                                        if (!double.IsNaN(actualWidth) && actualWidth != 0 && fld.Index < field.Index)
                                        {
                                            horOffset += actualWidth;
                                        }
                                    }
                                }
                            }

                            if (!double.IsNaN(horOffset) && horOffset != 0)
                            {
                                if (Grid.ScrollInfo != null)
                                {
                                    // Scrolls right by the total growth of the left siblings, e.g.
                                    // two of them growing by 20 each shift the view by 40, so the
                                    // resized column keeps its place on screen.
                                    Grid.ScrollInfo.SetHorizontalOffset(Grid.ScrollInfo.HorizontalOffset + horOffset);
                                }
                            }
                        }
                        else
                        {
                            field.Settings.LabelWidth = ColumnsWidths[guid];
                            field.Settings.CellWidth = ColumnsWidths[guid];
                        }
                    }

                    m_ResizingField = false;
                }
            }
        }

        /// <summary>
        /// Master layouts get the master record selector style and all other layouts the drill-down
        /// selector style; a style is assigned only when the resource is not null.
        /// </summary>
        protected void SelectTheRightRecordSelectorStyle()
        {
            if (this.IsMasterLayout)
            {
                var masterSelector = (Style)this.FindResource("MasterSelector");

                if (masterSelector != null)
                {
                    Grid.FieldLayoutSettings.RecordSelectorStyle = masterSelector;
                }
            }
            else
            {
                var drillDownSelector = (Style)this.FindResource("DrilldownSelector");

                if (drillDownSelector != null)
                {
                    Grid.FieldLayoutSettings.RecordSelectorStyle = drillDownSelector;
                }
            }
        }

		/// <summary>
		/// Returns the DataView as a table that can be printed, built with the RTF builders and without the hidden block columns.
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[XmlIgnore()]
		public DataTable PrintingTable
		{
			// Builds a separate table with the RTF builder that matches the alignment and then
			// removes the columns whose block is hidden. Columns are scanned from last to first,
			// so the collected indexes are in descending order and each removal leaves the indexes
			// still to remove unchanged, e.g. hidden columns 2 and 5 are removed as 5 and then 2.
			get
			{
				AbstractDataTableBuilder table;
				if (Layout.CoreLayout.Align == AlignDirection.Horizontal)
				{
					table = new RTFDataTableBuilder();
				}
				else
				{
					table = new RTFVerticalDataTableBuilder();
				}

				var dt = table.BuildDataStructure(this, this.Layout.CoreLayout, this.Result, this.DataViewConfigurationProperties, m_RowFormatterSettings, LastLayoutAnalysis);
				var toDel = new List<int>();

				for (int i = dt.Columns.Count - 1; i >= 0; i--)
				{
					// The block of a column is read from the ColumnAttribute of the value in the
					// first row.
					if (dt.Rows[0][i] != null && ((BoardDataViewValue)dt.Rows[0][i]).ColumnAttribute != null)
					{
						if (Layout.CoreLayout.Blocks.ContainsKey(((BoardDataViewValue)dt.Rows[0][i]).ColumnAttribute.BlockID))
						{
							var b = Layout.CoreLayout.Blocks[((BoardDataViewValue)dt.Rows[0][i]).ColumnAttribute.BlockID];

							if (b.Hidden)
							{
								toDel.Add(i);
							}
						}
					}
				}

				foreach (var deleteCol in toDel)
				{
					dt.Columns.RemoveAt(deleteCol);
				}

				return dt;
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[XmlIgnore()]
		public DataViewControl PrintingGrid
		{
			get
			{
                // The printable grid is produced by DXUtils from the owner screen, layout, result
                // and configuration properties.
                return DXUtils.GetDataViewControlToPrint(OwnerScreen, Layout as DataViewLayout, Result, this.DataViewConfigurationProperties);
			}
		}

		public IDataViewConfigurationProperties DataViewProperties
		{
			get { return this.DataViewConfigurationProperties; }
		}

		[XmlIgnore]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public GuidDoubleHashtable ColumnsWidths
		{
			// Widths are stored in the configuration properties, keyed by block Guid for block
			// columns or by the synthetic per-field Guid built in InitializeFieldLayout for the
			// others.
			get { return this.DataViewConfigurationProperties.ColumnsWidths; }
			// Besides storing the value, the setter keeps it in m_OldGuidDoubleHashtable so that
			// DisplayLayoutResult applies it again before the next draw.
			set
			{
				this.DataViewConfigurationProperties.ColumnsWidths = value;
				m_OldGuidDoubleHashtable = value;
				NotifyPropertyChanged("ColumnsWidths");
			}
		}

		public BoardDataTable Table
		{
			get { return m_Table; }
		}

        /// <summary>
        /// Add lock, unlock and note to Dataview
        /// </summary>
        public override bool CanUseMultiValueAlert
        {
            // Always true, which enables lock, unlock and notes on this data view.
            get { return true; }
        }

		#endregion

        /// <summary>
        /// True until the first draw and set again by LayoutModified; DrawGrid passes it to
        /// ResetGrid to force a full field layout reset and clears it right after.
        /// </summary>
        private bool m_LayoutModified = true;

        #region Configuration

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public override ControlConfigurationProperties ConfigurationProperties
		{
			get
			{
				return base.ConfigurationProperties;
			}
			// Every assignment copies Border into HeaderBorder when the value is a
			// DataViewConfigurationProperties, so headers always start with the body border color.
			set
			{
				base.ConfigurationProperties = value;
				var props = value as DataViewConfigurationProperties;

				if (props != null)
				{
					props.HeaderBorder = props.Border;
				}

				NotifyPropertyChanged("ConfigurationProperties");
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public DataViewConfigurationProperties DataViewConfigurationProperties
		{
			// Cast of the shared configuration object; a ConfigurationProperties of any other type
			// throws InvalidCastException here.
			get { return (DataViewConfigurationProperties)this.ConfigurationProperties; }
			set
			{
				// The setter of ConfigurationProperties raises its own notification too, so
				// listeners of ConfigurationProperties are notified twice for one assignment.
				this.ConfigurationProperties = value;
				NotifyPropertyChanged("DataViewConfigurationProperties");
				NotifyPropertyChanged("ConfigurationProperties");
			}
		}

		#endregion

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public abstract Infragistics.Windows.DataPresenter.XamDataGrid Grid
		{
			get;
		}

		/// <summary>
		/// Created on first access with this control as its host and cached in m_DataEntryEngine.
		/// </summary>
		protected DataEntryEngine DataEntryEngine
		{
			get
			{
				return m_DataEntryEngine ?? (m_DataEntryEngine = new DataEntryEngine(this));
			}
		}

		/// <summary>
		/// Returns the grid to its default state before every draw and in Dispose. Field layouts
		/// are fully reset when asked or when row headers or text columns wrap; otherwise, with
		/// more than two layouts, only the one at index 1 is removed. A pending add record is
		/// committed, sorts are cleared, editing, adding, deleting, filtering and grouping are
		/// turned off, and the data entry engine gets a full reset, which discards pending changes.
		/// </summary>
		protected void ResetGrid(bool fullResetOfLayouts)
		{
			if (fullResetOfLayouts || this.DataViewConfigurationProperties.WrapRowHeaders || this.DataViewConfigurationProperties.WrapTextColumns)
			{
				Grid.ResetFieldLayouts();
			}
			else if (Grid.FieldLayouts.Count > 2)
			{
				Grid.FieldLayouts.RemoveAt(1);
			}

			Grid.RecordManager.CommitAddRecord();

			if (Grid.DefaultFieldLayout != null)
			{
				Grid.DefaultFieldLayout.SortedFields.Clear();
			}

			// Can not change cells or categories by default.
			Grid.FieldSettings.CellClickAction = CellClickAction.SelectRecord;
			Grid.FieldSettings.AllowGroupBy = false;
			Grid.ScrollingMode = Infragistics.Windows.DataPresenter.ScrollingMode.Immediate;

			Grid.FieldSettings.AllowLabelVirtualization = true;
			Grid.RecordContainerGenerationMode = Infragistics.Windows.Controls.ItemContainerGenerationMode.Recycle;
			Grid.CellContainerGenerationMode = CellContainerGenerationMode.Recycle;
			Grid.FieldLayoutSettings.AutoGenerateFields = true;

			// Grouping
			Grid.GroupByAreaLocation = GroupByAreaLocation.None;

			// Styles
			Grid.Theme = null;
			Grid.FieldLayoutSettings.HighlightAlternateRecords = false;

			//Data Entry
			Grid.FieldLayoutSettings.AllowDelete = false;
			Grid.FieldLayoutSettings.AllowAddNew = false;
			// Without a layout the add-new row is fixed on top; otherwise the layout's
			// InsertRowPosition is translated into the grid's own enum.
			Grid.FieldLayoutSettings.AddNewRecordLocation = Layout == null ? AddNewRecordLocation.OnTopFixed : BoardClientUtils.TranslateToInfragisticsValue(((DataViewLayout)Layout).InsertRowPosition);
			Grid.FieldLayoutSettings.CopyFieldLabelsToClipboard = false;
			Grid.FieldLayoutSettings.AllowClipboardOperations = AllowClipboardOperations.All;
            // Cells start read-only; InitializeFieldLayout then sets AllowEdit per field from
            // CanDoDataEntryOnBlock.
            Grid.FieldSettings.AllowEdit = false;

			//Labels settings
			Grid.FieldSettings.LabelTextWrapping = TextWrapping.Wrap;

			//Fixation
			Grid.FieldLayoutSettings.LabelLocation = LabelLocation.SeparateHeader;
			Grid.FieldLayoutSettings.FixedFieldUIType = FixedFieldUIType.Splitter;
			Grid.FieldSettings.AllowFixing = AllowFieldFixing.Near;

			//Headers alignment
			Grid.FieldLayoutSettings.HeaderPlacement = HeaderPlacement.OnTopOnly;
			Grid.FieldLayoutSettings.HeaderPlacementInGroupBy = HeaderPlacementInGroupBy.OnTopOnly;

			Grid.FieldSettings.AllowResize = true;
			Grid.FieldSettings.AllowRecordFiltering = false;

			// Data Entry
			DataEntryEngine.Reset(ResetMode.FullReset);

			// Summaries appear in group rows and in a fixed area at the bottom;
			// InitializeFieldLayout adds the actual summary definitions.
			Grid.FieldSettings.AllowSummaries = true;
			Grid.FieldSettings.SummaryDisplayArea = SummaryDisplayAreas.InGroupByRecords | SummaryDisplayAreas.BottomFixed;
			Grid.FieldLayoutSettings.GroupBySummaryDisplayMode = GroupBySummaryDisplayMode.SummaryCells;
		}

		/// <summary>
		/// Empty pasted values are turned into a single space before the grid applies them, and the
		/// number of pasted values is stored for Grid_ClipboardOperationError, which counts down
		/// once per failed cell.
		/// </summary>
		protected void Grid_ClipboardPasting(object sender, ClipboardPastingEventArgs e)
		{
			foreach (var cell in e.Values)
			{
				if (cell.Value == null || cell.Value.ToString() == string.Empty)
				{
					cell.Value = " ";
				}
			}

			m_pastingCells = e.Values.Count();
		}

		/// <summary>
		/// Size of the current paste, decremented by each clipboard error; it reaches zero on the
		/// error for the last failing cell, and only then may the error handler refresh the grid.
		/// </summary>
		int m_pastingCells;

		// Data Entry
		protected void Grid_ClipboardOperationError(object sender, ClipboardOperationErrorEventArgs e)
		{
			// The grid's own message box is suppressed; failed cells are handled below without
			// telling the user.
			e.DisplayErrorMessage = false;

			// In case of error during the paste, if one cell works, the batch will failed but we will insert the good cells
			// without notifications to the user (is the same that we do in DXPaste when fail validation)
			m_pastingCells--;

			if (e.Cell == null || e.Exception == null)
			{
				return;
			}

			BoardDataViewValue dc = e.Cell.Value as BoardDataViewValue;
			// Position of the format-error phrase in the exception message. The text between index
			// 7 and this position is used as the cell value, e.g. a phrase starting at 12 yields
			// the five characters from index 7 to 11.
			var validateResult = e.Exception.Message.IndexOf("' is in incorrect format. Please");
			// An empty-value error uses an empty string as the value instead.
			var emptyValue = e.Exception.Message.StartsWith("Value is empty");
			var refreshGrid = false;

			if (dc != null && dc.ColumnAttribute != null)
			{
				// A position above 7 guarantees a substring of positive length.
				if ((validateResult > 7) || emptyValue)
				{
					object value = !emptyValue ? e.Exception.Message.Substring(7, validateResult - 7) : string.Empty;
					var b = Layout.CoreLayout.GetBlockByID(dc.ColumnAttribute.BlockID);

					// The value is applied only when the block exists, the cell passes
					// CellIsEditable with the current analysis and locked totals, and the block
					// has no list-type suggested values.
					if (b != null && DataViewUtils.CellIsEditable(dc, Layout.CoreLayout, CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, b, dc.ColumnAttribute.ColumnType, false), false, LastLayoutAnalysis, Table, m_DataEntryEngine.HasLockedTotals(b.ID)) && CanStartEditOnChoose())
					{
						// Convert first the numeric before sending a format exception
						double num;

						// Number columns receive the parsed double; text that does not parse is
						// kept as a string.
						if (dc.ColumnAttribute.ColumnType == ColumnTypeEnum.Number && value.ToString().BoardTryParseNumber(out num))
						{
							value = num;
						}

						dc.SetUnformattedValue(b, value);

						// An accepted value in non-online mode leads to a full refresh only when
						// the pasting counter has reached zero, so a batch of failed cells redraws
						// once instead of once per cell.
						if (InputReceived(dc))
						{
							if (!this.OnlineDataEntryAllowed() && this.m_pastingCells == 0)
							{
								refreshGrid = true;
							}
						}
					}
				}
			}

			if (refreshGrid)
			{
				this.RefreshGrid(true, true, true);
			}
		}

		/// <summary>
		/// Locks each selected cell that has row and column attributes, first redirecting algorithm
		/// cells to the cell they point to through GetRealValue. Plain value cells are simply
		/// marked as locked; total cells are locked only when the engine allows it, and then both
		/// the target and the clicked cell show the locked message. Label cells are never locked.
		/// </summary>
		protected virtual void LockClick(object sender, ExecuteRoutedEventArgs e)
		{
            // Lock the cells
            foreach (var value in from cell in Grid.SelectedItems.Cells.Cast<Cell>().Select(cell => cell.Value).OfType<BoardDataViewValue>()
                               where cell.ColumnAttribute != null && cell.RowAttribute != null
                               select cell
                       )
            {
                var realValue = GetRealValue(value);
                if (realValue.ColumnAttribute.LTVGtype == LTVGenum.Value && realValue.RowAttribute.LTVGtype == LTVGenum.Value)
                {
                   // Lock not total cell
                    realValue.IsLockedByUser = true;
                }
                // Lock all the total cells that are not already locked
                else if (realValue.ColumnAttribute.LTVGtype != LTVGenum.Label &&
                    realValue.RowAttribute.LTVGtype != LTVGenum.Label &&
                    m_DataEntryEngine.CanLockUnlockTotal(realValue, true))
                {
                    realValue.IsLockedByUser = true;

                    //Set the message in the value in the screen-
                    realValue.ValidationErrorMessage = Localize.Me("This total is locked");

                    //Set the message in the clicked value
                    value.ValidationErrorMessage = Localize.Me("This total is locked");
                }
            }
            // Repaints backgrounds and borders only, leaving text colors as they are.
            RefreshGrid(false, true, true);
		}

        /// <summary>
        /// For a cell of an algorithm block, reads the text before the first '=' of
        /// ReverseAlgorithm as a block letter and returns the table cell of that block in the same
        /// place. When the block is not an algorithm, there is no '=' or any lookup fails, the
        /// value itself is returned.
        /// </summary>
        private BoardDataViewValue GetRealValue(BoardDataViewValue value)
        {
            var finalVal = value;

            //This is an algorithm block
            if (Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as AlgorithmBlock != null)
            {
                var oneVar = (AlgorithmBlock)Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);

                var firstEqual = oneVar.ReverseAlgorithm.IndexOf('=');

                // firstEqual must be above zero, so a formula that starts with '=' or has no '='
                // keeps the original value.
                if (firstEqual > 0)
                {
                    var firstVar = oneVar.ReverseAlgorithm.Substring(0, firstEqual);

                    var pointedVar = Layout.CoreLayout.GetBlockByLetter(firstVar);

                    if (pointedVar != null)
                    {
                        // This value is a sum
                        var downCell = m_Table.FindCellBasedOnBlockID(value, pointedVar.ID);

                        // I will lock the original total not the sum
                        if (downCell != null && downCell.ColumnAttribute != null)
                        {
                            finalVal = downCell;
                        }
                    }
                }
            }
            return finalVal;
        }

		/// <summary>
		/// Reverse of LockClick: clears the user lock on each selected cell. For total cells it
		/// also removes the locked messages and, when the total was locked before, lowers the
		/// engine's row or column total count for its block by one.
		/// </summary>
		protected virtual void UnlockClick(object sender, ExecuteRoutedEventArgs e)
		{
			foreach (BoardDataViewValue value in from cell in Grid.SelectedItems.Cells.Cast<Cell>().Select(cell => cell.Value).OfType<BoardDataViewValue>()
							   where cell.ColumnAttribute != null && cell.RowAttribute != null
							   select cell)
			{
                var realValue = GetRealValue(value);
				if (realValue.ColumnAttribute.LTVGtype == LTVGenum.Value && realValue.RowAttribute.LTVGtype == LTVGenum.Value)
				{
					realValue.IsLockedByUser = false;
				}
				else if (realValue.ColumnAttribute.LTVGtype != LTVGenum.Label && realValue.RowAttribute.LTVGtype != LTVGenum.Label && m_DataEntryEngine.CanLockUnlockTotal(realValue, false))
				{
                    // Read before the lock is cleared so the count adjustment below depends on the
                    // state prior to unlocking.
                    var isLocked = realValue.IsLocked;
                    
					realValue.IsLockedByUser = false;

					//Set the message in the value in the screen-
					realValue.ValidationErrorMessage = null;
					value.ValidationErrorMessage = null;

                    // Refresh the totals
                    if (isLocked)
                    {
                        // Row totals are checked first, so a cell that is a total on both axes
                        // only adjusts the row count.
                        if (realValue.RowAttribute.LTVGtype == LTVGenum.Value_Total || realValue.RowAttribute.LTVGtype == LTVGenum.Total)
                        {
                            m_DataEntryEngine.AddValueToRowTotals(realValue.ColumnAttribute.BlockID, -1);
                        }
                        else if (realValue.ColumnAttribute.LTVGtype == LTVGenum.Value_Total || realValue.ColumnAttribute.LTVGtype == LTVGenum.Total)
                        {
                            m_DataEntryEngine.AddValueToColTotals(realValue.ColumnAttribute.BlockID, -1);
                        }
                    }
				}
			}
            RefreshGrid(false, true, true);
		}

		#region Layout Rendering

		/// <summary>
		/// Forces the next DrawGrid to fully reset the field layouts and drops the cached row
		/// formatter settings, so InitializeRowFormatterSettings starts from an empty instance.
		/// </summary>
		public override void LayoutModified()
		{
			base.LayoutModified();
			m_LayoutModified = true;
            m_RowFormatterSettings = new RowFormatterSettings();
		}

        /// <summary>
        /// Any widths assigned through ColumnsWidths are written back once, before drawing, and
        /// then forgotten.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
			if (m_OldGuidDoubleHashtable != null)
			{
				this.DataViewConfigurationProperties.ColumnsWidths = m_OldGuidDoubleHashtable;
				m_OldGuidDoubleHashtable = null;
			}

			// False means the layout's CollapseGrouping setting is honored.
			DrawGrid(false);
        }

        /// <summary>
        /// The grid is emptied and disabled before the base class handles the failure.
        /// </summary>
        protected override void LayoutFailedReceived()
        {
            this.DisableDataview();
            base.LayoutFailedReceived();
        }

		/// <summary>
		/// Main render path; it does nothing without both a layout and a result. m_Rendering stays
		/// true until the rendered-or-failed event fires. The finally block always ends the grid's
		/// init batch, runs a full refresh, expands or collapses groups and widens the control by
		/// one pixel to force a layout pass, so even a failed build ends with an empty, disabled
		/// grid.
		/// </summary>
		protected void DrawGrid(bool ignoreCollapse)
		{
			if (this.Layout == null || this.Result == null)
			{
				return;
			}

			m_Rendering = true;

			// calculate setting we use when creating the table		
			this.InitializeRowFormatterSettings();

			// Create the DataTable and fill it with the formatted dataview values,
			// in this process, the editingsemantics is created as well and 'added' to the dataview.

			try
			{
				if (Grid.ScrollInfo != null)
				{
					// A vertical offset that is already pending, saved by SaveDataEntry or an
					// earlier draw, is kept rather than overwritten.
					if (m_VerticalScroll == 0)
					{
						m_VerticalScroll = Grid.ScrollInfo.VerticalOffset;
					}

					m_HorScroll = Grid.ScrollInfo.HorizontalOffset;
				}

				// BeginInit batches all grid changes until the EndInit in the finally block.
				Grid.BeginInit();

				if (this.Layout.CoreLayout.Align == AlignDirection.Horizontal)
				{
					m_Builder = new DefaultDataTableBuilder();
				}
				else
				{
					m_Builder = new DefaultVerticalDataTableBuilder();
				}

				// Uses the screen's filters when the owner screen still exists in the context, and
				// an empty filter set otherwise.
				m_LastLayoutAnalysis = GetLastLayoutAnalysis(BoardContext.Current.DoesTheScreenExist(this.OwnerScreen) ? this.CurrentScreenFilters : new ClientFilters());

				// Full reset after a layout change, partial reset otherwise; the flag is cleared
				// so later redraws of the same layout keep their field layouts.
				ResetGrid(m_LayoutModified);
				m_LayoutModified = false;

				SelectTheRightLabelPresenterStyle();
				SelectTheRightRecordSelectorStyle();

				// Decided before the build because the builder receives it and may add a phantom
				// row for the add-new record.
				bool allowAddNewRow = AllowAddNewRow();

				Grid.FieldLayoutSettings.AllowAddNew = allowAddNewRow;
				m_Table = m_Builder.BuildDataStructure(this, Layout.CoreLayout, Result, this.DataViewConfigurationProperties, m_RowFormatterSettings, LastLayoutAnalysis, allowAddNewRow, true, new PerformanceReport(this.DataViewConfigurationProperties));

				IsEnabled = true;
				// Cleared just before binding, so it is true afterwards only if binding raised
				// FieldLayoutInitialized.
				m_hasNewFieldLayout = false;

				// Binding the view can raise FieldLayoutInitialized, which calls
				// InitializeFieldLayout and sets m_hasNewFieldLayout.
				Grid.DataSource = m_Table.DefaultView;
				// The phantom row created by the builder is removed once the table is bound.
				if (m_Table.CreatedPhantomRow)
				{
					m_Table.Rows.Clear();
				}

				this.IsRenderFailedMessage = null;

				if (Grid.DefaultFieldLayout != null)
				{
					// InitializeFieldLayout runs here only when binding did not already run it for
					// a new field layout.
					if (!m_hasNewFieldLayout)
					{
						InitializeFieldLayout(Grid.DefaultFieldLayout);
					}

					// Fills the add-new record with fresh NewRowValue cells.
					InitializeAddRecord(Grid.DefaultFieldLayout);
				}
			}
			catch
			{
                // Any failure in the build leaves a localized message and an empty, disabled grid.
                this.IsRenderFailedMessage = Localize.Me("An error occurred while rendering the Data View.");
				this.DisableDataview();
			}
			finally
			{
				Grid.EndInit();
				RefreshGrid(true, true, true);

				// Groups are collapsed only when the layout asks for it and the caller did not ask
				// to ignore that; in every other case they are all expanded.
				if (Layout.CoreLayout.CollapseGrouping == true && ignoreCollapse == false)
				{
					ChangeIsExpandedOnAllGroups(false);
				}
				else
				{
					ChangeIsExpandedOnAllGroups(true);
				}

				// The handler removes itself and takes the extra pixel back, so the width change
				// forces exactly one more layout pass, after which the scroll offsets are
				// restored.
				LayoutUpdated += new EventHandler(DataViewAbstractControlLayoutUpdated);
				Width = Width + 1;
				UpdateLayout();
			}
		}

		/// <summary>
		/// Runs once per DrawGrid. The scroll restore is posted at Background priority so it runs
		/// after the grid has laid out the new records; the vertical offset is applied only when
		/// positive and then cleared, the horizontal one whenever it differs. Only then is the
		/// layout marked as rendered.
		/// </summary>
		private void DataViewAbstractControlLayoutUpdated(object sender, EventArgs e)
		{
			LayoutUpdated -= new EventHandler(DataViewAbstractControlLayoutUpdated);
			Width = Width - 1;

			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(() => {
                if (Grid.ScrollInfo != null)
                {
                    if (m_VerticalScroll > 0)
                    {
                        Grid.ScrollInfo.SetVerticalOffset(m_VerticalScroll);
                        m_VerticalScroll = 0;
                    }

                    if (m_HorScroll != Grid.ScrollInfo.HorizontalOffset)
                    {
                        Grid.ScrollInfo.SetHorizontalOffset(m_HorScroll);
                    }
                }

                this.IsLayoutRendered = true;
            }));
        }

        /// <summary>
        /// Decides which entity row formatter applies and loads it into m_RowFormatterSettings.
        /// Without a selected formatter, and unless disabled, it falls back to the default
        /// formatter of the last row entity and then of the last column entity; the column one wins
        /// when both exist because it is checked second. A formatter whose entity is on neither
        /// axis is cleared from the layout.
        /// </summary>
        public virtual void InitializeRowFormatterSettings()
        {
            if (this.m_RowFormatterSettings == null)
            {
                this.m_RowFormatterSettings = new RowFormatterSettings();
            }

            var dd = BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName);

            // Without a layout or data dictionary the settings are reset to an empty instance.
            if (this.Layout == null || dd == null)
            {
                this.m_RowFormatterSettings = new RowFormatterSettings();

                return;
            }

            var selRowFmtrs = ((DataViewLayout)this.Layout).GetEntityBasedRowFormatter(dd);

            // In case we don't have to anchoring row information, we will use the default rows anchored to a video
            // This should never happed because the default formatter are included in the anchoring Masking
            // Only in case in which the designer manually change the layout, we will include this logic
            if (selRowFmtrs == null && !this.DataViewConfigurationProperties.DisableDefaultRowFormatter)
            {
                // LastOrDefault gives 0 when there are no row entities, and the ContainsKey checks
                // below then decide whether a default formatter exists.
                int rows = this.Layout.CoreLayout.ByRowIdx.LastOrDefault();

                if (dd.Entities.ContainsKey(rows) &&
                    dd.Entities[rows].DefaultRowFormatter != null &&
                    dd.EntityRowFormats.ContainsKey(rows) &&
                    dd.EntityRowFormats[rows].Contains(dd.Entities[rows].DefaultRowFormatter))
                {
                    selRowFmtrs = new SelectedRowFormatter(rows, dd.Entities[rows].DefaultRowFormatter);
                }

                int cols = this.Layout.CoreLayout.ByColIdx.LastOrDefault();

                if (dd.Entities.ContainsKey(cols) &&
                    dd.Entities[cols].DefaultRowFormatter != null &&
                    dd.EntityRowFormats.ContainsKey(cols) &&
                    dd.EntityRowFormats[cols].Contains(dd.Entities[cols].DefaultRowFormatter))
                {
                    selRowFmtrs = new SelectedRowFormatter(cols, dd.Entities[cols].DefaultRowFormatter);
                }
            }

            // A formatter is kept only when its entity is on the row or column axis of the layout.
            if (selRowFmtrs == null ||
                (!this.Layout.CoreLayout.ByRowIdx.Contains(selRowFmtrs.EntityIdx) && !this.Layout.CoreLayout.ByColIdx.Contains(selRowFmtrs.EntityIdx)))
            {
                ((DataViewLayout)this.Layout).EntityBasedRowFormatter = null;
                this.m_RowFormatterSettings = new RowFormatterSettings();

                return;
            }

            // A different name means another formatter, which is loaded from the server; the same
            // name keeps the formatter already loaded.
            if (m_RowFormatterSettings.Name != selRowFmtrs.Name)
            {
                m_RowFormatterSettings = new RowFormatterSettings();

                try
                {
                    // Any failure while loading is rethrown as a BoardClientException with a
                    // localized message.
                    m_RowFormatterSettings.RowFormatter = ServiceLocator.BoardServerService.EntityRowsFormatLoad(this.Layout.CoreLayout.DatabaseName, selRowFmtrs.EntityIdx, selRowFmtrs.Name);
                    m_RowFormatterSettings.Name = selRowFmtrs.Name;
                    m_RowFormatterSettings.EntityIdx = selRowFmtrs.EntityIdx;
                }
                catch
                {
					throw new BoardClientException(Localize.Me("Cannot load row formatter"), ExceptionTypeEnum.MenuStructureProblem);
                }
            }
            else
            {
                // For an unchanged formatter the rows are kept, but the group-by formatter is
                // dropped and the mode returns to normal.
                m_RowFormatterSettings.GroupByRowFormatter = null;
                m_RowFormatterSettings.RowFormatterMode = RowFormatterMode.NormalMode;
            }
        }

        /// <summary>
        /// Leaves the control disabled and bound to an empty table; with m_Builder null the record
        /// and field layout initializers stop early.
        /// </summary>
        protected void DisableDataview()
        {
            m_Builder = null;
            m_Table = new BoardDataTable();
            IsEnabled = false;
            // Disable grid
            Grid.DataSource = new DataTable().DefaultView;
        }

        #endregion

        #region Expanding

        /// <summary>
        /// Stores the choice in the layout so the next DrawGrid keeps it, then expands the records
        /// already shown.
        /// </summary>
        public void ExpandGroups()
        {
            if (this.Layout != null)
            {
                this.Layout.CoreLayout.CollapseGrouping = false;
            }

            ChangeIsExpandedOnAllGroups(true);
        }

        /// <summary>
        /// Stores the choice in the layout so the next DrawGrid keeps it, then collapses the
        /// records already shown.
        /// </summary>
        public void CollapseGroups()
        {
            if (this.Layout != null)
            {
                this.Layout.CoreLayout.CollapseGrouping = true;
            }

            ChangeIsExpandedOnAllGroups(false);
        }

        /// <summary>
        /// Visits only top-level group records, leaving nested ones to RecursiveCollapse; nothing
        /// happens without a result.
        /// </summary>
        protected void ChangeIsExpandedOnAllGroups(bool expand)
        {
            if (Result != null)
            {
                foreach (var rec in Grid.Records.OfType<GroupByRecord>())
                {
                    RecursiveCollapse(rec, expand);
                }
            }
        }

        /// <summary>
        /// Children are handled before the record itself, so the whole subtree is set from the
        /// leaves upward.
        /// </summary>
        private static void RecursiveCollapse(GroupByRecord record, bool expand)
        {
            foreach (var rec in record.ChildRecords.OfType<GroupByRecord>())
            {
                RecursiveCollapse(rec, expand);
            }

            record.IsExpanded = expand;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command getter returns the instance created when the control was constructed.
        /// </summary>
        public RoutedCommand UseHelperCommand
		{
			get { return this.m_UseHelperCommand; }
		}

		public RoutedCommand ConfigureDrillDownCommand
		{
			get { return this.m_ConfigureDrillDownCommand; }
		}

		public RoutedCommand UseSuggestedValueCommand
		{
			get { return this.m_UseSuggestedValueCommand; }
		}

		public RoutedCommand ConfigureDrillProcedureCommand
		{
			get { return this.m_ConfigureDrillProcedureCommand; }
		}

		public RoutedCommand DrillDownCommand
		{
			get { return this.m_DrillDownCommand; }
		}

		public RoutedCommand DrillProcedureCommand
		{
			get { return this.m_DrillProcedureCommand; }
		}

		public RoutedCommand MasterCommand
		{
			get { return this.m_MasterCommand; }
		}

		public RoutedCommand ButtonInCellClickCommand
		{
			get { return this.m_ButtonInCellClickCommand; }
		}

		public RoutedCommand BinaryEditCellCommand
		{
			get { return this.m_BinaryEditCellCommand; }
		}

		public RoutedCommand BinaryNewCellCommand
		{
			get { return this.m_BinaryNewCellCommand; }
		}

		public RoutedCommand BinaryDeleteCellCommand
		{
			get { return this.m_BinaryDeleteCellCommand; }
		}

		/// <summary>
		/// As the commands that allow DataEntry in a XamDataEntry because we do not take the control of the grid, but
		/// the DataEntryEngine
		/// </summary>
		protected void UndoClick(object sender, RoutedEventArgs args)
		{
			// Discards uncommitted changes and redraws through UndoDataEntry.
			UndoDataEntry();
		}

		protected void SaveClick(object sender, RoutedEventArgs args)
		{
			// Saves with the refresh after commit left enabled.
			SaveDataEntry(false);
		}

		/// <summary>
		/// Requires at least one row entity. It opens an ElementBuilder for the last row entity,
		/// using the ATO entity configuration when the control sits in an ATO container; otherwise
		/// it shows a message and does nothing.
		/// </summary>
		protected void InsertClick(object sender, RoutedEventArgs args)
		{
            if (this.Layout.CoreLayout.ByRowIdx.Count > 0)
            {
                var myATO = this.GetMyATOContainer();
                ATOEntityConfigurationHashtable hash = null;

                if (myATO != null)
                {
                    hash = myATO.ATOEntityConfiguration;
                }

                var insertBlock = new ElementBuilder(this.Layout.CoreLayout.DatabaseName, this.Layout.CoreLayout.ByRowIdx.Last(), hash);
                var window = new BoardModalWindow(insertBlock, new System.Windows.Controls.Button[] { insertBlock.OKButton, insertBlock.CancelButton });

                // The closed handler removes itself and reruns the query only when the dialog was
                // closed with OK.
                window.WindowClosed += InsertWindowClosed;
                window.Title = Localize.Me("Create a new member");
                window.ShowDialog(750, 500);
            }
            else
            {
                BoardMessageBox.Show("Cannot insert a new row if there aren't entities by row.", "Insert Error", MessageBoxButton.OK, MessageBoxImage.Information);
            }
		}

		void InsertWindowClosed(object sender, DialogCloseEventArgs e)
		{
			((BoardModalWindow)sender).WindowClosed -= InsertWindowClosed;

			// Compares the clicked button with the builder's OK button to tell confirmation from
			// cancellation.
			if (e.ClickedClosingButton == ((ElementBuilder)e.DialogContent).OKButton)
			{
				ShowResult();
			}
		}

		/// <summary>
		/// Perform data entry on a value for wich we think it is input. If it should drilldown for example,
		/// it should use DrillFromCell instead.
		/// </summary>
		/// <param name="value"></param>
		public void PerformDataEntryBasedOn(BoardDataViewValue value)
		{
			// An open editor is committed first so its value reaches the record before the engine
			// acts on the given value.
			if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.IsInEditMode)
			{
				this.Grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
			}

			this.DataEntryEngine.PerformDataEntryBasedOn(value);
		}

		/// <summary>
		/// Disables the control, remembers the vertical scroll for the redraw, commits any open
		/// edit, validates and submits a non-empty add-new row, then commits the engine. Returns
		/// false, with nothing committed, when the add-new row is invalid, and otherwise the
		/// engine's result; the control is enabled again on both returns.
		/// </summary>
		public bool SaveDataEntry(bool disableRefresh)
		{
			this.IsEnabled = false;

            if (this.Grid.ScrollInfo != null)
            {
                m_VerticalScroll = this.Grid.ScrollInfo.VerticalOffset;
            }

			// Commit cell edits
			if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.IsInEditMode)
			{
				this.Grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
			}

			var rec = this.Grid.RecordManager.CurrentAddRecord;

			// Record editing
			if (rec != null && rec.IsAddRecord && !AllFieldsAreEmpty(rec))
			{
				// I will validate the Add New Row record to see if every field it is ok, also I will
				// update the value of the actual Add New Row record
				if (!AreAddNewRowFieldsValid(rec))
				{
					this.IsEnabled = true;
					return false;
				}

				// Submits the new row without its own refresh.
				CheckAddNewRowClick(rec, false);
			}

			bool commit = this.DataEntryEngine.Commit(disableRefresh);

			this.IsEnabled = true;
			return commit;
		}


        /// <summary>
        /// Discards only the uncommitted changes, redraws and shows a confirmation notification.
        /// </summary>
        public void UndoDataEntry()
        {
            this.DataEntryEngine.Reset(ResetMode.ChangesResetOnly);
            LayoutResult();
            WorkspaceCommands.ShowNotification.Execute(new Notification("Reset performed."), this);
        }

		/// <summary>
		/// Reads the engine field directly, so the engine must already exist.
		/// </summary>
		public bool HasLockedTotals(Guid id)
		{
			return this.m_DataEntryEngine.HasLockedTotals(id);
		}

        #region IDataEntryControl Members

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[XmlIgnore()]
        public bool DataEntryEnabled
        {
			// True when any field of the default field layout resolves as editable; false without
			// a layout or field layout.
			get
			{
				if (this.Layout != null && this.Grid.DefaultFieldLayout != null)
				{
					return this.Grid.DefaultFieldLayout.Fields.Any(f => f.AllowEditResolved);
				}

				return false;
			}
        }

        #endregion

        #region Data entry

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void ResetDataEntryFromATOContainer()
        {
        }

        /// <summary>
        /// Forwards the data entry status only to an ATO container that is active.
        /// </summary>
        public void NotifyDataEntryStatus()
        {
            var myContainer = this.GetMyATOContainer();

            if (myContainer != null && myContainer.IsActive)
            {
                myContainer.NotifyDataEntryStatus();
            }
        }

        #endregion

        /// <summary>
        /// Tears down in order: records are discarded on the next reset, the font message and
        /// render event are detached, the table and engine are released, the grid is fully reset
        /// and its field layout state cleared. The private _fieldLayout references on records and
        /// record collections are set to null through reflection; exceptions in that block are
        /// caught so base.Dispose always runs.
        /// </summary>
        public override void Dispose()
        {
            this.Grid.DataSourceResetBehavior = DataSourceResetBehavior.DiscardExistingRecords;

			Messenger.Default.Unregister<FontChangedMessage>(this);

            this.BoardLayoutRenderedOrFailed -= new LayoutRenderedHandler(DataViewAbstractControl_BoardLayoutRenderedOrFailed);
            this.m_Table = null;

            DataEntryEngine.Dispose();

            Result = null;
            this.m_Builder = null;

            if (Grid != null)
            {
                // A full reset clears all field layouts.
                this.ResetGrid(true);

                if (Grid.DefaultFieldLayout != null)
                {
                    Grid.DefaultFieldLayout.SummaryDefinitions.Clear();
                    Grid.DefaultFieldLayout.SortedFields.Clear();
                }

                Grid.DefaultFieldLayout = null;

                try
                {

                    Grid.DataSource = null;
                    Grid.ReportView = null;

                    if (Grid.Records != null && Grid.Records.FieldLayout != null)
                    {
                        Grid.ClearCustomizations(CustomizationType.All);
                        Grid.Records.FieldLayout.ResetDescription();
                        Grid.Records.FieldLayout.ResetFieldSettings();
                        Grid.Records.FieldLayout.ResetRecordFilters();
                        Grid.Records.FieldLayout.Fields.Clear();

                        Grid.RecordManager.ResetRecordFilters();
                        Grid.RecordManager.ResetDataValueHistory(true);
                        Grid.Records.FieldLayout.SortedFields.Clear();

                        foreach (var rec in Grid.RecordManager.Unsorted)
                        {
                            rec.ResetDataValueHistory(true);
                            // GetField returns null when the private field does not exist, in
                            // which case nothing is set.
                            var fld = typeof(Infragistics.Windows.DataPresenter.Record).GetField("_fieldLayout", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                            if (fld != null)
                            {
                                fld.SetValue(rec, null);
                            }
                        }

                        // Removes every binding set on this control.
                        System.Windows.Data.BindingOperations.ClearAllBindings(this);

                        var baseRecordField =
                        typeof(RecordCollectionBase).GetField("_fieldLayout", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                        if (baseRecordField != null)
                        {
                            baseRecordField.SetValue(Grid.Records, null);
                            baseRecordField.SetValue(Grid.RecordManager.Unsorted, null);
                        }
                    }                    

                }
                catch (Exception)
                {
                }
            }

            base.Dispose();
        }

        #endregion

        #region Sort
        /// <summary>
        /// Created on first access and cached for later calls.
        /// </summary>
        public RoutedCommand SortCommand
        {
            get { return this.sortCommand ?? (this.sortCommand = new RoutedCommand("SortCommand", typeof(DataViewAbstractControl))); }
        }

        public RoutedCommand DeViewCommand
        {
            get { return this.deViewCommand ?? (this.deViewCommand = new RoutedCommand("DeViewCommand", typeof(DataViewAbstractControl))); }
        }

        /// <summary>
        /// The command parameter is the clicked header; its field is fetched by index from the
        /// default field layout.
        /// </summary>
        public void OnSortFieldCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var lblPresenter = e.Parameter as LabelPresenter;

            if (lblPresenter != null && lblPresenter.Field != null)
            {
                this.SortByField(Grid.DefaultFieldLayout.Fields[lblPresenter.Field.Index]);
            }
        }

        /// <summary>
        /// Toggles the sort: ascending becomes descending and anything else becomes ascending.
        /// Non-group sorts are replaced and group-by sorts kept; the refresh waits for the next
        /// layout pass because the new order changes the row parity used for backgrounds and the
        /// next record used for borders.
        /// </summary>
        public void SortByField(Infragistics.Windows.DataPresenter.Field field)
        {
            var fsd = new FieldSortDescription
            {
                Direction = field.SortStatus == Infragistics.Windows.Controls.SortStatus.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending,
                Field = field,
            };
            this.Grid.DefaultFieldLayout.SortedFields.ClearNonGroupByFields();
            this.Grid.DefaultFieldLayout.SortedFields.Add(fsd);
            this.LayoutUpdated += new EventHandler(DataViewLayoutUpdatedAfterSort);
        }

        private void DataViewLayoutUpdatedAfterSort(object sender, EventArgs e)
        {
            // One-shot handler: it removes itself before repainting backgrounds and borders.
            this.LayoutUpdated -= new EventHandler(DataViewLayoutUpdatedAfterSort);
            this.RefreshGrid(false, true, true);
        }

        #endregion

        #region XamWordEditor

        /// <summary>
        /// F2 starts editing when allowed, and Return commits and moves one cell down. A letter or
        /// digit typed on a cell that is not in edit mode and without Ctrl starts editing and seeds
        /// the cell with that character.
        /// </summary>
        protected void XamDataGridControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Special keys
            switch (e.Key)
            {
                case Key.F2:
                    if (this.CanStartEditOnChoose())
                    {
                        this.Grid.ExecuteCommand(DataPresenterCommands.StartEditMode);
                    }
                    e.Handled = true;
                    break;

                case Key.Return:
                    if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.IsInEditMode)
                    {
                        this.Grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
                    }

                    this.Grid.ExecuteCommand(DataPresenterCommands.CellBelow);
                    e.Handled = true;
                    break;
            }

            // Number and chars
            if ((e.Key >= Key.D0 && e.Key <= Key.Z) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key >= Key.A && e.Key <= Key.I))
            {
                // Put in edit box
                if (this.Grid.ActiveCell != null && !this.Grid.ActiveCell.IsInEditMode && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (this.CanStartEditOnChoose())
                    {
                        this.Grid.ExecuteCommand(DataPresenterCommands.StartEditMode);
                    }

                    if (this.Grid.ActiveCell.IsInEditMode)
                    {
                        var bdvv = this.Grid.ActiveCell.Value as BoardDataViewValue;
                        var valuePresenter = CellValuePresenter.FromCell(this.Grid.ActiveCell);

                        if (bdvv != null && valuePresenter != null && bdvv.ColumnAttribute != null && this.Layout.CoreLayout.Blocks.ContainsKey(bdvv.ColumnAttribute.BlockID))
                        {
                            // The WPF key becomes a virtual key and then a character code through
                            // MapVirtualKey; the character is lowercased unless Caps Lock is on or
                            // Shift is held.
                            var virtualKey = KeyInterop.VirtualKeyFromKey(e.Key);
                            var value = BoardClientUtils.MapVirtualKey((uint)virtualKey, 0x02);
                            var strValue = Convert.ToChar(value).ToString();

                            if (!Keyboard.IsKeyToggled(Key.CapsLock) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                            {
                                strValue = strValue.ToLower();
                            }

                            // Both the unformatted and the formatted value are set, so the editor
                            // shows the typed character.
                            bdvv.SetUnformattedValue(Layout.CoreLayout.Blocks[bdvv.ColumnAttribute.BlockID], strValue);
                            bdvv.FormattedValue = strValue;

                            // Set focus on editor
                            var children = BoardClientUtils.FindControl(valuePresenter, typeof(System.Windows.Controls.TextBox));

                            if (children.Count > 0)
                            {
                                var tb = (System.Windows.Controls.TextBox)children[0];

                                tb.Focus();
                                Keyboard.Focus(tb);
                                // The caret goes to the end so further keystrokes are appended
                                // after the seeded character.
                                tb.CaretIndex = tb.Text.Length;
                            }
                        }
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Keyboard editing is allowed unless the cell's block has suggested values of a type other
        /// than ValidValues; without an active cell, a value or a block the result is true.
        /// </summary>
        private bool CanStartEditOnChoose()
        {
            if (this.Grid.ActiveCell != null)
            {
                var bdvv = this.Grid.ActiveCell.Value as BoardDataViewValue;

                if (bdvv != null && bdvv.ColumnAttribute != null)
                {
                    var block = this.Layout.CoreLayout.GetBlockByID(bdvv.ColumnAttribute.BlockID);

                    if (block != null)
                    {
                        return (block.SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.None ||
                            block.SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.ValidValues);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Left over from the data entry that was implemented in the DataViewControl grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void XamDataGridControl_EditModeStarting(object sender, EditModeStartingEventArgs e)
        {
            // Selects the cell and cancels editing for cells without attributes or block, except
            // new-row cells, and for blocks whose suggested values come from a block or an
            // infocube slice. It also cancels when CellIsEditable fails and for total rows of
            // algorithm blocks.
            e.Cell.IsSelected = true;
            var value = e.Cell.Value as BoardDataViewValue;

            if (this.Result != null && this.Result.CellsInfo != null)
            {
                if (value == null || value.ColumnAttribute == null || value.RowAttribute == null || !this.Layout.CoreLayout.Blocks.ContainsKey(value.ColumnAttribute.BlockID))
                {
                    // Not editable cell, but still can not edit the new row
                    if (!(value is NewRowValue))
                    {
                        e.Cancel = true;
                    }
                }
                else if (this.Layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID].SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.Block ||
                this.Layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID].SuggestedValues.GetSuggestedValuesType() == SuggestedValuesType.InfocubeSlice)
				{
					// Editable cell, but suggested values block don't pass to the grid
					e.Cancel = true;
				}
				else if (!DataViewUtils.CellIsEditable(value, Layout.CoreLayout, CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, this.Layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID], value.ColumnAttribute.ColumnType, true), e.Cell.Record.IsAddRecord, LastLayoutAnalysis, Table, m_DataEntryEngine.HasLockedTotals(value.ColumnAttribute.BlockID)))
				{
					e.Cancel = true;
				}
				else
                    if (this.Layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID] is AlgorithmBlock)
                    {
                        // You can not edit total cells
                        if (value.RowAttribute.LTVGtype == LTVGenum.Total || value.RowAttribute.LTVGtype == LTVGenum.Value_Total)
                        {
                            e.Cancel = true;
                        }
                    }
            }
        }

		/// <summary>
		/// This method handle the task of the editors associated with a style in the xaml file
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void XamDataGridControl_EditModeStarted(object sender, EditModeStartedEventArgs e)
		{
			// For board editors the inner TextBox gets focus with its text selected. Without a
			// TextBox, a CheckBox is toggled by this click, null staying null, and in online mode
			// the edit is committed at once.
			if (e.Editor is XamBoardEditor)
			{
				var children = BoardClientUtils.FindControl(e.Editor, typeof(System.Windows.Controls.TextBox));

				if (children.Count > 0)
				{
					var tb = (System.Windows.Controls.TextBox)children[0];
					tb.Focus();
					Keyboard.Focus(tb);
					tb.SelectAll();
				}
				else
				{
                    children = BoardClientUtils.FindControl(e.Editor, typeof(System.Windows.Controls.CheckBox));

                    if (children.Count > 0)
                    {
                        var cb = (System.Windows.Controls.CheckBox)children[0];
                        cb.Focus();
                        cb.IsChecked = (cb.IsChecked == null) ? null : !cb.IsChecked;

                        //If not OnLine dataentry, wait to store a cell change
                        if (OnlineDataEntryAllowed())
                        {
                            this.Grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
                        }
                    }
				}
			}

			// Used to prevent the selection of the text after a double click
			((RoutedEventArgs)e).Handled = true;

		}

		/// <summary>
		/// This method modify the display of some records depending of its place in the dataview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void XamDataGridControl_InitializeRecord(object sender, InitializeRecordEventArgs e)
		{
			// This event can occurs when there is not a dataview rendered, for example when the layout is not present
			if (m_Builder == null)
			{
				return;
			}

			var groupRecord = e.Record as GroupByRecord;

			// For group by rows - Description must include the thumbnail
			if (groupRecord != null)
			{
				// Set default message if no values to show
				if (groupRecord.Value == null || string.IsNullOrEmpty(groupRecord.Value.ToString()))
				{
					groupRecord.Description = " ";
				}
				// If the description has at least one record and we are using downTotal 
				// then there is a total row, and thus we must substract 1.
				else if (groupRecord.ChildRecords.Count - 1 > 0 && this.Layout.CoreLayout.DownTotal)
				{
					// We are not using row formater on anchoring row
					groupRecord.Description = groupRecord.Value.ToString().Substring(8);
					if (!m_Printing)
					{
						groupRecord.Description += " (" + (groupRecord.ChildRecords.Count - 1) + ")";
					}
				}
				else if (groupRecord.ChildRecords.Count > 0 && !this.Layout.CoreLayout.DownTotal)
				{
					// There is no total row then show all record count.
					// We are not using row formater on anchoring row
					groupRecord.Description = groupRecord.Value.ToString().Substring(8);
					if (!m_Printing)
					{
						groupRecord.Description += " (" + groupRecord.ChildRecords.Count + ")";
					}
				}
				else
				{
					groupRecord.Description = groupRecord.Value.ToString().Substring(8);
				}

				// Set always to expand the row categories
				groupRecord.IsExpanded = true;
			}
			// With FlattenGroups, total rows are hidden, judged by the row attribute of the first
			// label column.
			if (this.DataViewConfigurationProperties.FlattenGroups)
			{
				var dataRecord = e.Record as DataRecord;

				if (dataRecord != null)
				{
					var value = (BoardDataViewValue)dataRecord.Cells[this.Table.FirstLabelColumnPosition].Value;

					// Hide total records
					dataRecord.Visibility = value.RowAttribute != null && value.RowAttribute.LTVGtype == LTVGenum.Total ? Visibility.Collapsed : Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// This override allow to hack the editing process form the xml without saving unnecessary values
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void XamDataGridControl_EditModeEnded(object sender, EditModeEndedEventArgs e)
		{
			// Consumes the flag set by XamDataGridControl_EditModeEnding; the grid is redrawn only
			// when data entry is not online, since online mode has already saved and redrawn.
			if (m_NeedsRefresh)
			{
                if (!this.OnlineDataEntryAllowed())
                {
					this.RefreshGrid(true, true, true);
                }

				m_NeedsRefresh = false;
				((RoutedEventArgs)e).Handled = true;
			}
		}

        // Inside this method there are all the events that ends the edition 
        protected void XamDataGridControl_EditModeEnding(object sender, EditModeEndingEventArgs e)
        {
            // Binary and note columns skip this handler. Escape restores the previous value, else
            // the original value, else an empty string. For new-row cells, later cells whose
            // entity is bound to a cube in InsertRowBasedOn are cleared; other cells go to
            // InputReceived, and an accepted value sets m_NeedsRefresh.
            var dataViewValue = e.Cell.Value as BoardDataViewValue;

            if (dataViewValue != null && dataViewValue.ColumnAttribute != null && dataViewValue.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary && dataViewValue.ColumnAttribute.ColumnType != ColumnTypeEnum.Note)
            {
                if (Keyboard.IsKeyDown(Key.Escape))
                {
                    var valueToUse = dataViewValue.PreviousValue ?? dataViewValue.OriginalValue ?? string.Empty;

                    // Escape Pressed, set the original value.
                    dataViewValue.SetUnformattedValue(Layout.CoreLayout.GetBlockByID(dataViewValue.ColumnAttribute.BlockID), valueToUse);

                }
                else
                {
                    if (dataViewValue is NewRowValue)
                    {
                        // Stays false until the edited cell is reached, so only cells after it are
                        // cleared.
                        var cleanCubeInsert = false;
                        var ddi = BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName);
                        var itemSel = ((DataViewLayout)Layout).InsertRowBasedOn;

                        foreach (var cell in e.Cell.Record.Cells)
                        {
                            var nrValue = cell.Value as NewRowValue;

                            if (ddi != null && nrValue != null && nrValue.EntityIdx > 0)
                            {
                                if (cleanCubeInsert && itemSel.ContainsKey(nrValue.EntityIdx) && ddi.Cubes.Any(x => x.Name == itemSel[nrValue.EntityIdx]))
                                {
                                    // We will clean all the cells after the entity with the cube, because this cube could has block arguments that utilizes entities in the rows.
                                    // This logic is not applied to Vertical Screen types.
                                    nrValue.UnformattedValue = null;
                                    nrValue.OnPropertyChanged("UnformattedValue");
                                }

                                if (cell == e.Cell)
                                {
                                    // After we drop the selected column, we begin to clear all the subsequents columns in the row.
                                    cleanCubeInsert = true;
                                }
                            }
                        }
                    }
                    else if (InputReceived(dataViewValue))
                    {
						this.m_NeedsRefresh = true;
						((RoutedEventArgs)e).Handled = true;
                    }
                }
            }
        }

        #endregion

		/// <summary>
		/// Hands the value to the engine and returns false when the value is null or rejected. In
		/// online mode the changes are saved at once; otherwise totals are recomputed, the row and
		/// column marked validated and the status sent. The caller decides whether to redraw; the
		/// wait cursor is reset on both returns.
		/// </summary>
		protected bool InputReceived(BoardDataViewValue value)
		{
            MouseManager.SetWait();

			if (value != null && this.DataEntryEngine.AddCell(value, false))
			{
				// Check if we do data entry online
				if (OnlineDataEntryAllowed())
				{
					// Save the changes.
					SaveDataEntry(false);
				}
				else
				{
					m_DataEntryEngine.UpdateTotals();

					// Mark rows and columns as really validated
					this.DataEntryEngine.ValidateRowAndColumn(value);

					// Notify status
					this.NotifyDataEntryStatus();
				}

                MouseManager.SetToNull();
				return true;
			}

            MouseManager.SetToNull();
			return false;
		}

		/// <summary>
		/// Use to determinate if he do new data entry without waiting the save button
		/// </summary>
		/// <returns></returns>
		public bool OnlineDataEntryAllowed()
		{
			// Online means each change is saved immediately; it is off while the owner screen is
			// in save/undo mode or the control is in an active ATO container.
			var myContainer = this.GetMyATOContainer();
			var isWhatIf = myContainer != null && myContainer.IsActive;

			return !OwnerScreenObj.SaveUndoMode && !isWhatIf;
		}

		/// <summary>
		/// Opens the data entry helper only for the cell currently being edited.
		/// </summary>
		public void UseHelperCommandExecute(Object sender, ExecutedRoutedEventArgs e)
		{
			Cell cell = Grid.ActiveCell;

			if (cell != null && cell.IsInEditMode)
			{
				CellValuePresenter cp = CellValuePresenter.FromCell(cell);
				if (cp != null && cp.Value is BoardDataViewValue)
				{
					DXUtils.OpenDataEntryHelper(this, (BoardDataViewValue)cp.Value, false);
				}
			}
		}

		/// <summary>
		/// Copies the suggested value into the value held by the open editor.
		/// </summary>
		public void UseSuggestedValueCommandExecute(Object sender, ExecutedRoutedEventArgs e)
		{
			Cell cell = Grid.ActiveCell;

			if (cell != null && cell.IsInEditMode)
			{
				CellValuePresenter cp = CellValuePresenter.FromCell(cell);
				if (cp != null)//We use the temporal private presenter.
				{
					((BoardDataViewValue)cp.Editor.Value).FormattedValue = ((BoardDataViewValue)cp.Editor.Value).SuggestedValue;
				}
			}
		}

		/// <summary>
		/// Shares the drill-down configuration handler.
		/// </summary>
		public void OnConfigureDrillProcedureCommand(Object sender, ExecutedRoutedEventArgs e)
		{
			OnConfigureDrillDownCommand(sender, e);
		}

        /// <summary>
        /// The base bindings are added first; DeViewCommand is the only command with a CanExecute
        /// check.
        /// </summary>
        public override void AttachCommands()
        {
            base.AttachCommands();
            CommandBindings.Add(new CommandBinding(UseHelperCommand, UseHelperCommandExecute));
			CommandBindings.Add(new CommandBinding(UseSuggestedValueCommand, UseSuggestedValueCommandExecute));
            CommandBindings.Add(new CommandBinding(MasterCommand, MasterCommandExecute));
            CommandBindings.Add(new CommandBinding(DeViewCommand, OnDeViewCommandCommandExecute, OnDeViewCommandCanExecute));
            CommandBindings.Add(new CommandBinding(SortCommand, OnSortFieldCommandExecute));
			CommandBindings.Add(new CommandBinding(DrillDownCommand, OnDrillDownCommandExecute));
			CommandBindings.Add(new CommandBinding(ConfigureDrillDownCommand, OnConfigureDrillDownCommand));
			CommandBindings.Add(new CommandBinding(DrillProcedureCommand, OnDrillProcedureCommand));
			CommandBindings.Add(new CommandBinding(ConfigureDrillProcedureCommand, OnConfigureDrillProcedureCommand));
			CommandBindings.Add(new CommandBinding(ButtonInCellClickCommand, OnButtonInCellClickCommand));
			CommandBindings.Add(new CommandBinding(BinaryEditCellCommand, OnBinaryEditCellCommandExecute));
			CommandBindings.Add(new CommandBinding(BinaryNewCellCommand, OnBinaryNewCellCommandExecute));
			CommandBindings.Add(new CommandBinding(BinaryDeleteCellCommand, OnBinaryDeleteCellCommandExecute));
        }

        // Control can execute
        // Commands
        private void OnDeViewCommandCanExecute(object send, CanExecuteRoutedEventArgs arg)
        {
            // The DEView command is unavailable while the control is in an active ATO container.
            var myContainer = this.GetMyATOContainer();

            if (myContainer != null && myContainer.IsActive)
            {
                arg.CanExecute = false;
                return;
            }
            
            arg.CanExecute = true;
        }

        /// <summary>
        /// It opens the DEView window to configure the DEView getting the clicked entity from the column header
        /// or the description text from the row footnotes
        /// </summary>
        private void OnDeViewCommandCommandExecute(object send, ExecutedRoutedEventArgs arg)
        {
            // Column BaseEntitySort Command
            LabelPresenter clickedLabel = arg.Parameter as LabelPresenter;
            
            // A clone lets the DEView window change properties without touching this control's own
            // configuration.
            var colNewProps = BoardUtilities.Cloner.XamlClone(this.DataViewConfigurationProperties);

            // Header click: the block Guid comes from the field's Tag.
            if (clickedLabel != null && clickedLabel.Field.Tag is Guid)
            {
                var blockID = (Guid)clickedLabel.Field.Tag;

                DXUtils.OpenDEView(blockID, null, this.Layout, this.Result, colNewProps, this.OwnerScreen, this.GetMyATOContainer());
            }

            // SummaryOnly Command
            SummaryResultPresenter summaryPres = arg.Parameter as SummaryResultPresenter;

            // Summary click: walks SpreadRowAttributes from the group's row position down to index
            // 1, collecting each distinct entity's label attribute and stopping at a null entry or
            // entity 0, then reverses the list. E.g. labels for entities 7 and 5 at positions 3
            // and 2 with null at 1 give 5 then 7.
            if (summaryPres != null && summaryPres.SummaryResult.SourceField.Tag is Guid)
            {
                var groupRecord = (GroupByRecord)summaryPres.SummaryResult.ParentCollection.Records.ParentRecord;
                var rowValue = groupRecord.Value as BoardDataViewValue;
                var entitiesUsed = new List<int>();
                var groupEnt = new DEGroupByWrapper();
                if (rowValue != null && rowValue.RowPosition < Result.SpreadRowAttributes.Length)
                {
                    // We descend because we assumed first order the performancer by rows, second by columns
                    for (int i = rowValue.RowPosition; i > 0; i--)
                    {
                        var sra = Result.SpreadRowAttributes[i];
                        if (sra == null || sra.EntityIdx == 0)
                        {
                            break;
                        }

                        if (!entitiesUsed.Contains(sra.EntityIdx))
                        {
                            if (sra.LTVGtype == LTVGenum.Label)
                            {
                                groupEnt.GroupEntities.Add(sra);
                                entitiesUsed.Add(sra.EntityIdx);
                            }
                        }
                    }

                    var groupField = (Guid)summaryPres.SummaryResult.SourceField.Tag;
                    groupEnt.GroupEntities.Reverse();
                    DXUtils.OpenDEView(groupField, groupEnt, this.Layout, Result, colNewProps, this.OwnerScreen, this.GetMyATOContainer());
                }
            }
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void MasterCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {

        }

		/// <summary>
		/// Drill actions come from the layout; subclasses may return another table.
		/// </summary>
		protected virtual DrillDownHashtable GetDrillDownHashtable()
        {
			return this.Layout.DrillDownActions;
        }

		/// <summary>
		/// Null means there is no parent drill chain.
		/// </summary>
		protected virtual List<ParentDrillDown> GetParentDrillDowns()
        {
			return null;
        }

		/// <summary>
		/// The action configured for the current drill level, or null when none is configured.
		/// </summary>
		public virtual AbstractDrillDownAction CurrentDrillDownAction
		{
			get
			{
				if (this.Layout != null && this.Layout.DrillDownActions.ContainsKey(this.CurrentDrillLevel))
				{
					return this.Layout.DrillDownActions[this.CurrentDrillLevel];
				}

				return null;
			}
		}

		#region "Actions from cell"

		// Happens when we click over a link column, so we have to perform drill down or procedure calls.
		private void OnButtonInCellClickCommand(object sender, ExecutedRoutedEventArgs args)
		{
            // A block cell with a configured action drills through DrillFromCell, a block cell
            // without one opens the choose window, and a cell without a block but holding a
            // NewRowValue opens the insert helper with all current add-record values. The command
            // is always marked handled.
            var value = args.Parameter as BoardDataViewValue;

			if (value != null && value.ColumnAttribute != null && value.RowAttribute != null)
			{
				var block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);

				if (block != null)
				{
					if (((DataViewLayout)Layout).BlocksActions.Contains(value.ColumnAttribute.BlockID))
					{
						var action = ((DataViewLayout)Layout).BlocksActions[value.ColumnAttribute.BlockID];
						DrillFromCell(value, action);
					}
					else
					{
						DXUtils.OpenChooseWindow(this, value, block);
					}
				}
				else if (value is NewRowValue)
				{
                    // Collects the value of every field in the add record; cells that do not hold
                    // a NewRowValue give null.
                    var newRowValue = (from Infragistics.Windows.DataPresenter.Field field in Grid.DefaultFieldLayout.Fields select Grid.RecordManager.CurrentAddRecord.Cells[field].Value as NewRowValue).ToList();

                    DXUtils.ClickOnInsertBlock((DataViewLayout)Layout, this.GetMyATOContainer(), this.OwnerScreen, (NewRowValue)value, newRowValue);
				}
			}

			args.Handled = true;
		}

        /// <summary>
        /// This method launches the drill process from a cell.
        /// Depending on the action type it drills down, goes to another screen, runs a procedure
        /// or performs a drill through, with the entities of the clicked cell.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="action"></param>
        private void DrillFromCell(BoardDataViewValue value, AbstractDrillDownAction action)
        {
			// Nothing happens when drilling is disabled, and only a continue drill-down runs while
			// maximized. The entities come from both the row and the column of the clicked cell. A
			// procedure action needs at least one procedure and runs the first one.
			if (this.ConfigurationProperties.DisableDrillDown)
			{
				return;
			}

            if (this.IsMaximized && !(action is ContinueDrillDownAction))
            {
                BoardMessageBox.Show("This operation cannot be performed while the object is maximized");
                return;
            }

            // Create a layout entityByPage out of the blocks of interest
            var layoutEntities = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, value.RowAttribute, false);
            layoutEntities.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(Layout.CoreLayout, Result, value.ColumnAttribute));

			// The executed will be the following level, so the CurrentDrillLevel + 1
			var nextDrillLevel = this is DataViewControl ? 0 : this.CurrentDrillLevel + 1;

            if (action is ContinueDrillDownAction)
            {
                // Making a clone of the Properties, so that we allow change of formats in grouping values
                var currentDataViewProperties = BoardUtilities.Cloner.XamlClone(this.DataViewConfigurationProperties);

				DrillDownHelper.ExecuteDrillDown(
                    this.Layout,
                    this.GetDrillDownHashtable(),
                    this.Result,
                    (ContinueDrillDownAction)action,
                    layoutEntities,
                    currentDataViewProperties,
					nextDrillLevel,
					this.GetParentDrillDowns(),
                    OwnerScreenObj,
                    IsMaximized,
                    true,
                    DXUtils.GetRowFormatForDrill(value.RowAttribute, value.ColumnAttribute, this.DataViewConfigurationProperties, m_RowFormatterSettings, Result),
                    this.GetMyATOContainer(), IsMasterLayout);                    
            }
            else if (action is GotoScreenDrillDownAction)
            {
                // if no CurrentDrillLevel (ie DataView) pass a zero else if we are drilled pass the level + 1
                DrillDownHelper.ExecuteGotoScreen(this.GetDrillDownHashtable(), nextDrillLevel, (GotoScreenDrillDownAction)action,
                    BoardContext.Current.CurrentCapsule.Path,
                    this.Layout.CoreLayout.DatabaseName, this.CurrentScreenFilters, this.GetParentDrillDowns(), layoutEntities, this.Result, true);
            }
            else if (action is ProcedureDrillDownAction && (((ProcedureDrillDownAction)action).Procedures.Count > 0))
            {
                DrillDownHelper.ExecuteProcedure(this.GetDrillDownHashtable(),
					nextDrillLevel, 
                    (ProcedureDrillDownAction)action, 
                    ((ProcedureDrillDownAction)action).Procedures[0],
					this.CurrentScreenFilters,
                    this.Layout.CoreLayout.DatabaseName, this.GetParentDrillDowns(), layoutEntities, this.Result, true);
            }
            else if (action is DrillThroughDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillThrough(
                    this.GetDrillDownHashtable(),
					nextDrillLevel, 
                    (DrillThroughDrillDownAction)action, 
                    this.Layout.CoreLayout,
                    this.CurrentScreenFilters,
                    this.Layout.CoreLayout.DatabaseName,
                    this.GetParentDrillDowns(),
                    layoutEntities,
                    this.Result, 
                    true);
            }
		}

		#endregion
        
        #region BLOB

        /// <summary>
        /// Takes the value from the active cell's presenter and deletes its binary content.
        /// </summary>
        public void OnBinaryDeleteCellCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			var cell = Grid.ActiveCell;
			if (cell != null)
			{
				var cp = CellValuePresenter.FromCell(cell);
				if (cp != null && cp.Value is BoardDataViewValue)
				{
					var value = cp.Value as BoardDataViewValue;
					DeleteBinaryCell(value);
				}
			}
		}

		/// <summary>
		/// Replaces the value with a BLOBPointer marked for deletion and posts it. In non-online
		/// mode the grid is redrawn and change notifications are raised so the cell and layout
		/// bindings update.
		/// </summary>
		public void DeleteBinaryCell(BoardDataViewValue value)
		{
			if (value == null 
				|| value.ColumnAttribute == null 
				|| value.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary)
			{
				return;
			}

            value.UnformattedValue = new BLOBPointer { Delete = true };

            if (InputReceived(value) && !OnlineDataEntryAllowed())
            {
                RefreshGrid(true, true, true);

                value.OnPropertyChanged("UnformattedValue");                
                NotifyPropertyChanged("Layout");
            }
		}

		/// <summary>
		/// Takes the value from the active cell's presenter and creates new binary content.
		/// </summary>
		public void OnBinaryNewCellCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			var cell = Grid.ActiveCell;
			if (cell != null)
			{
				var cp = CellValuePresenter.FromCell(cell);
				if (cp != null && cp.Value is BoardDataViewValue)
				{
					var value = cp.Value as BoardDataViewValue;
					NewBinaryCell(value);
				}
			}
		}

		/// <summary>
		/// Note cubes open a modal text editor whose result is posted by EditorClosed. Other binary
		/// cubes open a file dialog filtered to the cube's extension, e.g. ".pdf" gives "Compatible
		/// files  (.pdf) |*.pdf".
		/// </summary>
		public void NewBinaryCell(BoardDataViewValue value)
		{
			if (value == null 
				|| value.ColumnAttribute == null
				|| value.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary)
			{
				return;
			}

			var block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as InfocubeBlock;
            if (block != null && block.Cube != null)
			{
				if (block.Cube.DataType == DataTypeEnum.Note)
				{
					var editor = new TextEditor(value, value.UnformattedValue as System.Windows.Documents.FlowDocument, false);//does not matter the value of the blob pointer because it is a new one
					BoardModalWindow window = new BoardModalWindow(editor, new System.Windows.Controls.Button[] { editor.OKButton, editor.CancelButton });
					window.Title = Localize.Me("Text Editor");

					window.WindowClosed += EditorClosed;

					window.ShowDialog(550, 650, true);
				}
				else
				{
					OpenFileDialog dialog = new OpenFileDialog();
					StringBuilder filter = new StringBuilder("Compatible files ");

					string compatExt = block.Cube.BLOBExtension;

					filter.Append(" (" + compatExt + ") ");
					filter.Append("|");
					filter.Append("*" + compatExt);
					dialog.Filter = filter.ToString();

					if (dialog.ShowDialog() == true)
					{
						if (File.Exists(dialog.FileName))
						{
							// The chosen file is referenced by a URI pointer and posted like any
							// other input.
							value.UnformattedValue = new BLOBPointer { Uri = new Uri(dialog.FileName) };

                            if (InputReceived(value) && !OnlineDataEntryAllowed())
                            {
                                RefreshGrid(true, true, true);
                                NotifyPropertyChanged("Layout"); 

                                value.OnPropertyChanged("UnformattedValue");                                
                            }
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the value from the active cell's presenter and opens its binary content.
		/// </summary>
		public void OnBinaryEditCellCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			var cell = Grid.ActiveCell;
			if (cell != null)
			{
				var cp = CellValuePresenter.FromCell(cell);
				if (cp != null && cp.Value is BoardDataViewValue)
				{
					var value = cp.Value as BoardDataViewValue;
					EditBinaryCell(value);
				}
			}
		}

		/// <summary>
		/// Acts only on value-by-value cells of binary columns in infocube blocks and returns at
		/// once for logic cubes. Notes open the text editor, read-only when not editable. Document
		/// files open in their shell application: read-only without tracking, or with a background
		/// worker that waits for the file to be released and posts the value if it was written.
		/// </summary>
		public void EditBinaryCell(BoardDataViewValue value)
		{
			if (value == null 
				|| value.ColumnAttribute == null 
				|| value.ColumnAttribute.ColumnType != ColumnTypeEnum.Binary
				|| value.ColumnAttribute.LTVGtype != LTVGenum.Value
				|| value.RowAttribute == null
				|| value.RowAttribute.LTVGtype != LTVGenum.Value)
			{
				return;
			}

			var block = Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as InfocubeBlock;
            if (block != null && block.Cube != null)
			{
                // Editability is computed once and decides the editor's read-only state and the
                // file attribute.
                var allowsEdit = DataViewUtils.CellIsEditable(value, Layout.CoreLayout, CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, block, value.ColumnAttribute.ColumnType, false), false, LastLayoutAnalysis, Table, m_DataEntryEngine.HasLockedTotals(block.ID));

                // Do not get the BLOB if it is a logic cube, because the task of the logic cube BLOB is to ignore it, and there is no
                // sure that the updated BLOB will go to the cube because the REA block removes the file from the file system, 
                // so there is not a new version of the file, and not a reason to update.
                if (LastLayoutAnalysis[block.ID].Logic)
                {
                    return;
                }

                MouseManager.SetWait();
                // Fetches the content locally under a wait cursor before any editor opens it.
                BoardClientUtils.DownloadBLOBIfNeeded(value, Layout, block);
                MouseManager.SetToNull();

				if (block.Cube.DataType == DataTypeEnum.Note)
				{
					TextEditor editor = new TextEditor(value, value.UnformattedValue as System.Windows.Documents.FlowDocument, !allowsEdit);
					BoardModalWindow window = new BoardModalWindow(editor, new System.Windows.Controls.Button[] { editor.OKButton, editor.CancelButton });
					window.Title = Localize.Me("Text Editor");

					window.WindowClosed += EditorClosed;
					window.ShowDialog(550, 650, true);
				}
                else if (block.Cube.DataType == DataTypeEnum.Pdf ||
                    block.Cube.DataType == DataTypeEnum.Excel ||
                    block.Cube.DataType == DataTypeEnum.PowerPoint ||
                    block.Cube.DataType == DataTypeEnum.Spreadsheet ||
                    block.Cube.DataType == DataTypeEnum.Word)
				{

					var pointer = value.UnformattedValue as BLOBPointer;
					if (pointer != null)
					{
						if (File.Exists(pointer.Uri.LocalPath))
						{
							// Setting IsReadOnly on FileInfo changes the file's attribute on disk.
							var fi = new FileInfo(pointer.Uri.LocalPath)
							{
								IsReadOnly = !allowsEdit
							};

							if (!allowsEdit)
							{
								ShellCommands.ExecuteCommandAsync("\"" + pointer.Uri.LocalPath + "\"", Environment.CurrentDirectory);
								return;
							}
							else
							{
								//File is being constantly overwritten by the editor, check for overwrite and exit.
								var lastMod = fi.LastWriteTime;

								var worker = new BoardBackgroundWorker<object, LayoutResponse>();
								worker.DoWork += (param0, param1) =>
								{
									//Performed on Windows Thread -> Cannot lock UI Thread here
									ShellCommands.ExecuteCommandAsync("\"" + pointer.Uri.LocalPath + "\"", Environment.CurrentDirectory);
									// Waits five seconds before polling starts, then checks every
									// 1.5 seconds until no process holds the file.
									System.Threading.Thread.Sleep(5000);
                                    while (BoardClientUtils.HasActiveHandles(new FileInfo(pointer.Uri.LocalPath)))
									{
										System.Threading.Thread.Sleep(1500);
									}
								};

								worker.RunWorkerCompleted += (param0, param1) =>
								{
									// Every application window is enabled again whether or not the
									// file changed.
									foreach (Window win in Application.Current.Windows)
									{
										win.IsEnabled = true;
									}

                                    // We must restore the wait first because the logic of InputReceived could rise another
                                    // wait sign and that sing was still there and was never eliminated.
                                    MouseManager.SetToNull();

									// Check if the file has been modified
									if (lastMod != new FileInfo(pointer.Uri.LocalPath).LastWriteTime && InputReceived(value) && !OnlineDataEntryAllowed())
									{
                                        // RefreshGrid here because the File Extensions are Included in the database,
                                        // and all the cells extension icon must be refreshed.
                                        RefreshGrid(true, true, true);
									}
								};

								worker.RunWorkerFailed += (param0, param1) =>
								{
									foreach (Window win in Application.Current.Windows)
									{
										win.IsEnabled = true;
									}

                                    MouseManager.SetToNull();
								};

								// All windows are disabled and the wait cursor shown until the
								// worker completes or fails.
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
		/// On OK with an edited value whose block exists, the value is set on that block and posted
		/// to the engine.
		/// </summary>
		private void EditorClosed(object sender, DialogCloseEventArgs e)
		{
			var note = (IDataEntryHelper)e.DialogContent;

            if (note.OKButton == e.ClickedClosingButton && note.EditedValue != null && note.EditedValue.ColumnAttribute != null)
			{
				var block = Layout.CoreLayout.GetBlockByID(note.EditedValue.ColumnAttribute.BlockID);

				if (block != null)
				{
					note.EditedValue.SetUnformattedValue(block, note.Value);
                    this.PostValueToDataEntryEngine(note.EditedValue);
				}
			}
		}

		#endregion

        /// <summary>
        /// Posts the value; in non-online mode the grid is redrawn afterwards.
        /// </summary>
        public void PostValueToDataEntryEngine(BoardDataViewValue value)
        {
            if (InputReceived(value) && !OnlineDataEntryAllowed())
            {
                RefreshGrid(true, true, true);
            }
        }

        /// <summary>
        /// Scales every stored column width by the width ratio, e.g. 100 with a ratio of 1.5
        /// becomes 150. The string keys are turned into Guids and copied to a list first so entries
        /// can be written while iterating.
        /// </summary>
        public override void AdjustInternalRatio(double wratio, double hratio)
        {
            base.AdjustInternalRatio(wratio, hratio);
            
            List<Guid> keys = ((SerializableHashtable)this.ColumnsWidths).Keys.Cast<string>().Select(skey => new Guid(skey)).ToList();
            foreach (var k in keys)
            {
                this.ColumnsWidths[k] = this.ColumnsWidths[k] * wratio;
            }
        }

        public override CoreLayout GetLayoutForSilverlightLayoutExecution()
        {
            return this.GetLayoutToAddToLayoutProxy();
        }

        /// <summary>
        /// Repaints formatting without rebuilding the table. It caches editability per block from
        /// the first row, skips fields of hidden blocks and walks top-level records in pairs so
        /// each knows the next one for bottom borders; the last gets null. The flags choose which
        /// aspects are painted.
        /// </summary>
        public void RefreshGrid(bool refreshForeground, bool refreshBackground, bool refreshBorder)
        {
			if (this.Layout != null && this.Result != null)
			{
                var properties = new DataViewPropertiesStruct(this.DataViewConfigurationProperties);
				m_Table.BeginLoadData();

				if (this.Layout.CoreLayout != null)
				{
					if (refreshBackground || refreshBorder || refreshForeground)
                    {
						var drillDownHashtable = ((DataViewLayout)this.Layout).BlocksActions;
                        var cLayout = this.Layout.CoreLayout;
                        // One entry per block, taken from its first matching cell in the first
                        // row; blocks with no such cell have no entry and count as not editable.
                        var cellsCanDoCache = new Dictionary<Guid, bool>();

                        foreach (var blck in cLayout.Blocks.Values)
                        {
							if (m_Table.Rows.Count > 0)
							{
	                            foreach (var value in m_Table.Rows[0].ItemArray)
	                            {
	                                var dvv = value as BoardDataViewValue;
	                                if (dvv != null && dvv.ColumnAttribute != null && dvv.ColumnAttribute.BlockID == blck.ID)
	                                {
	                                    cellsCanDoCache.Add(blck.ID, CanDoDataEntryOnBlock(LastLayoutAnalysis, cLayout, blck, dvv.ColumnAttribute.ColumnType, true));
	                                    break;
	                                }
	                            }
							}
                        }

						var colsToSkipDuringRefresh = new HashSet<int>();

						if (this.Grid.DefaultFieldLayout != null)
						{
							foreach (var field in this.Grid.DefaultFieldLayout.Fields)
							{
								if (field.Tag is Guid && this.Layout.CoreLayout.Blocks.ContainsKey((Guid)field.Tag) && this.Layout.CoreLayout.Blocks[(Guid)field.Tag].Hidden)
								{
									colsToSkipDuringRefresh.Add(field.Index);
								}
							}
						}

                        // Update items
                        Record previousRecord = null;
                        foreach (var record in Grid.Records)
                        {
                            if (previousRecord != null)
                            {
								RecursiveRefresh(drillDownHashtable, cLayout, previousRecord, record as DataRecord, ref properties, ref refreshForeground, ref refreshBackground, ref refreshBorder, cellsCanDoCache, colsToSkipDuringRefresh);
                            }

                            previousRecord = record;
                        }

						RecursiveRefresh(drillDownHashtable, cLayout, previousRecord, null, ref properties, ref refreshForeground, ref refreshBackground, ref refreshBorder, cellsCanDoCache, colsToSkipDuringRefresh);
                    }
				}

				m_Table.EndLoadData();
			}
        }

        /// <summary>
        /// Browse the nested group categories hierarchy to the leaf
        /// </summary>
        private void RecursiveRefresh(DrillDownHashtable blockAction, CoreLayout cLayout, Record record, DataRecord nextRecord, ref DataViewPropertiesStruct properties, ref bool refreshForeground, ref bool refreshBackground, ref bool refreshBorder, Dictionary<Guid, bool> canDoDeCache, HashSet<int> columnsToSkip)
        {
            // Data records get tooltips, colors and borders per cell; group records recurse over
            // their children in the same pairwise way. Parity of VisibleIndex drives alternating
            // backgrounds.
            var dataRecord = record as DataRecord;

            if (dataRecord != null)
            {
                var parity = dataRecord.VisibleIndex % 2 == 0;

				for (var i = 0; i < dataRecord.Cells.Count; i++)
                {
					if (columnsToSkip.Contains(i))
					{
						continue;
					}

					var fieldValue = dataRecord.Cells[i];
                    var value = fieldValue.Value as BoardDataViewValue;

                    if (value != null)
                    {
                        #region Region 1 - Tooltips

						DataRow dr = null;

						// Cells of the first field get a thumbnail tooltip of their row when the
						// row position maps to a table row.
						if (fieldValue.Field.Index == 0 && value.RowPosition > -1 && value.RowPosition < int.MaxValue && this.Table.RowPositionToDataRow.ContainsKey(value.RowPosition))
						{
							dr = this.Table.Rows[this.Table.RowPositionToDataRow[value.RowPosition]];
                            value.ToolTip = DataViewUtils.GenerateThumbnailToolTip(Layout as DataViewLayout, Result, dr, 400, 150, false);
						}
                        else if (value.ColumnAttribute != null && blockAction.ContainsKey(value.ColumnAttribute.BlockID))
                        {
                            var action = blockAction[value.ColumnAttribute.BlockID];

                            if (action is ContinueDrillDownAction && BoardContext.Current.GetDataDictionary(cLayout.DatabaseName).Entities.ContainsKey(((ContinueDrillDownAction)action).Entity))
                            {
                                value.ToolTip = Localize.Me("Drill by ") + BoardContext.Current.GetDataDictionary(cLayout.DatabaseName).GetEntity(((ContinueDrillDownAction)action).Entity);
                            }
                            else if (action is GotoScreenDrillDownAction && BoardContext.Current.CurrentCapsule.ScreenList.ContainsKey(((GotoScreenDrillDownAction)action).ScreenGuid))
                            {
                                value.ToolTip = Localize.Me("Go to ") + BoardContext.Current.CurrentCapsule.ScreenList[((GotoScreenDrillDownAction)action).ScreenGuid];
                            }
                            else if (action is ProcedureDrillDownAction && ((ProcedureDrillDownAction)action).Procedures.Count > 0)
                            {
                                value.ToolTip = Localize.Me("Run ") + ((ProcedureDrillDownAction)action).Procedures[0].Description;
                            }
                            else if (action is DrillThroughDrillDownAction)
                            {
                                value.ToolTip = Localize.Me("Drill Through");
                            }
                            else
                            {
                                value.ToolTip = null;
                            }
                        }
                        else
                        {
                            value.ToolTip = null;
                        }
                        #endregion

                        // False when the column has no attribute or its block has no cache entry.
                        var canDoDataEntry = value.ColumnAttribute != null && canDoDeCache.ContainsKey(value.ColumnAttribute.BlockID) ? canDoDeCache[value.ColumnAttribute.BlockID] : false;

                        #region Region 2 - Background Color

                        if (refreshBackground)
                        {
                            value.BackColor = DataViewUtils.GetBackground(this, cLayout, value, parity, canDoDataEntry, ref properties, m_RowFormatterSettings, this.LastLayoutAnalysis, this.Table);
						}

						#endregion

						#region Region 3 - Borders

						if (refreshBorder)
						{
						    // The right neighbor is the next cell of the same record and the lower
						    // neighbor the same field in the next record; both are null at the
						    // edges.
						    var rightValue = i + 1 < dataRecord.Cells.Count ? dataRecord.Cells[i + 1].Value as BoardDataViewValue : null;
						    var downValue = nextRecord != null ? nextRecord.Cells[fieldValue.Field].Value as BoardDataViewValue : null;

							// properties.BORDER is to support incremental behavior without borders remaining after row deletion
							SetBorderOnValue(value, ref properties.BORDER, m_RowFormatterSettings, cLayout, rightValue, downValue, fieldValue.Field.Index == 0);
						}
						#endregion

						#region Region 4 - Text Color

						if (refreshForeground)
						{
                            value.ForeColor = DataViewUtils.GetForeground(this, cLayout, value, canDoDataEntry, ref properties, m_RowFormatterSettings, this.LastLayoutAnalysis, this.Table);
                        }

                        #endregion
                    }
                }
            }
            else if (record is GroupByRecord)
            {
                var groupRecord = (GroupByRecord)record;
                Record previous = null;

                foreach (var child in groupRecord.ChildRecords)
                {
                    if (previous != null)
                    {
						RecursiveRefresh(blockAction, cLayout, previous, child as DataRecord, ref properties, ref refreshForeground, ref refreshBackground, ref refreshBorder, canDoDeCache, columnsToSkip);
                    }

                    previous = child;
                }

				RecursiveRefresh(blockAction, cLayout, previous, null, ref properties, ref refreshForeground, ref refreshBackground, ref refreshBorder, canDoDeCache, columnsToSkip);
            }
        }

        /// <summary>
        /// Border colors come first from the neighbors' row formats, right neighbor then lower one,
        /// then from the cell's own format, then from the property border or the back color.
        /// Thicknesses fall back to one pixel. E.g. a first column without formatter gets right
        /// (1,0,1,0) and bottom (0,0,0,1).
        /// </summary>
        public static void SetBorderOnValue(BoardDataViewValue value, ref Brush propertiesBorder, RowFormatterSettings rowFormatterSettings, CoreLayout cLayout, BoardDataViewValue rightValue, BoardDataViewValue downValue, bool firstColumn)
        {
            bool rBorderAssigned = false, dBorderAssigned = false, rBorderThickAssigned = false, dBorderThickAssigned = false;
            // Custom borders --------------------------------------------------

			var rowFRight = rowFormatterSettings;

			if (rowFRight != null)
			{
				if (rowFormatterSettings.RowFormatterMode == RowFormatterMode.NormalMode && value.RowAttribute != null && value.ColumnAttribute != null)
				{
					if ((rowFRight.RowFormatter != null && rowFRight.RowFormatter.ContainsKey(value.RowAttribute.ElementIdx)) || rowFormatterSettings.DefaultRowFormat != null)
					{
						// A default row format takes precedence over the per-element formatter.
						var rf = rowFRight.DefaultRowFormat ?? rowFRight.RowFormatter[value.RowAttribute.ElementIdx];
						var cell = rf.GetBasedOnType(value.ColumnAttribute.LTVGtype);
						CellFormat rightCell = null;
						CellFormat downCell = null;

						// Right border.
						if (rightValue != null && rightValue.ColumnAttribute != null)
						{
							rightCell = rf.GetBasedOnType(rightValue.ColumnAttribute.LTVGtype);

							if (!rightCell.Border.IsTransparent())
							{
								value.RightBorderColor = rightCell.Border;
								rBorderAssigned = true;
							}

							// Left shift only if present formatter
							var thicknessLeftShift = 0.0;

							// The first column also draws its left edge, using its own left
							// thickness or 1.
							if (firstColumn)
							{
								thicknessLeftShift = cell.BorderThickness != null ? cell.BorderThickness.Value.Left : 1;
							}

							if (rightCell.BorderThickness != null&& rightCell.BorderThickness.Value.Left > 0)
							{
								// The right neighbor's left thickness becomes this cell's right
								// thickness.
								value.RightBorderThickness = new Thickness(thicknessLeftShift, 0, rightCell.BorderThickness.Value.Left, 0);
								rBorderThickAssigned = true;
							}
						}

						// Bottom border.
						if (downValue != null && downValue.RowAttribute != null)
						{
							if ((rowFRight.RowFormatter != null && rowFRight.RowFormatter.ContainsKey(downValue.RowAttribute.ElementIdx)) || rowFormatterSettings.DefaultRowFormat != null)
							{
								downCell = (rowFormatterSettings.DefaultRowFormat ?? rowFRight.RowFormatter[downValue.RowAttribute.ElementIdx]).GetBasedOnType(downValue.ColumnAttribute.LTVGtype);

								if (!downCell.Border.IsTransparent())
								{
									value.BottomBorderColor = downCell.Border;
									dBorderAssigned = true;
								}

								if (downCell.BorderThickness != null && downCell.BorderThickness.Value.Top > 0)
								{
									value.BottomBorderThickness = new Thickness(0, 0, 0, downCell.BorderThickness.Value.Top);
									dBorderThickAssigned = true;
								}
							}
						}

						// The cell's own border fills only the sides not already set by a
						// neighbor.
						if (!cell.Border.IsTransparent())
						{
							if (!rBorderAssigned)
							{
								value.RightBorderColor = cell.Border;
								rBorderAssigned = true;
							}

							if (!dBorderAssigned)
							{
								value.BottomBorderColor = cell.Border;
								dBorderAssigned = true;
							}
						}

						if (cell.BorderThickness != null)
						{
							if (!rBorderThickAssigned)
							{
								value.RightBorderThickness = new Thickness(firstColumn ? cell.BorderThickness.Value.Left : 0, 0, cell.BorderThickness.Value.Right, 0);
								rBorderThickAssigned = true;
							}

							if (!dBorderThickAssigned)
							{
								value.BottomBorderThickness = new Thickness(0, 0, 0, cell.BorderThickness.Value.Bottom);
								dBorderThickAssigned = true;
							}
						}
					}
				}
			}

			// Must come last - Border from properties (Black Rectangle)
			if (propertiesBorder.IsTransparent())
			{
				// A transparent property border makes unset borders take the back color so they
				// blend in.
				if (!rBorderAssigned)
				{
					value.RightBorderColor = value.BackColor;
				}

				if (!dBorderAssigned)
				{
					value.BottomBorderColor = value.BackColor;
				}
			}
			else
			{
				if (!rBorderAssigned)
				{
					value.RightBorderColor = propertiesBorder;
				}

				if (!dBorderAssigned)
				{
					value.BottomBorderColor = propertiesBorder;
				}
			}

			// Forced
			if (!rBorderThickAssigned)
			{
                // Any side still unset gets one pixel, with a left edge only for the first column.
                value.RightBorderThickness = new Thickness(firstColumn ? 1 : 0, 0, 1, 0);
			}

			if (!dBorderThickAssigned)
			{
				value.BottomBorderThickness = new Thickness(0, 0, 0, 1);
			}
        }

		/// <summary>
		/// Edited means the value is in the changed cells or a simulated cell sits in the same
		/// place.
		/// </summary>
		public bool CellHasBeenEdited(BoardDataViewValue value)
		{
			return this.DataEntryEngine.ChangedCells.Contains(value) || this.DataEntryEngine.SimulatedCells.Any(x => x.IsInTheSamePlace(value));
		}

		/// <summary>
		/// True when the value is among the engine's total cells.
		/// </summary>
		public bool CellTotalHasBeenEdited(BoardDataViewValue value)
		{
			return this.DataEntryEngine.TotalCells.Contains(value);
		}

		/// <summary>
		/// Only repaints; the data entry state itself changes elsewhere.
		/// </summary>
		public void Redo()
		{
			RefreshGrid(true, true, true);
		}

		/// <summary>
		/// Only repaints; the data entry state itself changes elsewhere.
		/// </summary>
		public void Undo()
		{
			RefreshGrid(true, true, true);
		}

		/// <summary>
		/// Built fresh from the current configuration properties on each read.
		/// </summary>
		public DataViewPropertiesStruct DataViewPropertiesStruct
		{
			get { return new DataViewPropertiesStruct(this.DataViewConfigurationProperties); }
		}

		/// <summary>
		/// The row after the given index in the table's default view.
		/// </summary>
		public DataRowView GetNextRow(int row)
		{
			return this.Table.DefaultView[row + 1];
		}

		/// <summary>
		/// Block-based when the layout needs any block for thumbnails, normal otherwise.
		/// </summary>
		public ThumbnailMode ThumbnailMode
		{
			get
			{
				var dataviewLayout = (DataViewLayout)this.Layout;

				if (dataviewLayout.BlocksIDRequiredForThumbnails.Count > 0)
				{
					return ThumbnailMode.BlockBased;
				}

				return ThumbnailMode.Normal;
			}
		}

        // Called BEFORE layout -> don't access values
		private void Grid_FieldLayoutInitialized(object sender, FieldLayoutInitializedEventArgs e)
		{
			// Marks that this draw's field layout has been initialized, so DrawGrid skips its own
			// call.
			InitializeFieldLayout(e.FieldLayout);
			m_hasNewFieldLayout = true;
		}

		/// <summary>
		/// Does nothing without a builder. Every field holds BoardDataViewValue; group description
		/// fields that are not flattened become hidden ascending group-by sorts. With table rows,
		/// each field is set up from its first-row value: position, comparers, editors, presenter
		/// style, visibility, editability and widths. Summary definitions are added per block
		/// column or, failing that, an empty one on the last label column.
		/// </summary>
		protected virtual void InitializeFieldLayout(FieldLayout fieldLayout)
		{
			if (m_Builder != null)
			{
				Type dataItemType = typeof(BoardDataViewValue);
				var hasLabelColumn = false;

				// Putting at zero because these should be initialized each time the dataview is redrawn
				fieldLayout.SortedFields.ClearNonGroupByFields();
				fieldLayout.SummaryDefinitions.Clear();
				var entitiesToFlatten = DXUtils.GetEntitiesToFlatten(this.Layout.CoreLayout, this.DataViewConfigurationProperties, BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName));
                
                foreach (var field in fieldLayout.Fields)
				{
					field.DataType = dataItemType;
					field.Settings.AllowCellVirtualization = true;

					if (m_Builder.GroupDescriptions.Contains(field.Name) && !entitiesToFlatten.ContainsValue(field.Name.Trim()))
					{
						// Is a col grouping, which has a description one level up.
						if (!fieldLayout.SortedFields.Any(x => x.Field == field))
						{
							var fsd = new FieldSortDescription
							{
								Direction = ListSortDirection.Ascending, // Needed because ByRow rule, which is descending, excepts the leading empty record.
								Field = field,
								IsGroupBy = true
							};
							fieldLayout.SortedFields.Add(fsd);
							// The grouped field is hidden because its value appears in the group
							// row instead.
							field.Visibility = Visibility.Collapsed;
						}

						hasLabelColumn = true;
					}
					else
					{
						field.Settings.AllowGroupBy = false;
					}
				}

				// Possible styles to be applied depending on the block type.
				var imageEditorStyle = (Style)this.FindResource("ImageEditorStyle");
				var checkboxEditorStyle = (Style)this.FindResource("CheckboxEditorStyle");
				var entityRelationsComboEditorStyle = (Style)this.FindResource("EntityRelationsComboEditorStyle");
				var textEditorStyle = (Style)this.FindResource("TextEditorStyle");
				var defaultBinaryEditorStyle = (Style)this.FindResource("DefaultBinaryEditorStyle");
				var editableBinaryEditorStyle = (Style)this.FindResource("EditableBinaryEditorStyle");
				var logicBinaryEditorStyle = (Style)this.FindResource("LogicBinaryEditorStyle");
				var presenterFullStyle = (Style)this.FindResource("FullPresenter");
				var presenterLightStyle = (Style)this.FindResource("LightPresenter");
				var presenterRowStyle = (Style)this.FindResource("RowFormatterPresenter");
				var presenterButton = (Style)this.FindResource("ButtonPresenter");
				var presenterFormatToolTip = (Style)this.FindResource("RowFormatAndTooltipPresenter");
				var editorType = typeof(XamBoardEditor);
				var dataExtensionLoaded = false;

				// For performance reasons we will check the background only the first time for each field, assuming that the background will not change
				if (m_Table.Rows.Count > 0)
				{
					var rowFormatterNotAffectsLayout = this.RowFormatterDoesntAffectHeight();
					var areDrillsByValuesDefined = false;
					var totalColName = (string)null; 
					var colsBlockApp = ((DataViewLayout)this.Layout).BlocksAppearance;

					//Allow more stuff to get read from layout
					fieldLayout.Settings.DataRecordSizingMode = DataRecordSizingMode.SizableSynchronized;
					fieldLayout.SummaryDefinitions.Clear();
					var hasCustomTotalsFonts = false;

					// In vertical layouts, any visible block with a custom font makes non-block
					// fields use the row formatter presenter.
					if (this.Layout.CoreLayout.Align == AlignDirection.Vertical && this.Layout.CoreLayout.Blocks.Values.Any(block => block != null && !block.Hidden && block.BlockFormat != null && block.BlockFormat.HasCustomFont(this.DataViewConfigurationProperties.FontFamily, this.DataViewConfigurationProperties.FontSize)))
					{
						hasCustomTotalsFonts = true;
					}

					foreach (var field in fieldLayout.Fields)
					{
						var originalColName = m_Table.Columns.IndexOf(field.Name);

						// This fix the fact that there are rows missings because AllowAddNew is putting the new row in another field layout
						// This only should happen the first time the field-layout is created.
						if (originalColName + 1 != field.Column && originalColName > -1)
						{
							field.Column = (originalColName + 1);
						}

						// This fixes the ordering problem in Tables, where 'Values' is considered as a number.
						field.Settings.GroupByComparer = new BoardGroupByComparer { MyDataView = this };

						//It has to remove empty spaces from labels, which are used as keys to request layout columns.
						field.Label = field.Label.ToString().Trim();

						field.Settings.EditAsType = dataItemType;
						field.Settings.EditorStyle = textEditorStyle;
						field.Settings.EditorType = editorType;

						// The first-row value of the column determines its type and block.
						var dr = m_Table.Rows[0][originalColName] as BoardDataViewValue;

						// Image and default values
						if (m_Table.Rows.Count > 0 && dr != null)
						{
							var dt = dr.ColumnAttribute;
							
							#region Determine total column name

							// The last label column seen is remembered for the empty summary.
							if (dt != null && dt.LTVGtype == LTVGenum.Label)
							{
								// Remember the latest label column
								totalColName = field.Name;
							}

							#endregion
							
							// Block-specific settings apply only to horizontal layouts.
							if (dt != null && this.Layout.CoreLayout.Blocks.ContainsKey(dt.BlockID) && this.Layout.CoreLayout.Align == AlignDirection.Horizontal)
							{
								var blockId = dt.BlockID;
								var block = this.Layout.CoreLayout.Blocks[blockId];

								// With group rows and DownTotal, each block column gets a total
								// summary keyed "SD" plus the field name.
								if (hasLabelColumn && this.Layout.CoreLayout.DownTotal)
								{
									var summaryDef = new SummaryDefinition
									{
										Key = "SD" + field.Name,
										Calculator = new DWTotalCalculator(Layout.CoreLayout, Table, this.DataViewConfigurationProperties, block.AlertType != AlertTypeEnum.None),
										SourceFieldName = field.Name,
										StringFormat = "{0}",
										Position = SummaryPosition.UseSummaryPositionField,
									};

									//Record total exists
									areDrillsByValuesDefined = true;
									fieldLayout.SummaryDefinitions.Add(summaryDef);
								}
								// Labels, and totals not aligned right, are fixed to the near
								// edge.
								if (dt.LTVGtype == LTVGenum.Label || ((dt.LTVGtype == LTVGenum.Value_Total) && (this.Layout.CoreLayout.TotalsAlign != HorizontalAlign.Right)))
								{
									field.FixedLocation = FixedFieldLocation.FixedToNearEdge;
								}

								// Number and partial-number columns sort as numbers, others as
								// strings.
								field.Settings.SortComparer = new SortStringComparer(dt.ColumnType == ColumnTypeEnum.Number || dt.ColumnType == ColumnTypeEnum.PartialNumber);

                                // if block is enum, then clicking means going to the Editing drop down
                                if (colsBlockApp.ContainsKey(blockId) && colsBlockApp[blockId] == BlockAppearance.DropDown)
                                {
                                    field.Settings.EditorStyle = checkboxEditorStyle;
                                }

								field.Tag = blockId;
								field.Settings.AllowCellVirtualization = AllowCellVirtualization(dt, block, rowFormatterNotAffectsLayout);

								// Button mode starts from a Button appearance, is overridden by
								// any BlocksActions entry, true for a non-null action and false
								// for null, and is forced on by list-type suggested values.
								var hasButtonMode = false;
								var dataviewLayout = (DataViewLayout)this.Layout;

								if (dataviewLayout.BlocksAppearance.ContainsKey(blockId))
								{
									hasButtonMode = dataviewLayout.BlocksAppearance[blockId] == BlockAppearance.Button;
								}

								if (dataviewLayout.BlocksActions.ContainsKey(blockId))
								{
									hasButtonMode = dataviewLayout.BlocksActions[blockId] != null;
								}

								var svType = block.SuggestedValues.GetSuggestedValuesType();

								if (svType != SuggestedValuesType.ValidValues && svType != SuggestedValuesType.None)
								{
									hasButtonMode = true;
								}

                                var hasLayoutFormatting = !m_RowFormatterSettings.IsEmpty() || (block.BlockFormat != null);

                                // Presenter precedence: formatting with a tooltip block and no
                                // button or note alert gives the tooltip presenter; button with
                                // formatting, a tooltip block or a note alert gives the full
                                // presenter; then button, then formatting, then the light
                                // presenter.
                                if (hasLayoutFormatting && !hasButtonMode && this.Layout.CoreLayout.GetBlockByID(block.ToolTipByBlockID) != null && block.AlertType != AlertTypeEnum.Note)
                                {
                                    field.Settings.CellValuePresenterStyle = presenterFormatToolTip;
								}
								else if ((hasButtonMode && hasLayoutFormatting) ||
									(this.Layout.CoreLayout.GetBlockByID(block.ToolTipByBlockID) != null ||
									block.AlertType == AlertTypeEnum.Note))
								{
									field.Settings.CellValuePresenterStyle = presenterFullStyle;
								}
								else if (hasButtonMode)
								{
									field.Settings.CellValuePresenterStyle = presenterButton;
								}
								else if (hasLayoutFormatting)
								{
									field.Settings.CellValuePresenterStyle = presenterRowStyle;
								}
								else
								{
									field.Settings.CellValuePresenterStyle = presenterLightStyle;
								}

								field.Visibility = block.Hidden ? Visibility.Collapsed : Visibility.Visible;
								// Editability follows CanDoDataEntryOnBlock and shows a
								// notification when denied.
								field.Settings.AllowEdit = CanDoDataEntryOnBlock(LastLayoutAnalysis, Layout.CoreLayout, block, dt.ColumnType, true);

								var icb = block as InfocubeBlock;
								if (icb != null && icb.Cube != null)
								{
									if (icb.Cube.DataType == DataTypeEnum.DateTime)
									{
										field.Settings.SortComparer = new SortTemporalComparer();
									}

									if (icb.Cube.IsBinary())
									{
										// Binary logic cubes are read-only with the logic style;
										// images use the image style, other binaries the editable
										// or default style depending on AllowEdit.
										if (this.LastLayoutAnalysis[icb.ID].Logic)
										{
											field.Settings.AllowEdit = false;
											field.Settings.EditorStyle = logicBinaryEditorStyle;
										}
										else if (icb.Cube.DataType == DataTypeEnum.Image)
										{
											field.Settings.EditorStyle = imageEditorStyle;
										}
										else
										{
											field.Settings.EditorStyle = field.Settings.AllowEdit.GetValueOrDefault() ? editableBinaryEditorStyle : defaultBinaryEditorStyle;
										}
									}
								}

								var alb = block as AlgorithmBlock;
								if (alb != null)
								{
									if (alb.AlgoType == AlgoTypeEnum.Date)
									{
										field.Settings.SortComparer = new SortTemporalComparer();
									}
									else if (alb.AlgoType == AlgoTypeEnum.Image)
									{
										field.Settings.EditorStyle = imageEditorStyle;
									}
								}

								var eb = block as EntityBlock;
								if (eb != null)
								{
									// Temporal entities sort by date.
									if (BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName).Entities[eb.EntityIdx].IsTemporal)
									{
										field.Settings.SortComparer = new SortTemporalComparer();
									}

									if (eb.AllowChanges)
									{
										field.Settings.EditorStyle = entityRelationsComboEditorStyle;
									}
								}

								// Column width
								// Only the block columns are editable by the designer
								if (this.ColumnsWidths.ContainsKey(blockId))
								{
									field.Settings.LabelWidth = this.ColumnsWidths[blockId];
									field.Settings.CellWidth = this.ColumnsWidths[blockId];
								}
							}
							else
							{
								// Non-block fields are never virtualized.
								field.Settings.AllowCellVirtualization = false;

								// Rows at left are fixed
								if (this.Layout.CoreLayout.Align == AlignDirection.Horizontal)
								{
									// In horizontal layouts, the column at position 1 or
									// int.MaxValue is fixed to the near edge.
									if (dr.ColumnPosition == 1 || dr.ColumnPosition == int.MaxValue)
									{
										field.FixedLocation = FixedFieldLocation.FixedToNearEdge;
									}
								}
								else
								{
									// First field is always fixed for vertical displays.
									if (!dataExtensionLoaded)
									{
										field.FixedLocation = FixedFieldLocation.FixedToNearEdge;

										// Save it for deal with the empty summary.
										totalColName = field.Name;
									}

									if (dr.ColumnPosition == 1 || dr.ColumnPosition == int.MaxValue)
									{
										dataExtensionLoaded = true;
									}
								}

								// Synthetic Guid from the field index, e.g. index 3 gives first
								// component 3 and zeros elsewhere, so non-block widths persist by
								// position.
								var id = new Guid(field.Index, 0, 0, new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 });
								field.Tag = id;
								field.Settings.SortComparer = new SortStringComparer(false);

								// Insert rows shown as lists need the full presenter; otherwise
								// row formatting or custom total fonts select the row presenter.
								if (this.AllowAddNewRow() && ((DataViewLayout)Layout).ShowListInsteadOfComboInInsertRows)
								{
									field.Settings.CellValuePresenterStyle = presenterFullStyle;
								}
								else if (!m_RowFormatterSettings.IsEmpty() || hasCustomTotalsFonts)
								{
									field.Settings.CellValuePresenterStyle = presenterRowStyle;
								}
								else
								{
									field.Settings.CellValuePresenterStyle = presenterLightStyle;
								}

                                // We verify that we are a horizontal table with an entity by columns
                                // If the entity by column is temporal we should activate the temporal sorting.
                                if (this.Layout.CoreLayout.Align == AlignDirection.Horizontal &&
                                    dt != null &&
                                    dt.LTVGtype == LTVGenum.Label && 
                                    this.Layout.CoreLayout.ByRowIdx.Count > 0)
                                {
                                    if (BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName).Entities[this.Layout.CoreLayout.ByRowIdx.Last()].IsTemporal)
                                    {
                                        field.Settings.SortComparer = new SortTemporalComparer();
                                    }
                                }

								// Store width
								if (this.ColumnsWidths.ContainsKey(id))
								{
									field.Settings.LabelWidth = this.ColumnsWidths[id];
									field.Settings.CellWidth = this.ColumnsWidths[id];
								}
							}
						}
					}

					if (hasLabelColumn)
					{
						// If the layout has no totals defined, we need an empty summary for the label column.
						if (!areDrillsByValuesDefined && totalColName != null)
						{
							var summaryDef = new SummaryDefinition
							{
								Key = "SD" + totalColName,
								Calculator = new DWEmptyCalculator(),
								SourceFieldName = totalColName,
								StringFormat = "{0}",
								Position = SummaryPosition.UseSummaryPositionField,
							};
							fieldLayout.SummaryDefinitions.Add(summaryDef);
						}
					}

					// Marks this field layout as the grid's default.
					fieldLayout.IsDefault = true;
				}
			}
		}

		/// <summary>
		/// Virtualization is turned off for text, note, image and non-infocube binary columns, for
		/// blocks whose format needs height measuring and when the row formatter affects height; in
		/// every other case it is on.
		/// </summary>
		private bool AllowCellVirtualization(SpreadColAttribute colAttr, Block b, bool rowFormatterDoesntAffectHeight)
		{
			if (colAttr.ColumnType == ColumnTypeEnum.Text)
			{
				return false;
			}

			if (colAttr.ColumnType == ColumnTypeEnum.Note)
			{
				return false;
			}

			if (colAttr.ColumnType == ColumnTypeEnum.Binary)
			{
				// Image cube must not me virtualized since row height is defined by its contents.
				var icb = b as InfocubeBlock;
				if (icb != null && icb.Cube != null)
				{
					if (icb.Cube.DataType == DataTypeEnum.Image)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}

            if (b.BlockFormat != null)
            {
                if (b.BlockFormat.ShouldMeasureHeight(this.DataViewConfigurationProperties.FontFamily, this.DataViewConfigurationProperties.FontSize))
                {
                    return false;
                }
            }
			if (!rowFormatterDoesntAffectHeight)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// True when the row formatter settings are empty or no default, group-by or per-row format
		/// needs height measuring for the view's font family and size.
		/// </summary>
		private bool RowFormatterDoesntAffectHeight()
		{
			// If this dataview uses row formatter the switch the AllowCellVirtualization to off.
			// Because this will check the cell after 3 seconds and calculate the row multiline size.
			// Obviously to performance convenience we will do this only in case that there are fonts

			var size = this.DataViewConfigurationProperties.FontSize;
			var family = this.DataViewConfigurationProperties.FontFamily;

			if (!m_RowFormatterSettings.IsEmpty())
			{
				if (m_RowFormatterSettings.DefaultRowFormat != null &&
						m_RowFormatterSettings.DefaultRowFormat.ShouldMeasureHeight(family, size))
				{
					return false;
				}

				if (m_RowFormatterSettings.GroupByRowFormatter != null &&
					m_RowFormatterSettings.GroupByRowFormatter.Values.Cast<RowFormat>().Any(formatter => formatter.ShouldMeasureHeight(family, size)))
				{
					return false;
				}

				if (m_RowFormatterSettings.RowFormatter != null &&
					m_RowFormatterSettings.RowFormatter.Values.Cast<RowFormat>().Any(formatter => formatter.ShouldMeasureHeight(family, size)))
				{
					return false;
				}
			}

			return true;
		}

		#region Data Entry
		/// <summary>
		/// Overload whose notification names the block label when data entry is denied.
		/// </summary>
		public static bool CanDoDataEntryOnBlock(Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, CoreLayout cLayout, Block b, ColumnTypeEnum columnType, bool showNotificationOnFalse, DbSecuritySettings dbs = null, DataDictionary dd = null)
		{
            return CanDoDataEntryOnBlock(() => 
            {
                WorkspaceCommands.ShowNotification.Execute(new BoardClientLibrary.Notification(String.Format(Localize.Me("Data entry on block '{0}' disabled (permission denied)."), b.Label), BoardMessageBoxImageEnum.Information), BoardContext.Current.MainWindow);
            }, lastLayoutAnalysis, cLayout, b, columnType, showNotificationOnFalse, dbs, dd);
		}

        public static bool CanDoDataEntryOnBlock(Action callNotification, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, CoreLayout cLayout, Block b, ColumnTypeEnum columnType, bool showNotificationOnFalse, DbSecuritySettings dbs = null, DataDictionary dd = null)
        {
			// A license below Full denies data entry on every block.
			return CanDoDataEntryOnBlock(callNotification, lastLayoutAnalysis, cLayout, b, columnType, showNotificationOnFalse, !LicenseUtils.IsAtLeast(LicenseType.Full), dbs, dd);
		}

        /// <summary>
        /// Denies in order: null block, license, partial-number column, block without AllowChanges.
        /// Infocube blocks also need cube access, with an optional notification. Number and binary
        /// columns may edit logic blocks only when the layout allows logic changes; other columns
        /// never may. A null analysis entry allows.
        /// </summary>
        public static bool CanDoDataEntryOnBlock(Action callNotification, Dictionary<Guid, LayoutBlockParams> lastLayoutAnalysis, CoreLayout cLayout, Block b, ColumnTypeEnum columnType, bool showNotificationOnFalse, bool notAllowedSecurity, DbSecuritySettings dbs = null, DataDictionary dd = null)
        {
            if (b == null)
            {
                return false;
            }

            if (notAllowedSecurity)
            {
                return false;
            }

			if (columnType == ColumnTypeEnum.PartialNumber)
			{
				return false;
			}

			if (b.AllowChanges)
			{
				var icb = b as InfocubeBlock;
				// The data dictionary is looked up only when the caller did not pass one.
				dd = dd ?? BoardContext.Current.GetDataDictionary(cLayout.DatabaseName);

				if (icb != null)
				{
					if (!CanDoDataEntryOnCube(dd.GetCube(icb.CubeName), dbs ?? BoardContext.Current.GetDbSecuritySettings(cLayout.DatabaseName)))
					{
						if (showNotificationOnFalse)
						{
                            callNotification();
						}

						return false;
					}
				}

				if (columnType == ColumnTypeEnum.Number || columnType == ColumnTypeEnum.Binary)
				{
					return lastLayoutAnalysis[b.ID] == null || (!lastLayoutAnalysis[b.ID].Logic || cLayout.AllowLogicChanges);
				}
				else
				{
					return lastLayoutAnalysis[b.ID] == null || !lastLayoutAnalysis[b.ID].Logic;
				}
			}

			return false;
		}

		/// <summary>
		/// True only when the cube exists, the database access mode is not None and the cube's
		/// access mode is None.
		/// </summary>
		public static bool CanDoDataEntryOnCube(Cube cube, DbSecuritySettings settings)
		{
			if (cube == null || settings.DbAccessMode == DatabaseAccessMode.None || cube.CubeAccessMode != CubeAccessMode.None)
			{
				return false;
			}

			return true;
		}

        #endregion

        #region Cell, Record and Summaries layouts

        /// <summary>
		/// Returns whether the block is visible in the layout
		/// </summary>
		/// <param name="blockId"></param>
		/// <returns></returns>
		public bool IsBlockVisible(Guid blockId)
		{
			// Blocks unknown to the layout count as visible.
			return !this.Layout.CoreLayout.Blocks.ContainsKey(blockId) || !this.Layout.CoreLayout.Blocks[blockId].Hidden;
        }

        #endregion

		#region Add New Row

		/// <summary>
		/// Each visible add-record cell is cast to NewRowValue; the first non-empty value returns
		/// false.
		/// </summary>
		protected bool AllFieldsAreEmpty(DataRecord rec)
		{
            foreach (var field in this.Grid.DefaultFieldLayout.Fields.Where(x => x.Visibility == Visibility.Visible))
            {
                var cellValue = (NewRowValue)this.Grid.RecordManager.CurrentAddRecord.Cells[field].Value;

                if (cellValue.UnformattedValue != null && !string.IsNullOrEmpty(cellValue.UnformattedValue.ToString()))
                {
                    return false;
                }
            }

            return true;
		}

		/// <summary>
		/// Commits any open edit, then checks each visible cell: entity cells need an Element and
		/// infocube value cells need a value, both with a message. A non-infocube block returns
		/// false without a message.
		/// </summary>
		protected bool AreAddNewRowFieldsValid(DataRecord rec)
		{
			// Commit cell edits
			if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.IsInEditMode)
			{
				this.Grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
			}

			var ddi = BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName);

            foreach (var field in this.Grid.DefaultFieldLayout.Fields.Where(x => x.Visibility == Visibility.Visible))
            {
                var cellValue = (NewRowValue)this.Grid.RecordManager.CurrentAddRecord.Cells[field].Value;

                if (cellValue.EntityIdx > 0)
                {
                    // Verify that the current value is a valid entity.
                    var e = cellValue.UnformattedValue as Element;

                    if (e == null)
                    {
                        BoardMessageBox.Show(string.Format("Please select a member for the entity '{0}'.", ddi.Entities[cellValue.EntityIdx].Extended), "Validation Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                        return false;
                    }
                }

                if (cellValue.EntityIdx == 0)
                {
                    // Verify that we have insert a value
					if (Layout.CoreLayout.GetBlockByID(cellValue.ColumnAttribute.BlockID) != null)
					{
						var icb = Layout.CoreLayout.GetBlockByID(cellValue.ColumnAttribute.BlockID) as InfocubeBlock;

						if (icb == null)
						{
							return false;
						}

                        if (cellValue.UnformattedValue == null)
                        {
                            BoardMessageBox.Show(string.Format("Please insert a value for the block '{0}'.", icb.Label), "Validation Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                            return false;
                        }
                    }
                }
            }

			return true;
		}

		/// <summary>
		/// Same as the two-argument form with a refresh afterwards.
		/// </summary>
		protected bool CheckAddNewRowClick(DataRecord rec)
		{
			return CheckAddNewRowClick(rec, true);
		}

		/// <summary>
		/// Returns true for any add record, including validation failures where a message is shown
		/// and nothing submitted. Entity cells go into Axis and infocube values into CubeValues
		/// keyed by cube name; then borders are reset, the row is added to the engine, and the add
		/// record is committed and refilled.
		/// </summary>
		protected bool CheckAddNewRowClick(DataRecord rec, bool refresh)
		{
			if (rec.IsAddRecord)
			{
				// Commit cell edits
				if (this.Grid.ActiveCell != null && this.Grid.ActiveCell.IsInEditMode)
				{
					this.Grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
				}

				var ddi = BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName);
				var nrWrapper = new NewRowWrapper();

                foreach (var field in this.Grid.DefaultFieldLayout.Fields.Where(x => x.Visibility == Visibility.Visible))
                {
                    var cellValue = (NewRowValue)this.Grid.RecordManager.CurrentAddRecord.Cells[field].Value;

                    if (cellValue.EntityIdx > 0)
                    {
                        // Verify that the current value is a valid entity.
                        var e = cellValue.UnformattedValue as Element;

                        if (e == null)
                        {
                            BoardMessageBox.Show(string.Format("Please select a member for the entity '{0}'.", ddi.Entities[cellValue.EntityIdx].Extended), "Validation Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                            return true;
                        }

                        nrWrapper.Axis.Add(cellValue);
                    }

                    if (cellValue.EntityIdx == 0)
                    {
                        // Verify that we have insert a value
                        if (this.Layout.CoreLayout.GetBlockByID(cellValue.ColumnAttribute.BlockID) != null)
                        {
                            var icb = this.Layout.CoreLayout.GetBlockByID(cellValue.ColumnAttribute.BlockID) as InfocubeBlock;

                            if (icb == null)
                            {
                                return true;
                            }

                            if (cellValue.UnformattedValue == null)
                            {
                                BoardMessageBox.Show(string.Format("Please insert a value for the block '{0}'.", icb.Label), "Validation Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                                return true;
                            }

                            nrWrapper.CubeValues.Add(icb.CubeName, cellValue);
                        }
                    }
                }

                foreach (var field in this.Grid.DefaultFieldLayout.Fields)
                {
					var nrValue = (NewRowValue)this.Grid.RecordManager.CurrentAddRecord.Cells[field].Value;
					// Resets each cell's border, drawing a left edge only for the first field.
					nrValue.RightBorderThickness = new Thickness(field.Index == 0 ? 1 : 0, 0, 1, 1);
				}

				this.DataEntryEngine.AddNewRow(nrWrapper);

				this.Grid.RecordManager.CommitAddRecord();
				this.InitializeAddRecord(this.Grid.DefaultFieldLayout);

				if (refresh)
				{
					this.RefreshGrid(false, true, false);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Delegates the decision to DXUtils with the layout, result, properties and analysis.
		/// </summary>
		private bool AllowAddNewRow()
		{
			return DXUtils.AllowAddNewRow(this.Layout, this.Result, this.DataViewConfigurationProperties, this.LastLayoutAnalysis);
		}

		/// <summary>
		/// Fills each Guid-tagged field of the add record with a fresh editable NewRowValue. Block
		/// fields are typed from their block. Other fields take the row entity whose trimmed name
		/// matches the field name, falling back to the last row entity, and become editable in
		/// horizontal layouts.
		/// </summary>
		private void InitializeAddRecord(FieldLayout fLayout)
		{
			if (fLayout.AllowAddNewResolved)
			{
				var record = this.Grid.RecordManager.CurrentAddRecord;
				if (record != null)
				{
					var props = new DataViewPropertiesStruct(this.DataViewConfigurationProperties);
					var comboStyle = (Style)this.FindResource("NewRowComboEditorStyle");

                    foreach (var field in fLayout.Fields.Where(x => x.Tag is Guid)) 
                    {
                        var block = this.Layout.CoreLayout.GetBlockByID((Guid)field.Tag);

                        var value = new NewRowValue();

                        value.ColumnAttribute = new SpreadColAttribute();
                        value.RowAttribute = new SpreadRowAttribute();
                        value.BackColor = props.EDITABLEBACKGROUND;
                        value.ForeColor = props.FOREGROUND;
                        value.RightBorderColor = props.BORDER;
						value.RightBorderThickness = new System.Windows.Thickness(field.Index == 0 ? 1 : 0, 1, 1, 1);

                        var newRowValue = value;
                        
                        record.Cells[field].Value = newRowValue;

                        if (block != null)
                        {
                            newRowValue.ColumnAttribute.BlockID = block.ID;
                            newRowValue.ColumnAttribute.ColHeading = block.Label;
                            newRowValue.ColumnAttribute.LTVGtype = LTVGenum.Value;
                            newRowValue.RowAttribute.LTVGtype = LTVGenum.Value;

						    newRowValue.SetOriginalValue(block.HideZeros, string.Empty);
                            AbstractDataTableBuilder.CheckAndAssignColumnType(newRowValue, block, BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName), null);
                            newRowValue.TextAlignment = newRowValue.ColumnAttribute.ColumnType == ColumnTypeEnum.Text ? TextAlignment.Left : TextAlignment.Right;
                            record.Cells[field].EditorStyle = field.Settings.EditorStyle;
                        }
                        else
                        {
							newRowValue.SetOriginalValue(true, string.Empty);
							record.Cells[field].EditorStyle = comboStyle;

							var ddi = BoardContext.Current.GetDataDictionary(this.Layout.CoreLayout.DatabaseName);
                            
                            foreach (var entIdx in this.Layout.CoreLayout.ByRowIdx)
                            {
                                if (ddi.Entities[entIdx].ToString().Trim() == field.Name.Trim())
                                {
                                    newRowValue.EntityIdx = entIdx;
                                    break;
                                }
                            }

                            // Zero means no name matched, so the last row entity is used, or 0
                            // when there are no row entities.
                            if (newRowValue.EntityIdx == 0)
							{
								newRowValue.EntityIdx = this.Layout.CoreLayout.ByRowIdx.LastOrDefault();
							}

                            if (this.Layout.CoreLayout.Align == AlignDirection.Horizontal)
                            {
                                field.Settings.AllowEdit = true;
                            }
                        }
                    }
				}
			}
		}
		#endregion
    }
}
