using System;
using System.Windows.Media;

namespace BoardUtilities
{
    /// <summary>
    /// Message sent when the user has picked a new icon for an object.
    /// </summary>
    public class BoardIconMessage
    {
        /// <summary>
        /// Creates the message.
        /// </summary>
        /// <param name="senderId">The object the icon is for.</param>
        /// <param name="icon">The icon picked.</param>
        public BoardIconMessage(Guid senderId, ImageBrush icon)
        {
            SenderId = senderId;
            Icon = icon;
        }

        /// <summary>
        /// The object the icon is for.
        /// </summary>
        public Guid SenderId { get; private set; }

        /// <summary>
        /// The icon picked.
        /// </summary>
        public ImageBrush Icon { get; private set; }
    }
}
