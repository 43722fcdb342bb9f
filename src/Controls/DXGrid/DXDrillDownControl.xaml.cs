/*
 * Shows one level of a drill-down chain in a grid window and decides what happens when the user
 * drills further from a row. The control's level is the Level of the last entry in the shared
 * parent list. Actions live in a hashtable keyed by level that all levels share. Drilling looks up
 * the action at level + 1 and hands it to DrillDownHelper by its type, or opens a configuration
 * dialog when that level has no action. Layout edits and, on Dispose, the window's size and offset
 * are written back into the current level's ContinueDrillDownAction. Dispose then removes this
 * level's entry from the shared parent list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardProcedures;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardWindows;
using DevExpress.Xpf.Grid;
using RowData = DevExpress.Xpf.Grid.RowData;
using Size = System.Windows.Size;

namespace BoardToolbox.Controls.DXGrid
{
    public sealed partial class DXDrillDownControl : DXWindowedGridControl
    {
        /// <summary>
        /// Starts as disableAutosize and becomes true after a user resize or move; Dispose saves
        /// the window position only when it is true.
        /// </summary>
        private bool _savePosition;
        /// <summary>
        /// This list is shared with the other levels and is changed in place: Dispose removes this
        /// level's entry from it.
        /// </summary>
        private List<ParentDrillDown> _parentDrillDowns;
        private readonly DrillDownHashtable _originalDrilldownHashtable;
        private readonly RowFormat _customRowFormat;
        private readonly bool _isSimpleMode;
        /// <summary>
        /// Level captured once at construction, so Dispose can still find this control's own entry
        /// after deeper levels have appended to the shared list.
        /// </summary>
        private readonly int _level;
        private readonly bool _ignoreMaster;
        private readonly DrillDownControlMode _drillDownControlMode;

        public DXDrillDownControl(Guid id, Layout drilldownLayout, DrillDownHashtable originalDrilldownHashtable, LayoutResponse result, DataViewConfigurationProperties properties, List<ParentDrillDown> parentDrillDowns, Guid ownerScreen, bool isSimpleMode, RowFormat customRowFormat, IATOContainer atoContainer, bool disableAutosize, DrillDownControlMode drillDownControlMode, bool ignoreMaster = false)
            : base(disableAutosize, atoContainer, false)
        {
            _drillDownControlMode = drillDownControlMode;
            _savePosition = disableAutosize;
            _customRowFormat = customRowFormat;
            _isSimpleMode = isSimpleMode;
            _originalDrilldownHashtable = originalDrilldownHashtable;
            _parentDrillDowns = parentDrillDowns;
            // Precondition: parentDrillDowns must be non-null and non-empty, or this line throws.
            _level = parentDrillDowns[parentDrillDowns.Count - 1].Level;
            _ignoreMaster = ignoreMaster;

            OwnerScreen = ownerScreen;
            ID = id;
            DataContext = this;
            Layout = drilldownLayout;
            Result = result;
            ConfigurationProperties = properties;
            InitializeComponent();
            Initialize(false);

            // Removes any Width/Height bindings left after initialization, so the size is set
            // directly rather than through a binding.
            System.Windows.Data.BindingOperations.ClearBinding(this, WidthProperty);
            System.Windows.Data.BindingOperations.ClearBinding(this, HeightProperty);
            // The search command copies the current SearchString into the grid view, which applies
            // it as the grid's search filter.
            SearchCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => Grid.View.SearchString = SearchString);
        }

        public override bool IgnoreMaster
        {
            get
            {
                return _ignoreMaster;
            }
        }

        public override void InitializeRowFormatterSettings()
        {
            base.InitializeRowFormatterSettings();

            // With no custom format, the default row format chosen by the base class stays in
            // effect.
            if (_customRowFormat != null)
            {
                RowFormatterSettings.DefaultRowFormat = _customRowFormat;
            }
        }
        public override void LayoutModified()
        {
            base.LayoutModified();

            //Sets the new layout on the last continue drilldown action level
            ContinueDrillDownAction item = OriginalDrilldownHashtable[CurrentDrillLevel] as ContinueDrillDownAction;

            // The as-cast gives null when the current level's action is not a
            // ContinueDrillDownAction, and then layout changes are not stored.
            if (item != null)
            {
                // A layout with no blocks clears the stored layout and closes the hosting
                // RibbonWindow. Any other layout is cloned into the action as the layout to reopen
                // with.
                if (Layout != null && Layout.CoreLayout.Blocks.Count == 0)
                {
                    item.OptionalLayout = null;
                    RibbonWindow parent = (RibbonWindow)BoardClientUtils.FindParent(this, typeof(RibbonWindow));

                    if (parent != null)
                    {
                        parent.Close();
                    }
                }
                else
                {
                    item.OptionalLayout = Cloner.Clone(Layout);
                    // Page entities are cleared on the stored layout, so it keeps no page
                    // selections.
                    if (item.OptionalLayout != null) item.OptionalLayout.CoreLayout.EntitiesByPage.Clear();
                }
            }
        }

        /// <summary>
        /// Read from the list on each call, unlike _level, so it follows whatever entry is
        /// currently last; it throws when the list is empty.
        /// </summary>
        public int CurrentDrillLevel
        {
            get
            {
                return ParentDrillDowns[ParentDrillDowns.Count - 1].Level;
            }
        }

        public override AbstractDrillDownAction NextLevelDrillDownAction
        {
            get
            {
                // Returns null rather than throwing when the next level has no configured action.
                if (!OriginalDrilldownHashtable.ContainsKey(CurrentDrillLevel + 1))
                {
                    return null;
                }
                return OriginalDrilldownHashtable[CurrentDrillLevel + 1];
            }
        }

        public Visibility CanOpenLayoutVisibility
        {
            get
            {
                // When a layout can be opened, visibility falls through to ShowAsDrilldown, which
                // is visible only in Windowed mode.
                if (!CanOpenLayout)
                {
                    return Visibility.Collapsed;
                }
                return ShowAsDrilldown;
            }
        }

        public Visibility ShowAsDrilldown
        {
            get
            {
                if (_drillDownControlMode != DrillDownControlMode.Windowed)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public DrillDownHashtable OriginalDrilldownHashtable
        {
            get
            {
                return _originalDrilldownHashtable;
            }
        }

        public List<ParentDrillDown> ParentDrillDownsForItemsControl
        {
            get
            {
                // Builds a new list on each read, leaving out parents with a null or empty Title.
                return ParentDrillDowns.Where(x => !string.IsNullOrEmpty(x.Title)).ToList();
            }
        }

        public List<ParentDrillDown> ParentDrillDowns
        {
            get
            {
                return _parentDrillDowns ?? (_parentDrillDowns = new List<ParentDrillDown>());
            }
        }

        public override Button Close
        {
            get
            {
                return _closeButton;
            }
        }

        public override GridControl Grid
        {
            get
            {
                return _grid;
            }
        }

        protected override Size WindowMargin
        {
            get
            {
                // The vertical margin grows by 50 per level; for example, level 2 gives a 75 x 225
                // margin.
                return new Size(75, 125 + 50 * CurrentDrillLevel);
            }
        }

        protected override int WindowLevel
        {
            get
            {
                return CurrentDrillLevel;
            }
        }

        protected override double WindowMinHeight
        {
            get
            {
                return 400;
            }
        }

        #region KeyManagement
        private void DXDrillDownControl_OnKeyUp(object sender, KeyEventArgs e)
        {
            // F5 refreshes, F9 saves, and Escape raises the close button's Click so the same close
            // handlers run. Ctrl+F opens search only when Control is the sole modifier.
            if (e.Key == Key.F5)
            {
                ShowResult();
            }
            else if (e.Key == Key.F9)
            {
                SaveClick(null, null);
            }
            else if (e.Key == Key.Escape)
            {
                _closeButton.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            else if (e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control)
            {
                ShowSearchPanel = true;
            }
        }
        #endregion

        #region Printing
        protected override void PrintClick(object sender, RoutedEventArgs e)
        {
            // Colour printing is switched off before the print grid is built.
            this.DataViewConfigurationProperties.PrintColors = false;
            DataViewControl grid = PrintingGrid;
            // Tag becomes a breadcrumb of every parent's page descriptions joined by " / ". For
            // example, A and B give "A / B / ", and the trailing separator is then cut to "A / B".
            grid.Tag = string.Empty;
            foreach (ParentDrillDown item in ParentDrillDowns)
            {
                foreach (LayoutEntityByPage page in item.PreviousEntitities)
                {
                    grid.Tag += (page.CurrentElementDescription) + " / ";
                }
            }
            if (!string.IsNullOrEmpty((string)grid.Tag))
            {
                string tag = (string)grid.Tag;
                grid.Tag = tag.Remove(tag.Length - " / ".Length);
            }
            BoardPrintDialog diag = new BoardPrintDialog(grid, OwnerScreenObj);
            new BoardModalWindow(diag, new Button[] { diag.OKButton, diag.CancelButton }) { Title = Localize.Me("Print") }.ShowDialog();
        }
        #endregion

        #region DrillDown
        protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // When drill-down is disabled on this data view, neither the row path nor the
            // procedure path runs.
            if (DrillDownHelper.DrillDownIsDisabledOnDataView(this))
            {
                return;
            }

            // A RowData parameter means a drill from a row. A CoreProcedure parameter, checked
            // below, runs a procedure against the focused row.
            RowData parameter = e.Parameter as RowData;

            if (parameter != null)
            {
                int num = CurrentDrillLevel + 1;

                if (OriginalDrilldownHashtable.ContainsKey(num))
                {
                    // The row's first cell must hold a BoardDataViewValue; its RowAttribute
                    // identifies the selected row for the next level.
                    OpenDrillDownWindow(OriginalDrilldownHashtable[num], ((BoardDataViewValue)((DataRowView)parameter.Row)[0]).RowAttribute);
                }
                else
                {
                    // No action is configured for the next level yet, so the configuration dialog
                    // is opened instead.
                    OnConfigureDrillDownCommand(sender, e);
                }
            }

            var procedureName = e.Parameter as Procedures.CoreProcedure;

            if (procedureName != null && Grid.View.FocusedRow is DataRowView)
            {
                // The procedure path runs only when the next level's action is a
                // ProcedureDrillDownAction; otherwise the parameter is ignored.
                var drillDownAction = NextLevelDrillDownAction as ProcedureDrillDownAction;

                if (drillDownAction != null)
                {
                    var innerLevel = CurrentDrillLevel + 1;
                    var selectedRow = ((BoardDataViewValue)((DataRowView)Grid.View.FocusedRow)[0]).RowAttribute;

                    DrillDownHelper.ExecuteProcedure(Layout, OriginalDrilldownHashtable, innerLevel, drillDownAction, procedureName, CurrentScreenFilters, Layout.CoreLayout.DatabaseName, ParentDrillDowns, selectedRow, Result, false);
                }
            }
        }

        protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (DrillDownHelper.DrillDownIsDisabledOnDataView(this))
            {
                return;
            }

            var row = e.Parameter as RowData;

            if (row != null)
            {
                var nextLevel = CurrentDrillLevel + 1;

                // Passing the existing next-level action to the dialog lets the dialog start from
                // the current configuration.
                var drilldownWindow = OriginalDrilldownHashtable.ContainsKey(nextLevel) ? new DrillDownWindow(Layout, OriginalDrilldownHashtable[nextLevel], false)
                                                                                        : new DrillDownWindow(Layout, false);
                // Simple mode is used when this window is maximized or when the context's
                // CheckChanges is off.
                drilldownWindow.IsSimpleMode = IsMaximized || !BoardContext.Current.CheckChanges;

                var modal = new BoardModalWindow(drilldownWindow, new[] { drilldownWindow.OkButton, drilldownWindow.CancelButton }) { Title = Localize.Me("Drill Down Configuration") };

                modal.WindowClosed += delegate(object sender2, DialogCloseEventArgs args2)
                {
                    // Cancel leaves everything unchanged. On OK, a chosen action is opened at
                    // once, and an empty choice removes the next level's existing action.
                    if (args2.ClickedClosingButton == drilldownWindow.OkButton)
                    {
                        if (drilldownWindow.TrueAction != null)
                        {
                            OpenDrillDownWindow(drilldownWindow.TrueAction, (((BoardDataViewValue)((DataRowView)row.Row)[0]).RowAttribute));
                        }
                        else if (OriginalDrilldownHashtable.ContainsKey(nextLevel))
                        {
                            OriginalDrilldownHashtable.Remove(nextLevel);
                        }
                    }
                };
                modal.ShowDialog();

                // The event is marked handled only when a row parameter was present.
                e.Handled = true;
            }
        }

        protected override void OpenDrillDownWindow(AbstractDrillDownAction action, SpreadRowAttribute selectedRow)
        {
            var innerLevel = CurrentDrillLevel + 1;

            // Picks the helper by the action's concrete type. Any other action type is only stored
            // at the next level, through AddOrReplace, and nothing opens.
            if (action is ContinueDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillDown(Layout, OriginalDrilldownHashtable, Result, (ContinueDrillDownAction)action, selectedRow, DataViewConfigurationProperties, innerLevel, ParentDrillDowns,
                                                 OwnerScreenObj, _isSimpleMode, false, _customRowFormat, GetMyATOContainer(), IgnoreMaster);
            }
            else if (action is GotoScreenDrillDownAction)
            {
                DrillDownHelper.ExecuteGotoScreen(Layout, OriginalDrilldownHashtable, innerLevel, (GotoScreenDrillDownAction)action, BoardContext.Current.CurrentCapsule.Path, Layout.CoreLayout.DatabaseName, CurrentScreenFilters, ParentDrillDowns, selectedRow, Result, false);
            }
            else if (action is DrillThroughDrillDownAction)
            {
                DrillDownHelper.ExecuteDrillThrough(Layout, OriginalDrilldownHashtable, innerLevel, (DrillThroughDrillDownAction)action, CurrentScreenFilters, Layout.CoreLayout.DatabaseName, ParentDrillDowns, selectedRow, Result, false);
            }
            else
            {
                //AddOrReplace replaces or adds the item to the drilldown for such level
                OriginalDrilldownHashtable.AddOrReplace(innerLevel, action);
            }
       }

        protected override DrillDownHashtable GetDrillDownHashtable()
        {
            // Gives the base class the same shared hashtable that this control changes.
            return _originalDrilldownHashtable;
        }

        protected override List<ParentDrillDown> GetParentDrillDowns()
        {
            return ParentDrillDowns;
        }

        #endregion

        #region Window Placement and Size
        private void DXDrillDownControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes before the control is loaded and rendered come from initial layout, so
            // they do not mark the position for saving.
            if (IsLoaded && IsLayoutRendered)
            {
                _savePosition = true;
            }
        }

        protected override void WindowLocationChanged(object sender, EventArgs e)
        {
            base.WindowLocationChanged(sender, e);

            if (IsLoaded && IsLayoutRendered)
            {
                _savePosition = true;
            }
        }

        public override void Dispose()
        {
            // The position is saved before this level's entry is removed, because
            // SaveWindowPosition uses CurrentDrillLevel, which would otherwise point at the parent
            // level.
            if (_savePosition)
            {
                SaveWindowPosition();
            }

            // Searches from the end and stops at the first match, so only one entry with this
            // control's level is disposed and removed.
            for (int i = ParentDrillDowns.Count - 1; i >= 0; i--)
            {
                if (ParentDrillDowns[i].Level == _level)
                {
                    ParentDrillDowns[i].Dispose();
                    ParentDrillDowns.RemoveAt(i);
                    break;
                }
            }

            base.Dispose();
        }

        private void SaveWindowPosition()
        {
            // When no hosting Window is found, nothing is saved.
            Window window = BoardClientUtils.FindParent(this, typeof(Window)) as Window;
            if (ParentDrillDowns.Count > 0 && OriginalDrilldownHashtable.Contains(CurrentDrillLevel))
            {
                ContinueDrillDownAction currentAction = OriginalDrilldownHashtable[CurrentDrillLevel] as ContinueDrillDownAction;
                if (currentAction != null)
                {
                    if (window != null)
                    {
                        currentAction.Width = window.ActualWidth;
                        currentAction.Height = window.ActualHeight;

                        // Size is stored in absolute terms and position as offsets from the main
                        // window.
                        Point mainPos = BoardContext.Current.GetMainWindowPosition();
                        double top = mainPos.Y;
                        double left = mainPos.X;

                        currentAction.RelativeTop = window.Top - top;

                        // On OS version 6.0 with desktop composition enabled, the stored top
                        // offset is reduced by a fixed 28.
                        if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0 && GlassHelper.DwmIsCompositionEnabled())
                        {
                            currentAction.RelativeTop -= 28;
                        }

                        currentAction.RelativeLeft = window.Left - left;
                        // The absolute Top/Left are zeroed, so only the relative offsets keep the
                        // position here.
                        currentAction.Top = 0;
                        currentAction.Left = 0;
                    }
                }
            }
        }
        #endregion
    }
}
