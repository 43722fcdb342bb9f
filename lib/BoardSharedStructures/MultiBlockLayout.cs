using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A layout whose blocks play two roles chosen by the user: value blocks (what is measured)
    /// and colour blocks (what colours the items). The roles are kept as block identifiers.
    /// </summary>
    [Serializable]
    public abstract class MultiBlockLayout : Layout
    {
        /// <summary>
        /// Creates a layout with no value or colour blocks.
        /// </summary>
        protected MultiBlockLayout()
        {
            ValueBlocksIds = new GuidList();
            ColorBlocksIds = new GuidList();
        }

        /// <summary>
        /// Creates a layout on the given database.
        /// </summary>
        protected MultiBlockLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The value blocks, in the order they were added.
        /// </summary>
        public GuidList ValueBlocksIds { get; set; }

        /// <summary>
        /// The colour blocks, in the order they were added.
        /// </summary>
        public GuidList ColorBlocksIds { get; set; }

        /// <summary>
        /// The value blocks still present in the layout.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Block> ValueBlocks
        {
            get { return ResolveBlocks(ValueBlocksIds); }
        }

        /// <summary>
        /// The colour blocks still present in the layout.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Block> ColorBlocks
        {
            get { return ResolveBlocks(ColorBlocksIds); }
        }

        /// <summary>
        /// Makes a block a value block; a block already there is not added twice.
        /// </summary>
        public void AddValueBlock(Block block)
        {
            if (block != null && !ValueBlocksIds.Contains(block.ID))
            {
                ValueBlocksIds.Add(block.ID);
            }
        }

        /// <summary>
        /// Makes a block no longer a value block.
        /// </summary>
        public void RemoveValueBlock(Block block)
        {
            if (block != null)
            {
                ValueBlocksIds.Remove(block.ID);
            }
        }

        /// <summary>
        /// Makes a block a colour block; a block already there is not added twice.
        /// </summary>
        public void AddColorBlock(Block block)
        {
            if (block != null && !ColorBlocksIds.Contains(block.ID))
            {
                ColorBlocksIds.Add(block.ID);
            }
        }

        /// <summary>
        /// Makes a block no longer a colour block.
        /// </summary>
        public void RemoveColorBlock(Block block)
        {
            if (block != null)
            {
                ColorBlocksIds.Remove(block.ID);
            }
        }

        private IEnumerable<Block> ResolveBlocks(IEnumerable<Guid> ids)
        {
            if (CoreLayout == null || ids == null)
            {
                return Enumerable.Empty<Block>();
            }
            return ids.Select(id => CoreLayout.GetBlockByID(id)).Where(b => b != null).ToList();
        }
    }
}
