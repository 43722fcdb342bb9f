// Stand-in for Telerik UI for WPF: the drag-and-drop manager's drop events and their arguments.
// The events are routed events that a drag source raises on the drop target; the stand-in starts
// no drag of its own.
using System;
using System.Windows;

namespace Telerik.Windows.Controls.DragDrop
{
    /// <summary>
    /// Attaches handlers for the drop events to an element.
    /// </summary>
    public static class RadDragAndDropManager
    {
        /// <summary>
        /// Raised on the element under the pointer to ask whether it accepts the payload.
        /// </summary>
        public static readonly RoutedEvent DropQueryEvent = EventManager.RegisterRoutedEvent(
            "DropQuery", RoutingStrategy.Bubble, typeof(EventHandler<DragDropQueryEventArgs>), typeof(RadDragAndDropManager));

        /// <summary>
        /// Raised on the element under the pointer as the drop becomes possible, impossible or
        /// complete.
        /// </summary>
        public static readonly RoutedEvent DropInfoEvent = EventManager.RegisterRoutedEvent(
            "DropInfo", RoutingStrategy.Bubble, typeof(EventHandler<DragDropEventArgs>), typeof(RadDragAndDropManager));

        /// <summary>
        /// Adds a handler of the drop query event to the element.
        /// </summary>
        public static void AddDropQueryHandler(DependencyObject target, EventHandler<DragDropQueryEventArgs> handler)
        {
            ((UIElement)target).AddHandler(DropQueryEvent, handler);
        }

        /// <summary>
        /// Adds a handler of the drop info event to the element.
        /// </summary>
        public static void AddDropInfoHandler(DependencyObject target, EventHandler<DragDropEventArgs> handler)
        {
            ((UIElement)target).AddHandler(DropInfoEvent, handler);
        }
    }

    /// <summary>
    /// The state of a drag at a drop target.
    /// </summary>
    public class DragDropOptions
    {
        /// <summary>
        /// Gets or sets what is dragged.
        /// </summary>
        public object Payload { get; set; }

        /// <summary>
        /// Gets or sets the element shown under the pointer while dragging.
        /// </summary>
        public object DragCue { get; set; }

        /// <summary>
        /// Gets or sets the stage of the drop.
        /// </summary>
        public DragStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the pointer position relative to the drop target.
        /// </summary>
        public Point RelativeDragPoint { get; set; }
    }

    /// <summary>
    /// The arguments of the drop info event.
    /// </summary>
    public class DragDropEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Creates the arguments of a drop info event for the drag state.
        /// </summary>
        public DragDropEventArgs(DragDropOptions options) : base(RadDragAndDropManager.DropInfoEvent)
        {
            Options = options;
        }

        /// <summary>
        /// The state of the drag.
        /// </summary>
        public DragDropOptions Options { get; private set; }
    }

    /// <summary>
    /// The arguments of the drop query event; the target answers in <see cref="QueryResult"/>.
    /// </summary>
    public class DragDropQueryEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Creates the arguments of a drop query for the drag state.
        /// </summary>
        public DragDropQueryEventArgs(DragDropOptions options) : base(RadDragAndDropManager.DropQueryEvent)
        {
            Options = options;
        }

        /// <summary>
        /// The state of the drag.
        /// </summary>
        public DragDropOptions Options { get; private set; }

        /// <summary>
        /// Gets or sets whether the target accepts the payload.
        /// </summary>
        public bool QueryResult { get; set; }
    }

    /// <summary>
    /// The stages of a drop.
    /// </summary>
    public enum DragStatus
    {
        /// <summary>The target accepts the payload.</summary>
        DropPossible,

        /// <summary>The target refuses the payload.</summary>
        DropImpossible,

        /// <summary>The payload was dropped.</summary>
        DropComplete
    }
}
