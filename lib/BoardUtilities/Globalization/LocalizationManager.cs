using System;
using System.Collections.Generic;

namespace BoardUtilities.Globalization
{
    /// <summary>
    /// Holds the translation tables that <see cref="Localize"/> reads. The application fills
    /// them when it loads a language; until then every text is shown as written.
    /// </summary>
    public static class LocalizationManager
    {
        private static readonly Dictionary<string, string> _localizationProvider = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> _capsuleLocalizationProvider = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// Translations of the product's own texts, keyed by the text as written in the code.
        /// </summary>
        public static Dictionary<string, string> LocalizationProvider
        {
            get { return _localizationProvider; }
        }

        /// <summary>
        /// Translations of the texts that come from the open capsule (screen titles, labels,
        /// entity descriptions), keyed by the text as stored in the capsule.
        /// </summary>
        public static Dictionary<string, string> CapsuleLocalizationProvider
        {
            get { return _capsuleLocalizationProvider; }
        }

        /// <summary>
        /// True while the capsule is being designed. Capsule texts are then shown as stored, so
        /// the designer edits the original strings and not their translations.
        /// </summary>
        public static bool IsDesignMode { get; set; }
    }
}
