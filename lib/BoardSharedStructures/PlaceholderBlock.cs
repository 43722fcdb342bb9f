using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// An empty block inserted by the user in a layout, kept as a column whose content is defined
    /// later.
    /// </summary>
    [Serializable]
    public class PlaceholderBlock : Block
    {
        /// <summary>
        /// Creates a placeholder block.
        /// </summary>
        public PlaceholderBlock()
        {
            AllowChanges = false;
        }

        /// <summary>
        /// Creates a placeholder block in the given database, showing a row total when the layout
        /// does.
        /// </summary>
        public PlaceholderBlock(string databaseName, bool rowTotal)
            : this()
        {
            DatabaseName = databaseName;
            RowTotal = rowTotal;
        }

        /// <summary>
        /// Reported as an algorithm block, which has no cube or entity behind it.
        /// </summary>
        public override BlockTypeEnum BlockType
        {
            get { return BlockTypeEnum.ALGO; }
        }
    }
}
