/*
 * Drives the toolbar and search panel of a DevExpress grid data view, and builds its transit and
 * mobile renderings. The shared state is the private _toolbarMode (Full, Select or Dataentry).
 * Selection changes, data entry posts, layout display and button clicks set it, then
 * RefreshToolbar raises change notifications for every bound visibility and margin property. Those
 * getters recompute from the mode and the current layout on every read. The constructor wires a
 * search command and listens for scroll messages from a linked data view, so it can reserve room
 * for that view's scroll bar. AddSilverlightControl and RenderMobileControl both run the layout,
 * fill a data table and return a transit object; the mobile path also renders an image with colors
 * forced on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using Telerik.Windows.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardClientLibrary.ToolboxControls.Dataview;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSharedStructures.Security;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Messaging;
using Button = System.Windows.Controls.Button;
using Grid = DevExpress.Xpf.Grid.GridControl;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Manages the DataView control.
    /// </summary>
    public sealed partial class DXDataViewControl : DXDrillableGrid, ISilverlightControlProvider, IMobileControlProvider, ISelectingControl
    {
        #region Private Fields

        // Mode in which the toolbar is displayed.
        private ToolbarMode _toolbarMode = ToolbarMode.Full;

        /// <summary>
        /// Keyed by database name, each entry a sorted map from int to a list of ints.
        /// ResetSelectionButtonVisibility checks this table for the layout's database, and
        /// RestoreScreenSelectionClick reads and then removes that entry.
        /// </summary>
        private GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> _currentUserSelections;

        #endregion Private Fields

        #region Public Fields

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
        {
            // Creates an empty table on first read, and again after null is assigned, so readers
            // such as ResetSelectionButtonVisibility can call Contains without a null check.
            get => _currentUserSelections ?? (_currentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>());
            set => _currentUserSelections = value;
        }

        #endregion Public Fields

        #region Public Constructors

        public DXDataViewControl()
        {
            InitializeComponent();
            Initialize(false);

            // Connects the command.
            Action searchAction = () =>
            {
                // Assigning the search string can throw. On failure, a string containing "ss" is
                // retried with every "ss" replaced by "ß". Any other failure is swallowed and
                // leaves the previous search in place.
                try
                {
                    Grid.View.SearchString = SearchString;
                }
                catch
                {
                    if (SearchString.Contains("ss"))
                        Grid.View.SearchString = SearchString.Replace("ss", "ß");
                }
            };

            // Exposes the search action to XAML bindings; it pushes the current SearchString into
            // the grid view each time it runs.
            SearchCommand = new RelayCommand(searchAction);

            // Reacts only when all of these hold: this view is linked to a data view, the message
            // comes from that view, the inner scroll viewer and layout exist, and both views have
            // the same column index list in the same order. Then the grid gets a 13-pixel right
            // margin while the sender's vertical scroll bar is visible, and none otherwise, so
            // this grid leaves the same right-hand space as the sender.
            Messenger.Default.Register<ScrollDXMessage>(this, m =>
            {
                if (DataViewConfigurationProperties.LinkedDataView != Guid.Empty && m.SenderId == DataViewConfigurationProperties.LinkedDataView && _innerScrollViewer != null && Layout != null && Layout.CoreLayout.ByColIdx.SequenceEqual(m.ByColIdx))
                {
                    _grid.Margin = new Thickness(0, 0, (m.VerticalScrollBarVisibility == Visibility.Visible ? 13 : 0), 0);
                }
            });
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Backs the base class's grid with the _grid element defined in XAML.
        /// </summary>
        public override GridControl Grid => _grid;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool ShowSearchPanel
        {
            get => base.ShowSearchPanel;
            // ShowToolbar is false while the search panel is shown, so every change here must
            // refresh the toolbar bindings.
            set
            {
                base.ShowSearchPanel = value;
                RefreshToolbar();
            }
        }

        /// <summary>
        /// Returns if the Toolbox should be visible
        /// </summary>
        public bool ShowToolbar => Grid.Visibility == Visibility.Visible && DataViewConfigurationProperties.SlidingToolbarHidden == false && ShowSearchPanel == false;

        /// <summary>
        /// The toolbar margin.
        /// </summary>
        public Thickness ToolbarMargin => (IsMasterLayout == false || Layout.CoreLayout.Align == AlignDirection.Left) ? new Thickness(1, 0, 10, 0) : new Thickness(17, 0, 10, 0);

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Undoes the constructor's scroll-message registration, so a disposed control stops
        /// changing its grid margin.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            dataviewDropOverlay.Dispose();
            Messenger.Default.Unregister<ScrollDXMessage>(this);
        }

        /// <summary>
        /// Re-raises the toolbar notifications after the base class has handled the design mode
        /// switch.
        /// </summary>
        public override void DesignModeChanged(bool isdesignmode)
        {
            base.DesignModeChanged(isdesignmode);

            RefreshToolbar();
        }

        /// <summary>
        /// Switching to Dataentry mode collapses every toolbar element gated on Full or Select
        /// mode: extra icons, layout, point-and-click, insert, grouping and the selection buttons.
        /// It also makes ForceToolbarOpen true and shows the show-all button. Lock, performance and
        /// cart icons are not affected.
        /// </summary>
        public override void PostValueToDataEntryEngine(BoardDataViewValue value)
        {
            base.PostValueToDataEntryEngine(value);

            // If it's an ATO dataview we don't want to show the Toolbar.
            if (ExecuteDataEntryAfterEditing == false)
            {
                _toolbarMode = ToolbarMode.Dataentry;
                RefreshToolbar();
            }
        }

        /// <summary>
        /// Brings the placeholder back; DisplayLayoutResult hides it again once a result exists.
        /// </summary>
        public override void ResetDataEntryFromATOContainer()
        {
            placeholderImage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds a TransitDataView tied to masterObjectGuid and hands it, with targetList and the
        /// callback, to ExecuteLayoutAndAddSilverlightControl. It then fills the transit view's
        /// data table from the current Layout and Result, merging ATO and master data through
        /// MergeATOandMasterForSilverlight.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
        {
            var sldv = new TransitDataView(this, DataViewConfigurationProperties, masterObjectGuid, true);
            ExecuteLayoutAndAddSilverlightControl(sldv, targetList, layoutResults, ExecuteLayoutCallback);

            // CanInsertNewMember is copied onto the transit view only when there is no ATO
            // container or it is inactive; otherwise the value set up by the TransitDataView
            // constructor stands.
            var ATOContainer = GetMyATOContainer();
            if ((ATOContainer == null) || (ATOContainer.IsActive == false))
            {
                sldv.DataViewConfigurationProperties.CanInsertNewMember = DataViewConfigurationProperties.CanInsertNewMember;
            }

            // A failure here is ignored, and the table is filled with whatever
            // RowFormatterSettings currently hold.
            try
            {
                InitializeRowFormatterSettings();
            }
            catch
            {
            }

            DataTableUtils.FillDataTable(sldv, Layout, Result, DataViewConfigurationProperties, RowFormatterSettings, true, GetLastLayoutAnalysis(clientFilters), false, clientFilters, MergeATOandMasterForSilverlight());

            return sldv;
        }

        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
            return null;
        }

        /// <summary>
        /// Produces the mobile rendering. PrintColors is saved and forced on when forceColors is
        /// set, and a transit view with no master object and no target list is laid out and filled.
        /// The result is wrapped in a BoardMobileDataView, PrintColors is restored, and an image is
        /// generated. Example: with forceColors true and PrintColors false, the fill runs with
        /// colors on, the flag returns to false at the restore, then GenerateDataviewImage turns it
        /// on again for the image.
        /// </summary>
        public BoardMobileControl RenderMobileControl(ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Screen scr, string ImageFolderPath, string remoteImageFolderPath, bool forceColors)
        {
            var oldDvcp = DataViewConfigurationProperties.PrintColors;

            if (forceColors)
            {
                DataViewConfigurationProperties.PrintColors = true;
            }

            var dv = new TransitDataView(this, DataViewConfigurationProperties, Guid.Empty, true);
            ExecuteLayoutAndAddSilverlightControl(dv, null, layoutResults, ExecuteLayoutCallback);

            try
            {
                InitializeRowFormatterSettings();
            }
            catch
            {
            }

            // Unlike the Silverlight path, the eighth argument is true and an empty list replaces
            // the ATO/master merge.
            DataTableUtils.FillDataTable(dv, Layout, Result, DataViewConfigurationProperties, RowFormatterSettings, true, GetLastLayoutAnalysis(clientFilters), true, clientFilters, new List<int>());
            var bmc = new BoardMobileDataView(dv, dv.CompressedDataTable, Result.SpreadRowAttributes, Layout);

            // Restored before image generation; GenerateDataviewImage applies its own forced-color
            // step and undoes it afterwards.
            DataViewConfigurationProperties.PrintColors = oldDvcp;

            GenerateDataviewImage(ImageFolderPath, remoteImageFolderPath, bmc);

            return bmc;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// InsertNewMemberVisibility reads CanInsertNewMember, so a change to it refreshes the
        /// toolbar; other property names are passed to the base only.
        /// </summary>
        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ConfigurationPropertiesPropertyChanged(sender, e);

            if (e.PropertyName == "CanInsertNewMember")
            {
                RefreshToolbar();
            }
        }

        /// <summary>
        /// Hides the placeholder only when a result exists. It closes the search panel and clears
        /// its text before the base renders. Afterwards the mode returns to Full, and ToolbarMargin
        /// is re-notified because it depends on the layout's alignment. PerformanceReportClick
        /// relies on this to redisplay after fixes.
        /// </summary>
        protected override void DisplayLayoutResult()
        {
            if (Result != null)
            {
                placeholderImage.Visibility = Visibility.Hidden;
            }

            ShowSearchPanel = false;
            SearchString = null;

            base.DisplayLayoutResult();

            _toolbarMode = ToolbarMode.Full;

            NotifyPropertyChanged("ToolbarMargin");
            RefreshToolbar();
        }

        /// <summary>
        /// The placeholder image shares the main border's brush, so both areas show the same
        /// background.
        /// </summary>
        protected override void SetMainBackground(Brush background)
        {
            MainBrd.Background = background;
            placeholderImage.Background = background;
        }

        /// <summary>
        /// Example: dragging over three cells gives a count of 3, so the mode becomes Select and
        /// the Full-only tools hide while the selection buttons stay. Returning to a single cell
        /// sets Full. Any selection change also ends Dataentry mode.
        /// </summary>
        protected override void TableView_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            base.TableView_SelectionChanged(sender, e);

            // Show only the selection buttons if there is more than a selected cell.
            _toolbarMode = ((TableView)Grid.View).GetSelectedCells().Count > 1 ? ToolbarMode.Select : ToolbarMode.Full;
            RefreshToolbar();
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The toolbar getters are computed on every read, not stored, so bindings only update when
        /// notified. Any new property that depends on _toolbarMode, the layout or the selection
        /// must be added to this list.
        /// </summary>
        private void RefreshToolbar()
        {
            NotifyPropertyChanged("ForceToolbarOpen");
            NotifyPropertyChanged("LockIconsVisibility");
            NotifyPropertyChanged("SaveAndUndoVisibility");
            NotifyPropertyChanged("GroupingToolsVisibility");
            NotifyPropertyChanged("InsertNewMemberVisibility");
            NotifyPropertyChanged("SelectionButtonVisibility");
            NotifyPropertyChanged("ResetSelectionButtonVisibility");
            NotifyPropertyChanged("SelectionButtonsVisibility");
            NotifyPropertyChanged("PerformanceReport");
            NotifyPropertyChanged("PerformanceReportVisibility");
            NotifyPropertyChanged("ExtraIconsVisibility");
            NotifyPropertyChanged("ShowAllButtonsVisibility");
            NotifyPropertyChanged("LayoutVisibility");
            NotifyPropertyChanged("ResetButtonMargin");
            NotifyPropertyChanged("SelectButtonMargin");
            NotifyPropertyChanged("AddToCartVisibility");
            NotifyPropertyChanged("AddToCartButtonMargin");
            NotifyPropertyChanged("PointAndClickVisibility");
            NotifyPropertyChanged("ShowToolbar");
        }

        /// <summary>
        /// Opens the dialog to create a new member of the last entity by row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void InsertClick(object sender, RoutedEventArgs args)
        {
            // The new member is created for the last entity in ByRowIdx, so at least one row
            // entity is required.
            if (Layout.CoreLayout.ByRowIdx.Count > 0)
            {
                var ATOContainer = GetMyATOContainer();

                ATOEntityConfigurationHashtable entityConfig = null;
                // Outside an ATO container the builder receives a null entity configuration.
                if (ATOContainer != null) entityConfig = ATOContainer.ATOEntityConfiguration;

                var elementBuilder = new ElementBuilder(Layout.CoreLayout.DatabaseName, Layout.CoreLayout.ByRowIdx.Last(), entityConfig);
                var toolboksWindow = new BoardModalWindow(elementBuilder, elementBuilder.OKButton, elementBuilder.CancelButton);
                // Only closing with the builder's OK button re-runs ShowResult; cancel or other
                // closes leave the grid as it is.
                toolboksWindow.WindowClosed += (o, e) =>
                    {
                        if (e.ClickedClosingButton == ((ElementBuilder)e.DialogContent).OKButton)
                        {
                            ShowResult();
                        }
                    };

                toolboksWindow.Title = Localize.Me("Create a new member");
                toolboksWindow.ShowDialog(750, 500);
            }
            else
            {
                // Show warning if insert can't be done
                BoardMessageBox.Show("Cannot insert a new row if there aren't entities by row.", "Insert Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private bool IsFullyFlattenedDW()
        {
            // On a flat table with just one level, there are no groups to be expanded/collapsed.
            return DataViewConfigurationProperties.FlattenGroups && DataViewConfigurationProperties.FlattenLevel == 0;
        }

        /// <summary>
        /// Fixes the problems of the performance report that can be fixed, and shows the grid
        /// again.
        /// </summary>
        private void PerformanceReportClick(object sender, RoutedEventArgs e)
        {
            // Every reported problem is asked to fix itself against this control before the grid
            // is displayed again. The redisplay resets the toolbar to Full mode and re-evaluates
            // PerformanceReportVisibility.
            foreach (var problem in PerformanceReport.GetProblems())
            {
                problem.Fix(this);
            }
            DisplayLayoutResult();
        }

        private void ExpandClick(object sender, RoutedEventArgs e)
        {
            Grid.ExpandAllGroups();
        }

        private void CollapseClick(object sender, RoutedEventArgs e)
        {
            Grid.CollapseAllGroups();
        }

        #endregion Private Methods

        #region Custom SilverLight

        /// <summary>
        /// Turns PrintColors on only when it was off, and the finally block turns it back off even
        /// if image generation throws. A flag that was already on is left unchanged.
        /// </summary>
        private void GenerateDataviewImage(string ImageFolderPath, string remoteImagePath, BoardMobileDataView dv)
        {
            // Image for mobile clients always has colors
            bool changedPrintColors = false;
            if (DataViewConfigurationProperties.PrintColors == false)
            {
                DataViewConfigurationProperties.PrintColors = true;
                changedPrintColors = true;
            }

            try
            {
                PrintingGrid.GenerateDataviewImage(ImageFolderPath, remoteImagePath, dv);
            }
            finally
            {
                if (changedPrintColors) DataViewConfigurationProperties.PrintColors = false;
            }
        }

        #endregion Custom SilverLight

        #region Public Static Methods

        /// <summary>
        /// Builds a control with a fresh DataViewLayout. The passed layout goes through
        /// Cloner.XamlClone, and the selection is added to the clone's Selections, not to layout
        /// itself. The default size is 580 by 225.
        /// </summary>
        public static DXDataViewControl Create(CoreLayout layout, UserSelection select, Guid screenId)
        {
            var toolboxControl = new DXDataViewControl { Layout = new DataViewLayout() };

            var cl = Cloner.XamlClone(layout);

            toolboxControl.Layout.CoreLayout = cl;
            toolboxControl.Layout.CoreLayout.Selections.Add(select);

            toolboxControl.OwnerScreen = screenId;
            toolboxControl.ConfigurationProperties.Width = 580;
            toolboxControl.ConfigurationProperties.Height = 225;
            return toolboxControl;
        }

        #endregion Public Static Methods

        #region Search Panel

        private void SearchClick(object sender, RoutedEventArgs e)
        {
            ShowSearchPanel = true;
        }

        /// <summary>
        /// The comparison needs exact equality, so Ctrl+Shift+F or Ctrl+Alt+F does not open the
        /// panel. Through the ShowSearchPanel setter, opening the panel also hides the toolbar.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Control-F starts the search.
            if (e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control)
            {
                ShowSearchPanel = true;
            }
        }

        #endregion Search Panel

        #region Toolbar

        public bool ForceToolbarOpen
        {
            // True in Select and Dataentry modes, where the reduced toolbar is kept open.
            get { return _toolbarMode != ToolbarMode.Full; }
        }

        public Visibility ExtraIconsVisibility
        {
            get
            {
                return _toolbarMode == ToolbarMode.Full ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The exact inverse of ExtraIconsVisibility; clicking it calls ShowAllButtonsClick, which
        /// restores Full mode.
        /// </summary>
        public Visibility ShowAllButtonsVisibility
        {
            get
            {
                return _toolbarMode == ToolbarMode.Full ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void ShowAllButtonsClick(object sender, RoutedEventArgs e)
        {
            _toolbarMode = ToolbarMode.Full;
            RefreshToolbar();
        }

        public override Visibility AddToCartVisibility
        {
            get
            {
                // Independent of toolbar mode: collapsed with no current capsule, otherwise it
                // follows the capsule's cart tab setting.
                if (BoardContext.Current.CurrentCapsule == null) return Visibility.Collapsed;

                return BoardContext.Current.CurrentCapsule.SlidingPanelSettings.IsCartTabVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override Visibility LayoutVisibility
        {
            get
            {
                // Hidden outside Full mode and whenever CanOpenLayout is false.
                if (_toolbarMode != ToolbarMode.Full || CanOpenLayout == false)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility PerformanceReportVisibility
        {
            get
            {
                // Not gated by toolbar mode; it needs both CheckChanges and at least one
                // performance problem.
                return BoardContext.Current.CheckChanges && (PerformanceReport.HasPerformanceProblems) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public override Visibility LockIconsVisibility
        {
            get
            {
                // Any base value other than Visible, including Hidden, becomes Collapsed, so the
                // icons never reserve layout space.
                return base.LockIconsVisibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility SelectionButtonsVisibility
        {
            get
            {
                // Shows the button group if the select button is visible in Full or Select mode,
                // or the reset button is visible. Example: in Select mode with two cells selected
                // and the view not maximized, the select button and therefore the group are
                // visible.
                return ((_toolbarMode == ToolbarMode.Full || _toolbarMode == ToolbarMode.Select) && SelectionButtonVisibility == Visibility.Visible) || ResetSelectionButtonVisibility == Visibility.Visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Thickness ResetButtonMargin
        {
            get
            {
                // When both buttons show, reset has no left margin and select no right margin, so
                // they sit flush (0,3,6,2 beside 6,3,0,2). A lone button gets 6 pixels on both
                // sides.
                return SelectionButtonVisibility != Visibility.Visible ? new Thickness(6, 3, 6, 2) : new Thickness(0, 3, 6, 2);
            }
        }

        public Thickness SelectButtonMargin
        {
            get
            {
                return ResetSelectionButtonVisibility != Visibility.Visible ? new Thickness(6, 3, 6, 2) : new Thickness(6, 3, 0, 2);
            }
        }

        public Visibility SelectionButtonVisibility
        {
            get
            {
                // Needs at least one selected cell, so with a single selected cell it still shows
                // in Full mode. It hides while the view is maximized, matching the early return in
                // SelectClick.
                return (_toolbarMode == ToolbarMode.Full || _toolbarMode == ToolbarMode.Select) && ((TableView)Grid.View).GetSelectedCells().Count > 0 && IsMaximized == false ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ResetSelectionButtonVisibility
        {
            get
            {
                // Without a database list the reset button stays collapsed. Otherwise the layout's
                // database must be both available and present in CurrentUserSelections.
                if (BoardContext.Current.AvailableDatabases == null) return Visibility.Collapsed;

                return (_toolbarMode == ToolbarMode.Full || _toolbarMode == ToolbarMode.Select) && Layout != null
                       && BoardContext.Current.AvailableDatabases.Contains(Layout.CoreLayout.DatabaseName)
                       && CurrentUserSelections.Contains(Layout.CoreLayout.DatabaseName) && IsMaximized == false
                        ? Visibility.Visible
                        : Visibility.Collapsed;
            }
        }

        private void SelectClick(object sender, RoutedEventArgs e)
        {
            if (IsMaximized) return;

            // Stops when the pending data entry check returns false, before any selection is
            // applied.
            if (BoardClientLibrary.BoardClientUtils.CheckPendingDataEntry(OwnerScreenObj) == false) return;

            this.ApplySelection(this, GetAllSelectedValues());
        }

        private void RestoreScreenSelectionClick(object sender, RoutedEventArgs e)
        {
            if (IsMaximized) return;

            // The entity list is built from CurrentUserSelections, so the reset must happen before
            // that database's entry is removed. The removal then makes
            // ResetSelectionButtonVisibility collapse on the refresh below.
            this.ResetSelection(Layout.CoreLayout.DatabaseName, BoardClientLibrary.BoardClientUtils.GetEntitiesList(Layout.CoreLayout.DatabaseName, this.CurrentUserSelections), OwnerScreenObj);
            CurrentUserSelections.Remove(Layout.CoreLayout.DatabaseName);
            _toolbarMode = ToolbarMode.Full;
            RefreshToolbar();
        }

        public Visibility PointAndClickVisibility
        {
            get
            {
                if (_toolbarMode != ToolbarMode.Full)
                    return Visibility.Collapsed;

                // Requires Full mode, formulas enabled, unflattened groups, layout not denied, at
                // least a Designer license and a loaded layout.
                return BoardContext.Current.NexelEnabled && DataViewConfigurationProperties.FlattenGroups == false && BoardContext.Current.DenyLayout == false
                     && LicenseUtils.IsAtLeast(LicenseType.Designer) && Layout != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void PointAndClickClick(object sender, RoutedEventArgs e)
        {
            // The designer gets this control's screen, layout, result and configuration; the
            // context records its ID until the window closes.
            var designer = new DXPointAndClickControl(this.OwnerScreen, this.Layout, this.Result, this.DataViewConfigurationProperties, null);
            var designerWindow = new BoardModalWindow(designer, designer.Close) { Title = Localize.Me("Formulas editor") };

            designerWindow.WindowClosed += (o, e2) =>
            {
                // If the window is closed with the X button the CurrentLayoutOnNexelDesigner won't be null.
                BoardContext.Current.CurrentLayoutOnNexelDesigner = null;
                RefreshToolbar();

                this.Focus();
            };

            // Set before the dialog opens, so the designer's ID is in place while it is shown. The
            // close handler clears it whatever button closed the window.
            BoardContext.Current.CurrentLayoutOnNexelDesigner = designer.ID;
            designerWindow.ShowDialog(100, 100, 0, 0, true, false, true);
        }

        public Visibility InsertNewMemberVisibility
        {
            get
            {
                if (_toolbarMode != ToolbarMode.Full)
                    return Visibility.Collapsed;

                // Requires Full mode, CanInsertNewMember, at least an Administrator license, a
                // loaded layout and a database whose access mode is not ReadOnly.
                return DataViewConfigurationProperties.CanInsertNewMember && LicenseUtils.IsAtLeast(LicenseType.Administrator)
                     && Layout != null && BoardContext.Current.GetDbSecuritySettings(Layout.CoreLayout.DatabaseName).DbAccessMode != DatabaseAccessMode.ReadOnly ?
                      Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility GroupingToolsVisibility
        {
            get
            {
                if (_toolbarMode != ToolbarMode.Full)
                    return Visibility.Collapsed;

                // Don't display group tools when there is only one row header level.
                return Layout != null && Layout.CoreLayout.ByRowIdx.Count > 1 && IsFullyFlattenedDW() == false ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion Toolbar
    }
}
