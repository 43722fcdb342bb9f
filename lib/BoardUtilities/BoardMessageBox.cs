using System;
using System.Windows;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Message boxes of the product. The text and the caption are translated with
    /// <see cref="Localize.Me"/> unless the caller says they already are; the box is owned by the
    /// main window when there is one.
    /// </summary>
    public static class BoardMessageBox
    {
        /// <summary>
        /// Shows <paramref name="message"/> with an OK button.
        /// </summary>
        public static MessageBoxResult Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.None, true);
        }

        /// <summary>
        /// Shows <paramref name="message"/> under <paramref name="caption"/> with the given
        /// buttons.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button)
        {
            return Show(message, caption, button, MessageBoxImage.None, true);
        }

        /// <summary>
        /// Shows <paramref name="message"/> under <paramref name="caption"/> with the given
        /// buttons and icon.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return Show(message, caption, button, image, true);
        }

        /// <summary>
        /// Shows <paramref name="message"/> under <paramref name="caption"/> with the given
        /// buttons; <paramref name="localize"/> false shows both texts as given.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, bool localize)
        {
            return Show(message, caption, button, MessageBoxImage.None, localize);
        }

        /// <summary>
        /// Shows <paramref name="message"/> under <paramref name="caption"/> with the given
        /// buttons and icon; <paramref name="localize"/> false shows both texts as given.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image, bool localize)
        {
            string text = localize ? Localize.Me(message) : message;
            string title = localize ? Localize.Me(caption) : caption;
            Window owner = GetOwner();
            if (owner != null)
            {
                return MessageBox.Show(owner, text ?? string.Empty, title ?? string.Empty, button, image);
            }
            return MessageBox.Show(text ?? string.Empty, title ?? string.Empty, button, image);
        }

        /// <summary>
        /// The main window, when it is shown and belongs to the calling thread.
        /// </summary>
        private static Window GetOwner()
        {
            Application application = Application.Current;
            if (application == null || !application.Dispatcher.CheckAccess())
            {
                return null;
            }
            Window main = application.MainWindow;
            return main != null && main.IsVisible ? main : null;
        }
    }
}
