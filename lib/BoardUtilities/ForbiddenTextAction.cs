using System;

namespace BoardUtilities
{
    /// <summary>
    /// What an <see cref="InputBox"/> does when the text typed is one of its forbidden texts.
    /// </summary>
    public enum ForbiddenTextAction
    {
        /// <summary>
        /// The text is refused: the message is shown and OK is disabled.
        /// </summary>
        Invalidate,
    }
}
