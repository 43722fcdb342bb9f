using System;
using System.Collections.Generic;

namespace BoardUtilities.Globalization
{
    /// <summary>
    /// Translates user-visible texts through the tables of <see cref="LocalizationManager"/>.
    /// A text without a translation is returned unchanged.
    /// </summary>
    public static class Localize
    {
        private static readonly IBoardLocalizer _localizer = new ApplicationLocalizer();

        /// <summary>
        /// Returns the translation of a text of the product, or the text itself when the
        /// current language has none.
        /// </summary>
        public static string Me(this string text)
        {
            return Lookup(LocalizationManager.LocalizationProvider, text) ?? text;
        }

        /// <summary>
        /// Returns the translation of a text that comes from the capsule. The capsule's own table
        /// is searched first, then the product's; without a translation the text is returned.
        /// </summary>
        public static string Capsule(this string text)
        {
            return Lookup(LocalizationManager.CapsuleLocalizationProvider, text)
                ?? Lookup(LocalizationManager.LocalizationProvider, text)
                ?? text;
        }

        /// <summary>
        /// Like <see cref="Capsule"/>, but in design mode the text is returned as stored, so
        /// what the designer sees and edits is the original.
        /// </summary>
        public static string CapsuleWithCheckDesignMode(this string text)
        {
            if (LocalizationManager.IsDesignMode)
            {
                return text;
            }
            return Capsule(text);
        }

        /// <summary>
        /// The product's translations as an <see cref="IBoardLocalizer"/>, for code that takes
        /// its localizer as a parameter.
        /// </summary>
        public static IBoardLocalizer Localizer
        {
            get { return _localizer; }
        }

        private static string Lookup(Dictionary<string, string> table, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            string translation;
            if (table.TryGetValue(text, out translation) && !string.IsNullOrEmpty(translation))
            {
                return translation;
            }
            return null;
        }

        /// <summary>
        /// Localizer that answers with <see cref="Me"/>.
        /// </summary>
        private sealed class ApplicationLocalizer : IBoardLocalizer
        {
            public string BoardLocalize(string text)
            {
                return Me(text);
            }
        }
    }
}
