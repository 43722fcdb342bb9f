using System;

namespace BoardUtilities
{
    /// <summary>
    /// Message that asks for a screen to be refreshed: its selection run and its layouts run again,
    /// but the one of the control named.
    /// </summary>
    public class ScreenRefreshingMessage
    {
        /// <summary>
        /// Creates the message for screen <paramref name="screenId"/>.
        /// </summary>
        /// <param name="screenId">The screen being refreshed.</param>
        /// <param name="doNotInvalidateThisId">A control that keeps its data, or
        /// <see cref="Guid.Empty"/>.</param>
        public ScreenRefreshingMessage(Guid screenId, Guid doNotInvalidateThisId)
        {
            ScreenId = screenId;
            DoNotInvalidateThisId = doNotInvalidateThisId;
        }

        /// <summary>
        /// The screen being refreshed.
        /// </summary>
        public Guid ScreenId { get; private set; }

        /// <summary>
        /// A control that keeps its data, or <see cref="Guid.Empty"/>.
        /// </summary>
        public Guid DoNotInvalidateThisId { get; private set; }
    }
}
