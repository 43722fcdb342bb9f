using System;
using BoardUtilities;

namespace BoardClientLibrary
{
    /// <summary>
    /// A short message that the workspace shows in its notification area
    /// (<see cref="WorkspaceCommands.ShowNotification"/>).
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Creates an information notification.
        /// </summary>
        /// <param name="message">The text to show.</param>
        public Notification(string message)
            : this(message, BoardMessageBoxImageEnum.Information)
        {
        }

        /// <summary>
        /// Creates a notification with the given icon.
        /// </summary>
        /// <param name="message">The text to show.</param>
        /// <param name="image">The icon that goes with the text.</param>
        public Notification(string message, BoardMessageBoxImageEnum image)
        {
            Message = message;
            Image = image;
        }

        /// <summary>
        /// Gets the text to show.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the icon that goes with the text.
        /// </summary>
        public BoardMessageBoxImageEnum Image { get; private set; }
    }
}
