// Stand-in for Actipro's ribbon control library: the data of the Click event of ribbon controls.
using System;
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// The data of the Click event of a ribbon control.
    /// </summary>
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Creates the data of the given event, raised by the given control.
        /// </summary>
        /// <param name="routedEvent">The event.</param>
        /// <param name="source">The control that raises it.</param>
        public ExecuteRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        /// <summary>
        /// Calls a handler of the event with this data.
        /// </summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            var handler = genericHandler as EventHandler<ExecuteRoutedEventArgs>;
            if (handler != null)
                handler(genericTarget, this);
            else
                base.InvokeEventHandler(genericHandler, genericTarget);
        }
    }
}
