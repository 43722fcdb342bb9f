using System;
using System.Collections.Generic;
using BoardUtilities.Globalization;

namespace BoardUtilities.Settings
{
    /// <summary>
    /// Shared resources of the product that XAML reads through <c>x:Static</c>, for example
    /// <c>{x:Static settings:Settings.BoardResources}</c>.
    /// </summary>
    public class Settings
    {
        private static readonly Settings _boardResources = new Settings();

        /// <summary>
        /// The product-wide instance.
        /// </summary>
        public static Settings BoardResources
        {
            get { return _boardResources; }
        }

        /// <summary>
        /// Fixed texts by key, translated into the current language when read. "EmptyPlaceHolder"
        /// is the prompt shown in an empty container.
        /// </summary>
        public Dictionary<string, string> StaticResourceDictionary
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "EmptyPlaceHolder", Localize.Me("Select this container and drag & drop\r\nhere objects from the toolbox") },
                };
            }
        }
    }
}
