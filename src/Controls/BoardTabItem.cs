/*
 * A tab item with a template close button. When the user confirms a close, it detaches its own
 * click handler, raises the bubbling CloseTab routed event so its owner can remove it, and clears
 * its bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    [TemplatePart(Name = "PART_Close", Type = typeof(Button))]
    public class BoardTabItem : TabItem, IDisposable
    {
        /// <summary>
        /// Registered as a bubbling event owned by TabItem, so elements above the item can also
        /// handle it.
        /// </summary>
        public static readonly RoutedEvent CloseTabEvent =
            EventManager.RegisterRoutedEvent("CloseTab", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(TabItem));

        public event RoutedEventHandler CloseTab
        {
            add { AddHandler(CloseTabEvent, value); }
            remove { RemoveHandler(CloseTabEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template may not contain PART_Close, in which case no close button is wired.
            var buttonRemove = GetTemplateChild("PART_Close") as Button;
            if (buttonRemove != null)
            {
                buttonRemove.Click += CloseButton_Click;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            string message = string.Format(Localize.Me("Do you really want to remove the tab '{0}'?"),
                Header.ToString());
            // Only a Yes answer closes the tab. The click handler is detached before the event is
            // raised.
            if (BoardUtilities.BoardMessageBox.Show(message, Localize.Me("Remove Tab"), MessageBoxButton.YesNo, false) ==
                MessageBoxResult.Yes)
            {
                DetachEvents();
                RaiseEvent(new RoutedEventArgs(CloseTabEvent, this));
                BindingOperations.ClearAllBindings(this);
            }
        }

        private void DetachEvents()
        {
            var buttonRemove = GetTemplateChild("PART_Close") as Button;
            if (buttonRemove != null)
            {
                buttonRemove.Click -= CloseButton_Click;
                buttonRemove.Tag = null;
            }
        }

        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            DetachEvents();
        }
    }
}
