using System;
using System.Windows;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The default message box service: WPF message boxes over the main window.
    /// </summary>
    public class MessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// Shows a message with an OK button.
        /// </summary>
        public MessageBoxResult Show(string message, bool localize = true)
        {
            return Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.None, localize);
        }

        /// <summary>
        /// Shows a message with a caption and buttons.
        /// </summary>
        public MessageBoxResult Show(string message, string caption, MessageBoxButton button, bool localize)
        {
            return Show(message, caption, button, MessageBoxImage.None, localize);
        }

        /// <summary>
        /// Shows a message with a caption, buttons and an icon.
        /// </summary>
        public MessageBoxResult Show(string message, string caption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None, bool localize = true)
        {
            if (localize)
            {
                message = message.Me();
                caption = caption.Me();
            }
            var owner = Application.Current == null ? null : Application.Current.MainWindow;
            return owner == null
                ? MessageBox.Show(message, caption ?? string.Empty, button, image)
                : MessageBox.Show(owner, message, caption ?? string.Empty, button, image);
        }
    }
}
