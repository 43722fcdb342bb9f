using System;

namespace ViewModelUtils
{
    /// <summary>
    /// Sent by the font configurators when the font of a control has changed.
    /// </summary>
    public class FontChangedMessage : Message
    {
        /// <summary>
        /// Creates the message for the control whose font changed.
        /// </summary>
        /// <param name="senderId">The id of the control whose font changed.</param>
        public FontChangedMessage(Guid senderId)
        {
            SenderId = senderId;
        }

        /// <summary>
        /// Gets the id of the control whose font changed.
        /// </summary>
        public Guid SenderId { get; private set; }
    }
}
