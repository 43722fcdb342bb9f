using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Opens the dialogs that controls ask for without knowing the window that shows them.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Shows a layout and its result in a drill window owned by the given screen.
        /// </summary>
        void ShowLayoutInDrill(Guid ownerScreen, DataViewLayout layout, LayoutResponse response);

        /// <summary>
        /// Asks for a new composite container built on the layout of the given control.
        /// </summary>
        void ShowNewCompositeContainerDialog(IBoardToolboxControlWithLayout control, ClientFilters filters, string name);
    }
}
