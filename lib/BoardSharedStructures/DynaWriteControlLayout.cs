using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a rich-text control whose placeholders are filled from the layout's values.
    /// </summary>
    [Serializable]
    public class DynaWriteControlLayout : Layout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public DynaWriteControlLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public DynaWriteControlLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }
    }
}
