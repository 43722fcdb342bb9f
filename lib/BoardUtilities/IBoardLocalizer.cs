using System;

namespace BoardUtilities
{
    /// <summary>
    /// Translates texts for code that is handed its localizer instead of calling
    /// <c>Localize</c> itself.
    /// </summary>
    public interface IBoardLocalizer
    {
        /// <summary>
        /// Returns the translation of <paramref name="text"/>, or the text itself.
        /// </summary>
        string BoardLocalize(string text);
    }
}
