using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The dialog in which the user names the mini screen made from a control with a layout and
    /// the selection of its screen; the name starts as the one proposed, and an empty name cannot
    /// be confirmed.
    /// </summary>
    public class NewMiniScreenDialog : NameDialogBase
    {
        /// <summary>
        /// Creates the dialog for a control and its selection.
        /// </summary>
        /// <param name="control">The control the mini screen is made from.</param>
        /// <param name="filters">The selection the mini screen keeps.</param>
        /// <param name="name">The name proposed.</param>
        public NewMiniScreenDialog(IBoardToolboxControlWithLayout control, ClientFilters filters, string name)
            : base(name, typed => typed.Length > 0 && control != null && control.Layout != null)
        {
        }
    }
}
