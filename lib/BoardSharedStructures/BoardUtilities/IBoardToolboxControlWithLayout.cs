using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A screen control that shows the result of a layout.
    /// </summary>
    public interface IBoardToolboxControlWithLayout
    {
        /// <summary>
        /// Raised when the layout's result is drawn.
        /// </summary>
        event LayoutRenderedHandler BoardLayoutRendered;

        /// <summary>
        /// Raised when the layout's result is drawn or the layout failed.
        /// </summary>
        event LayoutRenderedHandler BoardLayoutRenderedOrFailed;

        /// <summary>
        /// The screen the control is on.
        /// </summary>
        Guid OwnerScreen { get; }

        /// <summary>
        /// That screen.
        /// </summary>
        Screen OwnerScreenObj { get; }

        /// <summary>
        /// The selections of that screen.
        /// </summary>
        ClientFilters CurrentScreenFilters { get; }

        /// <summary>
        /// The control's layout.
        /// </summary>
        Layout Layout { get; }

        /// <summary>
        /// The result the control shows.
        /// </summary>
        LayoutResponse Result { get; }

        /// <summary>
        /// The layout's result is drawn.
        /// </summary>
        bool IsLayoutRendered { get; set; }

        /// <summary>
        /// Running the layout is held back (for example while a container is not shown).
        /// </summary>
        bool HasLayoutExecutionBeenBlocked { get; set; }

        /// <summary>
        /// True when the control can run its layout.
        /// </summary>
        bool CanExecute();
    }
}
