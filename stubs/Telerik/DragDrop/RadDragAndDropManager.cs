// Stand-in for Telerik UI for WPF: the drag-and-drop manager's drop events and their arguments.
// The events are routed events raised on the drop target; the stand-in starts no drag of its own
// and raises them when data is dropped (an ordinary WPF drop) on an element that has handlers.
using System;
using System.Windows;
using Telerik.Windows.Controls.TreeView;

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
            RaiseOnDrop((UIElement)target);
        }

        /// <summary>
        /// Adds a handler of the drop info event to the element.
        /// </summary>
        public static void AddDropInfoHandler(DependencyObject target, EventHandler<DragDropEventArgs> handler)
        {
            ((UIElement)target).AddHandler(DropInfoEvent, handler);
            RaiseOnDrop((UIElement)target);
        }

        private static readonly DragEventHandler s_OnDrop = OnDrop;

        private static void RaiseOnDrop(UIElement target)
        {
            target.RemoveHandler(UIElement.DropEvent, s_OnDrop);
            target.AddHandler(UIElement.DropEvent, s_OnDrop);
        }

        /// <summary>
        /// Asks the target whether it takes the dropped data, then tells it that the drop is
        /// complete or impossible. The payload is the data in the first format of the drop.
        /// </summary>
        private static void OnDrop(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            var formats = e.Data.GetFormats();
            var options = new DragDropOptions
            {
                Payload = formats.Length == 0 ? null : e.Data.GetData(formats[0]),
                DragCue = new TreeViewDragCue(),
                CurrentDragPoint = target.PointToScreen(e.GetPosition(target))
            };
            var query = new DragDropQueryEventArgs(options);
            target.RaiseEvent(query);
            options.Status = query.QueryResult ? DragStatus.DropComplete : DragStatus.DropImpossible;
            target.RaiseEvent(new DragDropEventArgs(options));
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
        /// Gets or sets the pointer position, in screen coordinates.
        /// </summary>
        public Point CurrentDragPoint { get; set; }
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
