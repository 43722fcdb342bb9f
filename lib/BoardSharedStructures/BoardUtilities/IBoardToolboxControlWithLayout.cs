using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A toolbox control that shows the result of a layout: what the designers, the containers
    /// and the selections read and set on it.
    /// </summary>
    public interface IBoardToolboxControlWithLayout
    {
        /// <summary>
        /// The layout the control runs.
        /// </summary>
        Layout Layout { get; }

        /// <summary>
        /// The last response of the server to the layout.
        /// </summary>
        LayoutResponse Result { get; }

        /// <summary>
        /// The screen that holds the control.
        /// </summary>
        Guid OwnerScreen { get; }

        /// <summary>
        /// The screen object that holds the control, or null.
        /// </summary>
        Screen OwnerScreenObj { get; }

        /// <summary>
        /// The filters of the screen the layout runs under.
        /// </summary>
        ClientFilters CurrentScreenFilters { get; }

        /// <summary>
        /// Whether the current result has been drawn.
        /// </summary>
        bool IsLayoutRendered { get; set; }

        /// <summary>
        /// Set when a container did not pass an invalidation on to the control.
        /// </summary>
        bool HasLayoutExecutionBeenBlocked { get; set; }

        /// <summary>
        /// Raised once the result has been drawn.
        /// </summary>
        event LayoutRenderedHandler BoardLayoutRendered;

        /// <summary>
        /// Raised once the result has been drawn, or once the layout has failed.
        /// </summary>
        event LayoutRenderedHandler BoardLayoutRenderedOrFailed;

        /// <summary>
        /// Whether the layout can be run.
        /// </summary>
        bool CanExecute();
    }
}
