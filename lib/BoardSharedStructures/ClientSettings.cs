using System;
using System.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// Settings of the client: its language and the language of the entity descriptions.
    /// </summary>
    public class ClientSettings
    {
        private static readonly ClientSettings _default = new ClientSettings();

        /// <summary>
        /// Creates settings in the culture of the user interface.
        /// </summary>
        public ClientSettings()
        {
            Language = CultureInfo.CurrentUICulture.Name;
        }

        /// <summary>
        /// The settings in use.
        /// </summary>
        public static ClientSettings Default
        {
            get { return _default; }
        }

        /// <summary>
        /// The culture name of the client ("en-US", "it-IT", ...).
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// The language member descriptions are shown in, for entities with translated
        /// descriptions; empty for the descriptions as stored.
        /// </summary>
        public string EntityGlobalizationLanguage { get; set; }
    }
}
