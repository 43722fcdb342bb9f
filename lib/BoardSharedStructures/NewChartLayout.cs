using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a chart: series drawn from the value blocks.
    /// </summary>
    [Serializable]
    public class NewChartLayout : MultiBlockLayout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public NewChartLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public NewChartLayout(string databaseName)
            : base(databaseName)
        {
        }

        /// <summary>
        /// The block whose values colour the series; empty for none.
        /// </summary>
        public Guid ColorBlockId { get; set; }

        /// <summary>
        /// The value blocks whose series have attributes of their own.
        /// </summary>
        public GuidList CustomSeriesAttributesBlockIds
        {
            get { return _customSeriesAttributesBlockIds ?? (_customSeriesAttributesBlockIds = new GuidList()); }
            set { _customSeriesAttributesBlockIds = value; }
        }
        private GuidList _customSeriesAttributesBlockIds;

        /// <summary>
        /// Every value block is drawn in its own chart instead of one at a time.
        /// </summary>
        public bool TiledView { get; set; }

        /// <summary>
        /// Only one value block is shown, chosen by the user.
        /// </summary>
        public bool SingleBlockView { get; set; }

        /// <summary>
        /// The value blocks as an array, the form the web clients read.
        /// </summary>
        public Guid[] ValueBlocksGuidSerialize
        {
            get { return ValueBlocksIds.ToArray(); }
            set { ValueBlocksIds = value == null ? new GuidList() : new GuidList(value); }
        }
    }
}
