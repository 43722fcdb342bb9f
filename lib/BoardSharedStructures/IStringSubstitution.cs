using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A control whose text holds substitution tags (selections, screen values) that are
    /// replaced when it is shown.
    /// </summary>
    public interface IStringSubstitution
    {
        /// <summary>
        /// Parses the text again with the current selections and shows the result.
        /// </summary>
        void DisplayParsedString();
    }
}
