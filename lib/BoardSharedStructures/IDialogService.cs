using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Shows the dialogs that the shared code asks for, so that it needs no window of its own.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Shows a layout and its result in a drill-down window of a screen.
        /// </summary>
        void ShowLayoutInDrill(Guid OwnerScreen, DataViewLayout layout, LayoutResponse resp);

        /// <summary>
        /// Asks for the name of a new composite container (mini-screen) built on a control's
        /// layout and filters, and creates it.
        /// </summary>
        void ShowNewCompositeContainerDialog(IBoardToolboxControlWithLayout pControl, ClientFilters pFilters, string pName);
    }
}
