using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a chart: the blocks drawn as series.
    /// </summary>
    [Serializable]
    public class ChartLayout : Layout
    {
        /// <summary>
        /// Creates an empty chart layout.
        /// </summary>
        public ChartLayout()
        {
            Chart_SelectedBlocks = new GuidList();
        }

        /// <summary>
        /// Creates an empty chart layout on the given database.
        /// </summary>
        public ChartLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The blocks chosen as series; empty draws every visible block.
        /// </summary>
        public GuidList Chart_SelectedBlocks { get; set; }

        /// <summary>
        /// The blocks drawn as series, in position order.
        /// </summary>
        [XmlIgnore]
        public List<Block> ChartBlocks
        {
            get
            {
                if (CoreLayout == null)
                {
                    return new List<Block>();
                }
                var blocks = CoreLayout.Blocks.Values.Where(b => !b.Hidden);
                if (Chart_SelectedBlocks != null && Chart_SelectedBlocks.Count > 0)
                {
                    blocks = blocks.Where(b => Chart_SelectedBlocks.Contains(b.ID));
                }
                return blocks.OrderBy(b => b.Position).ToList();
            }
        }

        /// <summary>
        /// The charted blocks that have alerts.
        /// </summary>
        [XmlIgnore]
        public List<Block> ChartAlertBlocks
        {
            get { return ChartBlocks.Where(b => b.AlertType != AlertTypeEnum.None && b.FirstAlert != null).ToList(); }
        }
    }
}
