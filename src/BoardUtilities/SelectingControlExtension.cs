#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardClientLibrary.Utilities;
using BoardServerInterface.ServerActions;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;

#endregion

namespace BoardUtilities
{
    /// <summary>
    /// This static class contains some methods that execute operations on selecting controls.
    /// <see cref="ISelectingControl"/> childs can use this methods.
    /// </summary>
    public static class SelectingControlExtension
    {
        /// <summary>
        /// Applies the specified values as selection to the provided <paramref name="selectingControl"/>
        /// </summary>
        /// <param name="selectingControl">Selecting control instance.</param>
        /// <param name="control">The control interface containing the calculation results.</param>
        /// <param name="selectedValues">The selected values.</param>
        public static void ApplySelection(
            this ISelectingControl selectingControl,
            IBoardToolboxControlWithLayout control,
            IEnumerable<BoardDataViewValue> selectedValues
        )
        {
            // The supplied values are only read inside the callback, so they are enumerated once
            // per call; a lazy sequence is evaluated at that point, not earlier.
            selectingControl.ApplySelection(control, selectionList =>
                                                         {
                                                             foreach (
                                                                 var item in selectedValues)
                                                             {
                                                                 // Each value adds its row and column attribute to
                                                                 // the list being built; the result and core layout
                                                                 // of the control decide how an attribute maps to
                                                                 // entity indexes.
                                                                 ToolboxControlActions.
                                                                     FillSelection
                                                                     (
                                                                         control.Result,
                                                                         control.Layout.
                                                                             CoreLayout,
                                                                         selectionList,
                                                                         item.RowAttribute,
                                                                         item.ColumnAttribute);
                                                             }
                                                         });
        }

        /// <summary>
        /// Applies the specified function as selection to the provided <paramref name="selectingControl" />
        /// </summary>
        /// <param name="selectingControl">Selecting control instance.</param>
        /// <param name="control">The control.</param>
        /// <param name="actionToApply">The action to apply.</param>
        /// <returns>
        /// A bool indicating if there was some difference from the previous selection
        /// </returns>
        public static bool ApplySelection(
            this ISelectingControl selectingControl,
            IBoardToolboxControlWithLayout control,
            Action<SortedDictionary<int, List<int>>> actionToApply)
        {
            // Selections are stored per database, so only the entry for this control's database is
            // replaced and selections on other databases stay as they are.
            string databaseName = control.Layout.CoreLayout.DatabaseName;

            // The new selection for the current database is built apart.
            var userSelection = new SortedDictionary<int, List<int>>();

            // And Apply the specified action to it.
            actionToApply(userSelection);
            // An action that selects nothing keeps the previous selection, sends nothing to the
            // server and does not refresh; callers get false.
            if (userSelection.Count == 0)
            {
                return false;
            }
            // Refresh the selection dictionary.
            selectingControl.CurrentUserSelections[databaseName] = userSelection;
            // Updates the global filter, once it is computed the current selection.
            ClientFilters.UpdateFilters(databaseName, control.CurrentScreenFilters, userSelection);

            // Transfers the modifications into the server.
            BoardServerInterface.BoardServerInterface.ExecuteSelection(
                control.OwnerScreenObj.GetFilters(databaseName), databaseName,
                new ActionSource(ContextType.Viewer, control.OwnerScreen));

            // And launches a screen refresh.
            WorkspaceCommands.RefreshScreen.Execute(
                new ScreenEventArgs(control.OwnerScreen, Guid.Empty, databaseName),
                BoardContext.Current.MainWindow);

            // True means the filters were updated, the selection was sent and a refresh was
            // queued, in that order; the server receives the screen filters only after they hold
            // the new selection.
            return true;
        }

        /// <summary>
        /// Resets the selection.
        /// </summary>
        /// <param name="thisControl">Selecting control instance.</param>
        /// <param name="dbName">The db name.</param>
        /// <param name="resettedEntIdx">The index of the resetted entities.</param>
        /// <param name="screen">The screen.</param>
        public static void ResetSelection(
            this ISelectingControl thisControl,
            string dbName,
            IEnumerable<int> resettedEntIdx,
            Screen screen
        )
        {
            // Stops when the pending data-entry check fails, and in that case nothing is reset.
            if (!BoardClientUtils.CheckPendingDataEntry(screen))
            {
                return;
            }

            // Set before the refresh below, so that refresh does not raise the pending data-entry
            // check a second time.
            screen.SkipPendingDataEntryCheck = true;

            // Both the designer children and the template controls are gathered, so that
            // selections held by either kind are handed on to the reset.
            var selectionControls =
                new List<ISelectingControl>(
                    screen.PageDesigner.AllChildren.OfType<ISelectingControl>());

            selectionControls.AddRange(
                screen.PageDesigner.ScreenTemplateControls.OfType<ISelectingControl>());

            thisControl.ResetSelection(
                dbName, resettedEntIdx, selectionControls, screen.Filters, screen.OriginalSelection
            );

           // The refresh goes to the current screen of the context and not to the screen passed
           // in, and no database name is given.
           WorkspaceCommands.RefreshScreen.Execute(
                new ScreenEventArgs(BoardContext.Current.CurrentScreen.Guid, Guid.Empty),
                BoardContext.Current.MainWindow);

        }

        /// <summary>
        /// Resets the selection alone of the attributes shared with the specified list of
        /// selection controls.
        /// </summary>
        /// <param name="thisControl">Selecting control instance.</param>
        /// <param name="dbName">The database name.</param>
        /// <param name="resettedEntIdx">The idx of the resetted entities.</param>
        /// <param name="selectionControls">
        /// The list of selection controls that belong to the same screen.
        /// </param>
        /// <param name="clientFilters">Screen client filters for the pertinent database</param>
        /// <param name="originalSelection">
        /// Master screen original filters for the pertinent database
        /// </param>
        public static void ResetSelection(
            this ISelectingControl thisControl,
            string dbName,
            IEnumerable<int> resettedEntIdx,
            IEnumerable<ISelectingControl> selectionControls,
            ClientFilters clientFilters, ClientFilters originalSelection)
        {
            var currentDb = BoardContext.Current.GetDataDictionary(dbName);
            // All databases are cleared, not only dbName, and this happens before the checks
            // below, so an early return still leaves this control with no selections.
            thisControl.CurrentUserSelections.Clear();

            // An unknown database or missing filters ends the call with no server-side reset.
            if (!BoardContext.Current.AvailableDatabases.Contains(dbName) ||
                clientFilters == null || clientFilters.Selections == null ||
                clientFilters.Selections[dbName] == null
               )
            {
                return;
            }


            // Lazy query: other controls' selections are read when the reset enumerates them. A
            // null control list is passed on as null, not as an empty sequence.
            var otherControlsSelections =
                selectionControls == null ? null :
                selectionControls.Where(
                    selCtrl => selCtrl.CurrentUserSelections != null &&
                               selCtrl.CurrentUserSelections[dbName] != null).
                                  Select(
                                      selCtrl => selCtrl.CurrentUserSelections[dbName]);

            ToolboxControlActions.ResetSelection(dbName, currentDb, clientFilters, originalSelection,
                                                 otherControlsSelections, resettedEntIdx);
        }

        /// <summary>
        /// This method is responsible for updating the user selection.
        /// </summary>
        /// <param name="selectingControl">Selecting control instance or null if no instance exist.</param>
        /// <param name="newUserSel">a <see cref="UserSelection"/> object.</param>
        /// <param name="db">The DB in which the userselection refers to.</param>
        /// <param name="filters">the screen's <see cref="ClientFilters"/>.</param>
        /// <param name="screenId">Id of the current screen.</param>
        /// <param name="clearAllLessAggregateEntities">
        /// Indicates if aggregated selections are to be cleared in decomposed entities.
        /// </param>
        public static void ManageNewSelection(
            this ISelectingControl selectingControl,
            UserSelection newUserSel,
            string db,
            ClientFilters filters,
            Guid screenId,
            bool clearAllLessAggregateEntities = false
        )
        {
            // The dictionary is fetched again on every call rather than cached, so it matches the
            // current state of the database.
            var currentDb = BoardContext.Current.GetDataDictionary(db);

            // The computed selection replaces any earlier entry for db;
            // clearAllLessAggregateEntities is passed on unchanged.
            selectingControl.CurrentUserSelections[db] =
                ToolboxControlActions.ApplySelection(
                    db, newUserSel, clearAllLessAggregateEntities, currentDb, filters);

            WorkspaceCommands.RefreshScreen.Execute(
                new ScreenEventArgs(screenId, Guid.Empty),
                BoardContext.Current.MainWindow);
        }
    }
}
