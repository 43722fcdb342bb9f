using System;
using System.Linq;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// One step of a page designer's undo history. Subclasses record what changed and undo or
    /// redo it; controls are found again by ID, since undo and redo may recreate them.
    /// </summary>
    public abstract class CommandItem
    {
        /// <summary>
        /// The history this step belongs to.
        /// </summary>
        protected CommandStack _commandStack;

        /// <summary>
        /// Creates a step of <paramref name="commandStack"/>.
        /// </summary>
        protected CommandItem(CommandStack commandStack)
        {
            _commandStack = commandStack;
        }

        /// <summary>
        /// True when the steps undone before this one can no longer be redone once it is recorded
        /// (for example after controls were removed); the stack then drops them.
        /// </summary>
        public abstract bool NeedsStackClearing { get; }

        /// <summary>
        /// Reverts the change.
        /// </summary>
        public abstract void Undo();

        /// <summary>
        /// Applies the change again after an undo.
        /// </summary>
        public abstract void Redo();

        /// <summary>
        /// Offers a step recorded after this one; this step may update itself from it. Returns
        /// true when this step has absorbed it, so it is not recorded on its own.
        /// </summary>
        public abstract bool Merge(CommandItem newitem);

        /// <summary>
        /// The control of the designer, containers included, whose ID is <paramref name="id"/>;
        /// null when there is none.
        /// </summary>
        protected UIElement FindInDesigner(Guid id)
        {
            if (_commandStack == null || _commandStack.PageDesigner == null)
            {
                return null;
            }
            return _commandStack.PageDesigner.AllChildren
                .OfType<IBoardToolboxControl>()
                .Where(control => control.ID == id)
                .OfType<UIElement>()
                .FirstOrDefault();
        }
    }
}
