/*
 * Carries out the actions a user can trigger by drilling from a data view row: a drill-through
 * into a browse window of raw rows, running a procedure, jumping to another screen, or opening a
 * nested drill-down window. Each action has an overload taking the selected row, which turns it
 * into entity/element pairs and delegates to the overload taking that list. The first three
 * actions pass through ManageWindowsAndUpdateFilters, which may record the action in the
 * drill-down hashtable at its level and narrows a clone of the filters by the current pairs plus
 * those of every parent drill. Drill-through and drill-down fetch their data on a background
 * worker, setting the wait cursor before it starts.
 */
namespace BoardToolbox.Controls
{
    using ActiproSoftware.Windows.Controls.Ribbon;
    using BoardBaseClasses;
    using BoardClientLibrary;
    using BoardProcedures;
    using BoardServerInterface;
    using BoardSharedStructures;
    using BoardUILibrary;
    using BoardUtilities;
    using BoardUtilities.Globalization;
    using BoardWindows;
    using Controls.DXGrid;
    using DevExpress.Xpf.Grid;
    using GalaSoft.MvvmLight.Command;
    using Procedures;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public static class DrillDownHelper
    {
        /// <summary>
        /// Drilling is refused when the configuration disables it, when the control is maximized,
        /// when there is no layout, when the layout aligns vertically in both directions, or when
        /// any block uses point-and-click with or without a link. The null check on Layout must
        /// come before the CoreLayout reads below, or they would throw.
        /// </summary>
        public static bool DrillDownIsDisabledOnDataView(this BoardToolboxControlWithLayout control)
        {
            if (control.ConfigurationProperties.DisableDrillDown)
                return true;
            if (control.IsMaximized)
                return true;
            if (control.Layout == null)
                return true; // non ci sono blocchi disponibili
            if (control.Layout.CoreLayout.Align == AlignDirection.VerticalBiDirectional)
                return true;
            if (control.Layout.CoreLayout.Blocks.Any(x => x.Value.PointAndClickMode == PointAndClickMode.pointAndClick || x.Value.PointAndClickMode == PointAndClickMode.pointAndClickNoLink))
                return true;
            return false;
        }

        public static void ExecuteDrillThrough(Layout layout, DrillDownHashtable originalDrilldownHashtable, int level, DrillThroughDrillDownAction action, ClientFilters filters, string database, List<ParentDrillDown> list,
            SpreadRowAttribute selectedRow, LayoutResponse result, bool drillFromButton)
        {
            // Turns the selected row of the response into the entity/element pairs that identify
            // it in the layout.
            List<LayoutEntityByPage> listDrillDown = LayoutUtilities.CreateListDrillDownFrom(layout.CoreLayout, result, selectedRow);
            ExecuteDrillThrough(originalDrilldownHashtable, level, action, layout.CoreLayout, filters, database, list, listDrillDown, result, drillFromButton);
        }

        public static void ExecuteDrillThrough(DrillDownHashtable originalDrilldownHashtable, int level, DrillThroughDrillDownAction action, CoreLayout layout, ClientFilters filters, string database, List<ParentDrillDown> list,
                                            List<LayoutEntityByPage> listDrillDown, LayoutResponse result, bool drillFromButton)
        {
            // Header text for the browse window: each parent drill title on its own line, then one
            // "Entity <element> " pair per selected entity, then a final line break.
            StringBuilder sb = new StringBuilder();
            if (list != null)
            {
                foreach (ParentDrillDown pdd in list)
                    sb.AppendLine(pdd.Title);
            }
            if (listDrillDown != null)
            {
                foreach (LayoutEntityByPage lay in listDrillDown)
                    sb.Append(BoardContext.Current.GetDataDictionary(database).Entities[lay.EntityIdx] + " <" + lay.CurrentElementDescription.Trim() + "> ");
            }
            sb.AppendLine();
            // Parent windows stay open here, since the browse window opens as a modal dialog above
            // them; a null list is replaced by an empty one through the ref parameter.
            ClientFilters actionFilters = GetWindowsAndUpdateFilters(originalDrilldownHashtable, level, action, database, filters, ref list, listDrillDown, drillFromButton);
            // Folds the layout's own references into the narrowed selection for this database
            // before it is sent to the server.
            actionFilters.Selections[database] = ClientFilters.MergeFilters(layout.References, actionFilters.Selections[database]);

            var worker = new BoardSilverlightSharedStructures.BoardBackgroundWorker<object, DataTable>();
            // Runs off the UI thread; the server returns the raw rows behind the selected cell as
            // a DataTable.
            worker.DoWork += (o, workEvents) =>
            {
                    workEvents.Result = BoardServerInterface.ExecuteDrillThrough(database, action.Idx, actionFilters);
            };
            // Clears the wait cursor, then opens an 800 by 600 modal browse window when any row
            // came back, or warns otherwise.
            worker.RunWorkerCompleted += (o, workEvents) =>
            {
                    MouseManager.SetToNull();
                    if (workEvents.Result.Rows.Count > 0)
                    {
                        BrowseWindow bw = new BrowseWindow(workEvents.Result, sb.ToString());
                        BoardModalWindow mw = new BoardModalWindow(bw, bw.Close) { Title = Localize.Me("Drill Through") };
                        mw.ShowDialog(800, 600, true);
                    }
                    else
                    {
                        BoardMessageBox.Show("No rows returned.", "Server error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
            };
            // Clears the wait cursor and shows the server's error message.
            worker.RunWorkerFailed += (o, workEvents) =>
            {
                    MouseManager.SetToNull();
                    BoardMessageBox.Show(Localize.Me("Error:\r\n") + workEvents.Error.Message, Localize.Me("Server error"), MessageBoxButton.OK, MessageBoxImage.Exclamation, false);
            };
            // The wait cursor is set before starting so that the completion and failure handlers
            // can reset it.
            MouseManager.SetWait();
            worker.RunWorkerAsync();
        }

        public static void ExecuteProcedure(Layout layout, DrillDownHashtable originalDrilldownHashtable, int level, ProcedureDrillDownAction action, CoreProcedure selectedCp, ClientFilters filters, string database, List<ParentDrillDown> list,
                                            SpreadRowAttribute selectedRow, LayoutResponse result, bool drillFromButton)
        {
            List<LayoutEntityByPage> listDrillDown = LayoutUtilities.CreateListDrillDownFrom(layout.CoreLayout, result, selectedRow);
            ExecuteProcedure(originalDrilldownHashtable, level, action, selectedCp, filters, database, list, listDrillDown, result, drillFromButton);
        }

        public static void ExecuteProcedure(DrillDownHashtable originalDrilldownHashtable, int level, ProcedureDrillDownAction action, CoreProcedure selectedCp, ClientFilters filters, string database, List<ParentDrillDown> list,
                                            List<LayoutEntityByPage> listDrillDown, LayoutResponse result, bool drillFromButton)
        {
            // Closes every parent drill window before the procedure runs, so it works on the
            // narrowed filters without the drill dialogs still open.
            ClientFilters actionFilters = CloseWindowsAndUpdateFilters(originalDrilldownHashtable, level, action, database, filters, ref list, listDrillDown, drillFromButton);
            if (BoardContext.Current.CurrentScreen != null)
                BoardContext.Current.CurrentScreen.IsChanged = true;
            // No third argument is passed; the procedure receives only the drill-narrowed filters.
            ClientProcedureRunner.RunProcedure(selectedCp, actionFilters, null);
        }

        public static void ExecuteGotoScreen(Layout layout, DrillDownHashtable originalDrilldownHashtable, int level, GotoScreenDrillDownAction action, string capsulePath, string database, ClientFilters filters,
                                            List<ParentDrillDown> list, SpreadRowAttribute selectedRow, LayoutResponse result, bool drillFromButton)
        {
            List<LayoutEntityByPage> listDrillDown = LayoutUtilities.CreateListDrillDownFrom(layout.CoreLayout, result, selectedRow);
            ExecuteGotoScreen(originalDrilldownHashtable, level, action, capsulePath, database, filters, list, listDrillDown, result, drillFromButton);
        }

        public static void ExecuteGotoScreen(DrillDownHashtable originalDrilldownHashtable, int level, GotoScreenDrillDownAction action, string capsulePath, string database, ClientFilters filters,
                                             List<ParentDrillDown> list, List<LayoutEntityByPage> listDrillDown, LayoutResponse result, bool drillFromButton)
        {
            // Parent drill windows are closed first, because the target screen replaces the drill
            // context.
            ClientFilters actionFilters = CloseWindowsAndUpdateFilters(originalDrilldownHashtable, level, action, database, filters, ref list, listDrillDown, drillFromButton);
            // The last argument is true only when the action asks to open the screen on top of the
            // current one.
            AutomaticProcedureGenerator.ExecuteGotoScreenFromDrilldown(action.ScreenGuid, database, capsulePath, actionFilters, action.Self, action.DrillToScreenMode == DrillToScreenMode.OnScreen);
        }

        /// <summary>
        /// Same as CloseWindowsAndUpdateFilters, except that the parent drill windows are left
        /// open.
        /// </summary>
        public static ClientFilters GetWindowsAndUpdateFilters(DrillDownHashtable originalDrilldownHashtable, int level, AbstractDrillDownAction action, string database, ClientFilters filters, ref List<ParentDrillDown> list,
                                                               IEnumerable<LayoutEntityByPage> listDrillDown, bool drillFromButton)
        {
            return ManageWindowsAndUpdateFilters(originalDrilldownHashtable, level, action, database, filters, ref list, listDrillDown, drillFromButton, false);
        }

        static ClientFilters CloseWindowsAndUpdateFilters(DrillDownHashtable originalDrilldownHashtable, int level, AbstractDrillDownAction action, string database, ClientFilters filters, ref List<ParentDrillDown> list,
                                                          IEnumerable<LayoutEntityByPage> listDrillDown, bool drillFromButton)
        {
            return ManageWindowsAndUpdateFilters(originalDrilldownHashtable, level, action, database, filters, ref list, listDrillDown, drillFromButton, true);
        }

        /// <summary>
        /// Builds the filters for a drill action. The current row's pairs come first, then the
        /// previous entities of each parent drill in list order. For example, a row selecting
        /// Product A under a parent drill on Region North yields filters restricted to both. The
        /// caller's filters are never modified, because a clone is narrowed instead. listDrillDown
        /// must not be null, since it seeds the list.
        /// </summary>
        static ClientFilters ManageWindowsAndUpdateFilters(DrillDownHashtable originalDrilldownHashtable, int level, AbstractDrillDownAction action, string database, ClientFilters filters,
                                                           ref List<ParentDrillDown> parentDrills, IEnumerable<LayoutEntityByPage> listDrillDown, bool drillFromButton, bool closeWindows)
        {
            // Because parentDrills is a ref parameter, the caller's variable receives this new
            // empty list.
            if (parentDrills == null)
                parentDrills = new List<ParentDrillDown>();
            // Drills started from a button leave the stored action untouched; row drills record
            // theirs, replacing any action already stored at this level.
            if (!drillFromButton)
                originalDrilldownHashtable.AddOrReplace(level, action);
            ClientFilters actionFilters = Cloner.Clone(filters);

            var allEntitiesByPage = new List<LayoutEntityByPage>(listDrillDown);
            allEntitiesByPage.AddRange(parentDrills.SelectMany(pdd => pdd.PreviousEntitities));
            // Condenses all pairs into the integer-keyed selection map that UpdateFilters applies
            // to this database's filters.
            SortedDictionary<int, List<int>> selections = LayoutUtilities.ConvertEntitiesByPageToSelections(allEntitiesByPage);

            ClientFilters.UpdateFilters(database, actionFilters, selections);
            if (closeWindows)
            {
                // Works on a reversed copy so windows close from the most recent drill back to the
                // first, while the caller's list keeps its order.
                List<ParentDrillDown> revertParents = parentDrills.ToList();
                revertParents.Reverse();
                foreach (ParentDrillDown pdd in revertParents)
                {
                    if (pdd.ContainingWindow != null)
                        pdd.ContainingWindow.Close();
                    // Cleared even when already null, so a later call never tries to close the
                    // same window twice.
                    pdd.ContainingWindow = null;
                } 
            }
            return actionFilters;
        }

        /// <summary>
        /// Opens a nested drill-down window that breaks the selected row down by action.Entity. The
        /// layout is adjusted, the data is fetched from the server, and the result is shown in a
        /// DXDrillDownControl inside a modal window. That window is recorded in a new
        /// ParentDrillDown entry so later actions can close it. Nothing happens when action.Entity
        /// is zero or negative.
        /// </summary>
        public static void ExecuteDrillDown(Layout baseLayout, DrillDownHashtable originalDrilldownHashtable, LayoutResponse result, ContinueDrillDownAction action, List<LayoutEntityByPage> entitiesByPage, DataViewConfigurationProperties properties,
                                            int level, List<ParentDrillDown> list, Screen ownerScreen, bool isSimpleMode, bool drillFromButton, RowFormat customRowFormat, IATOContainer atoContainer, bool ignoreMaster)
        {
            int entityDrillBy = action.Entity;
            if (entityDrillBy > 0)
            {
                // An optional layout replaces the base layout, but the selected entity pairs of
                // the original layout are copied over. The copy is taken before baseLayout is
                // reassigned, because the clone would otherwise lose them.
                if (action.OptionalLayout != null)
                {
                    var entityList = new List<LayoutEntityByPage>(baseLayout.CoreLayout.EntitiesByPage);
                    baseLayout = Cloner.Clone(action.OptionalLayout);
                    baseLayout.CoreLayout.EntitiesByPage.Clear();
                    baseLayout.CoreLayout.EntitiesByPage.AddRange(entityList);
                    // If the optional layout has no row entities, the drilled entity becomes its
                    // only row.
                    if (baseLayout.CoreLayout.ByRowIdx.Count == 0)
                    {
                        baseLayout.CoreLayout.ByRowIdx.Add(entityDrillBy);
                    }
                }
                // Cloned so that the column widths set below do not change the caller's
                // properties.
                properties = Cloner.XamlClone(properties);
                if (!drillFromButton)
                {
                    // Column widths carry over between drills at the same level. If a continue
                    // action with non-empty widths was already stored here, the new action and the
                    // properties reuse them; otherwise they take the properties' widths. For
                    // example, the first drill at level 2 stores the current widths, and a later
                    // drill at level 2 inherits them.
                    GuidDoubleHashtable columnToHide = null;
                    if(originalDrilldownHashtable.ContainsKey(level) && originalDrilldownHashtable[level] is ContinueDrillDownAction)
                        columnToHide = ((ContinueDrillDownAction)originalDrilldownHashtable[level]).ColumnsWidths;
                    originalDrilldownHashtable.AddOrReplace(level, new ContinueDrillDownAction(entityDrillBy, action.OptionalLayout));
                    ContinueDrillDownAction drillable = (ContinueDrillDownAction)originalDrilldownHashtable[level];
                    drillable.ColumnsWidths = columnToHide == null || columnToHide.Count == 0 ? properties.ColumnsWidths : columnToHide;
                    properties.ColumnsWidths = drillable.ColumnsWidths;
                }
               
                // Element descriptions are cleared only when no optional layout is supplied.
                bool isClearDescriptions = action.OptionalLayout == null;
                // One ID is shared by the master-selection changes, the server request and the
                // drill-down control, so that they refer to the same control.
                Guid controlID = Guid.NewGuid();
                Layout drillLayout = GenericSpreadMetaData.ModifyLayoutForDrilldown(entitiesByPage, baseLayout, entityDrillBy, isClearDescriptions);

                // The master selection is skipped when there is no owner screen or ignoreMaster is
                // set. BoardContext.Current.CurrentScreen is read below without a null check, so
                // it must exist.
                MasterSelection ms = ownerScreen == null || ignoreMaster ? null : ownerScreen.CurrentMasterSelection;
                drillLayout.CoreLayout = CoreLayout.ModifyLayoutForMasterSelection(controlID, ms, drillLayout.CoreLayout, drillLayout.CoreLayout.DatabaseName, BoardContext.Current.CurrentScreen.GetFilters(drillLayout.CoreLayout.DatabaseName), true);
                // Two titles are built from the same pairs: plain text for the ParentDrillDown
                // entry, and a FlowDocument with each entity name in bold.
                StringBuilder sb = new StringBuilder();
                FlowDocument richTitle = new FlowDocument();
                Paragraph paragraph = new Paragraph();
                foreach (LayoutEntityByPage lay in entitiesByPage)
                {
                    sb.Append(BoardContext.Current.GetDataDictionary(drillLayout.CoreLayout.DatabaseName).Entities[lay.EntityIdx] + " <" + lay.CurrentElementDescription.Trim() + "> ");
                    paragraph.Inlines.Add(new Bold(new Run(BoardContext.Current.GetDataDictionary(drillLayout.CoreLayout.DatabaseName).Entities[lay.EntityIdx].ToString())));
                    paragraph.Inlines.Add(new Run(" " + lay.CurrentElementDescription.Trim() + "   "));
                }
                richTitle.Blocks.Add(paragraph);

                // Only the copy sent to the server has all blocks visible and the ATO tuners
                // applied; the control keeps drillLayout.
                Layout clyOrig = drillLayout.GetLayoutWithAllBlocksVisible(true);
                CoreLayout cLyt = CoreLayout.ModifyLayoutForATOTuners(clyOrig.CoreLayout, atoContainer);

                var worker = new BoardSilverlightSharedStructures.BoardBackgroundWorker<object, LayoutResponse>();
                worker.DoWork += (sender, e) =>
                {
                        // Uses the current screen's filters, name and GUID, and an empty capsule
                        // path when no capsule is open.
                        e.Result = BoardServerInterface.ExecuteLayoutToSpread(cLyt, controlID, cLyt.DatabaseName, BoardContext.Current.CurrentScreen.GetFilters(cLyt.DatabaseName), null,
                                                                                BoardContext.Current.CurrentScreen.ScreenName, BoardContext.Current.CurrentCapsule == null ? string.Empty : BoardContext.Current.CurrentCapsule.Path, 
                                                                                BoardContext.Current.CurrentScreen.Guid);                   
                };

                worker.RunWorkerCompleted += (sender, e) =>
                {
                        LayoutResponse result2 = e.Result;
                        // A null response ends the handler without opening a window.
                        if (result2 == null)
                            return;

                        if (list == null)
                            list = new List<ParentDrillDown>();
                        // The list is created lazily and grows by one entry per nested drill. The
                        // new entry is last, so it is the one the window is attached to below.
                        list.Add(new ParentDrillDown(richTitle, sb.ToString(), level, entityDrillBy, entitiesByPage));

                        // The true/false argument is true when the action sets a width or a
                        // height.
                        DXDrillDownControl nvdc = new  DXDrillDownControl(controlID, drillLayout, originalDrilldownHashtable, result2, properties, list, ownerScreen == null ? BoardContext.Current.CurrentScreen.Guid : ownerScreen.Guid, isSimpleMode, customRowFormat, atoContainer,
                                                                     action.Width != 0 || action.Height != 0, DrillDownControlMode.Windowed, ignoreMaster);

                        BoardModalWindow mw = new BoardModalWindow(nvdc, nvdc.Close);
                        // The title names the last row entity of the drill layout, found through
                        // the ByRowIdx count.
                        mw.Title = Localize.Me("Drill down by ") + BoardClientLibrary.LayoutUtilities.GetRowEntities(drillLayout.CoreLayout)[drillLayout.CoreLayout.ByRowIdx.Count - 1].Description;

                        // Recording the window lets CloseWindowsAndUpdateFilters close it when a
                        // later procedure or go-to-screen action runs from a nested drill.
                        list[list.Count - 1].ContainingWindow = mw;

                        double x = 0, y = 0;
                        // Sizes below 50 fall back to 800 by 400; for example, Width 30 and Height
                        // 0 give an 800 by 400 window. A positive Top or Left is used as an
                        // absolute position; otherwise the relative offset is added to the main
                        // window's position, so RelativeLeft 20 with the main window at X 100
                        // gives x 120.
                        if (action.Width != 0 || action.Height != 0)
                        {
                            double w = action.Width < 50 ? 800 : action.Width;
                            double h = action.Height < 50 ? 400 : action.Height;
                            Point positionMainWindow = BoardContext.Current.GetMainWindowPosition();
                            y = action.Top > 0 ? action.Top : action.RelativeTop + positionMainWindow.Y;
                            x = action.Left > 0 ? action.Left : action.RelativeLeft + positionMainWindow.X;
                            mw.ShowDialog(w, h, x, y, true, false, true);
                        }
                        else
                        {
                            // Without an explicit size, the dialog is opened at 100 by 100 at
                            // position 0,0.
                            double w = 100;
                            double h = 100;
                            mw.ShowDialog(w, h, x, y, true, false, true);
                        }                   
                };

                worker.RunWorkerFailed += (sender, e) =>
                {
                        MouseManager.SetToNull();
                        // Any error object is rethrown, so the message box appears only when the
                        // failure carries no error.
                        if (e != null && e.Error != null)
                            throw e.Error;
                        BoardMessageBox.Show("Cannot execute drill down.", "Server error", MessageBoxButton.OK, MessageBoxImage.Hand);
                };
                MouseManager.SetWait();

                // Runs synchronously only when there is no WPF Application and the context is
                // neither the server nor the proxy service; otherwise it runs in the background.
                bool synch = (Application.Current == null) && !BoardContext.Current.IsServer && !BoardContext.Current.IsProxyService;
                if (synch)
                    worker.RunWorkerSync();
                else
                    worker.RunWorkerAsync();
            }
        }

        public static void ExecuteDrillDown(Layout layout, DrillDownHashtable originalDrilldownHashtable, LayoutResponse result, ContinueDrillDownAction action, SpreadRowAttribute selectedRow, DataViewConfigurationProperties properties, 
                                            int level,  List<ParentDrillDown> list, Screen ownerScreen, bool isSimpleMode, bool drillFromButton, RowFormat customRowFormat, IATOContainer atoContainer, bool ignoreMaster)
        {
             // Row-based overload: derives the selected entity pairs from the row, then delegates.
             List<LayoutEntityByPage> entitiesByPage = LayoutUtilities.CreateListDrillDownFrom(layout.CoreLayout, result, selectedRow);
             ExecuteDrillDown(layout, originalDrilldownHashtable, result, action, entitiesByPage, properties, level, list, ownerScreen, isSimpleMode, drillFromButton, customRowFormat, atoContainer, ignoreMaster);
        }
    }
}
