using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a web viewer whose address is read from the layout's values.
    /// </summary>
    [Serializable]
    public class WebControlLayout : Layout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public WebControlLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public WebControlLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }
    }
}
