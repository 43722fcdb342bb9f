using System;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace Procedures
{
    /// <summary>
    /// Runs the procedures that the toolbox controls start (a button, a pager, a drill down): the
    /// server runs the procedure on the selection of the screen, then what the procedure may have
    /// changed is shown again.
    /// </summary>
    public static class ClientProcedureRunner
    {
        /// <summary>
        /// Runs a procedure on the server with the given selection, then refreshes the ATO
        /// container the control sits in when it is active, or else the current screen. A pager's
        /// procedure that asks not to refresh the screen leaves it as it is.
        /// </summary>
        /// <param name="procedure">The procedure to run; nothing happens when it is null.</param>
        /// <param name="filters">The selection the procedure runs on.</param>
        /// <param name="atoContainer">The ATO container of the control that starts the procedure; may
        /// be null.</param>
        /// <param name="silent">Whether the user is not told that the procedure has run.</param>
        /// <param name="fromPagerSelection">Whether a pager starts the procedure as its member
        /// selection changes.</param>
        public static void RunProcedure(CoreProcedure procedure, ClientFilters filters, IATOContainer atoContainer, bool silent = false, bool fromPagerSelection = false)
        {
            if (procedure == null)
                return;

            MouseManager.SetWait();
            try
            {
                BoardServerInterface.BoardServerInterface.RunProcedure(procedure.DefaultDatabase, procedure.Description, filters);
            }
            catch (Exception ex)
            {
                MouseManager.SetToNull();
                BoardMessageBox.Show(string.Format(Localize.Me("The procedure {0} could not run: {1}"), procedure.Description, ex.Message));
                return;
            }
            MouseManager.SetToNull();

            var pagerProcedure = procedure as PagerTriggerCoreProcedure;
            bool refresh = !(fromPagerSelection && pagerProcedure != null && pagerProcedure.DisableLayoutRefresh);
            if (refresh)
                Refresh(atoContainer);

            if (!silent)
            {
                WorkspaceCommands.ShowNotification.Execute(
                    new Notification(string.Format(Localize.Me("Procedure {0} executed."), procedure.Description)),
                    BoardContext.Current.MainWindow);
            }
        }

        private static void Refresh(IATOContainer atoContainer)
        {
            if (atoContainer != null && atoContainer.IsActive)
            {
                atoContainer.ResetContainer(true);
                return;
            }

            var screen = BoardContext.Current.CurrentScreen;
            if (screen != null)
            {
                WorkspaceCommands.RefreshScreen.Execute(
                    new ScreenEventArgs(screen.Guid, Guid.Empty),
                    BoardContext.Current.MainWindow);
            }
        }
    }
}
