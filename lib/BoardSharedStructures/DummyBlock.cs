using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A stand-in block for a column that belongs to no block of the layout (row headers, empty
    /// columns).
    /// </summary>
    [Serializable]
    public class DummyBlock : Block
    {
        /// <summary>
        /// Creates a dummy block that accepts no data entry.
        /// </summary>
        public DummyBlock()
        {
            AllowChanges = false;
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
