using System;
using System.Windows;

namespace BoardSharedStructures
{
    /// <summary>
    /// Shows message boxes. A text is localized first unless the caller says it already is.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows a message with an OK button.
        /// </summary>
        MessageBoxResult Show(string message, bool localize = true);

        /// <summary>
        /// Shows a message with a caption, buttons and an icon.
        /// </summary>
        MessageBoxResult Show(string message, string caption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None, bool localize = true);

        /// <summary>
        /// Shows a message with a caption and buttons.
        /// </summary>
        MessageBoxResult Show(string message, string caption, MessageBoxButton button, bool localize);
    }
}
