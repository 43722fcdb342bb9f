using System;
using System.Linq;
using System.Xml.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a bubble chart: the blocks giving each bubble's position on the three axes,
    /// its size and its colour.
    /// </summary>
    [Serializable]
    public class BubbleChartLayout : Layout
    {
        /// <summary>
        /// Creates an empty bubble chart layout.
        /// </summary>
        public BubbleChartLayout()
        {
        }

        /// <summary>
        /// Creates an empty bubble chart layout on the given database.
        /// </summary>
        public BubbleChartLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The block of the horizontal axis.
        /// </summary>
        public Guid XAxisID { get; set; }

        /// <summary>
        /// The block of the vertical axis.
        /// </summary>
        public Guid YAxisID { get; set; }

        /// <summary>
        /// The block of the depth axis.
        /// </summary>
        public Guid ZAxisID { get; set; }

        /// <summary>
        /// The block giving the bubble size.
        /// </summary>
        public Guid RadiusID { get; set; }

        /// <summary>
        /// The block giving the bubble colour.
        /// </summary>
        public Guid ColorID { get; set; }

        /// <summary>
        /// The block of the horizontal axis, or null.
        /// </summary>
        [XmlIgnore]
        public Block XAxis
        {
            get { return Find(XAxisID); }
            set { XAxisID = IdOf(value); }
        }

        /// <summary>
        /// The block of the vertical axis, or null.
        /// </summary>
        [XmlIgnore]
        public Block YAxis
        {
            get { return Find(YAxisID); }
            set { YAxisID = IdOf(value); }
        }

        /// <summary>
        /// The block of the depth axis, or null.
        /// </summary>
        [XmlIgnore]
        public Block ZAxis
        {
            get { return Find(ZAxisID); }
            set { ZAxisID = IdOf(value); }
        }

        /// <summary>
        /// The block giving the bubble size, or null.
        /// </summary>
        [XmlIgnore]
        public Block Radius
        {
            get { return Find(RadiusID); }
            set { RadiusID = IdOf(value); }
        }

        /// <summary>
        /// The block giving the bubble colour, or null.
        /// </summary>
        [XmlIgnore]
        public Block Color
        {
            get { return Find(ColorID); }
            set { ColorID = IdOf(value); }
        }

        /// <summary>
        /// The block whose label is the given name, or null.
        /// </summary>
        public Block FromStringToBlock(string name)
        {
            if (CoreLayout == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            return CoreLayout.Blocks.Values.FirstOrDefault(b => b.Label == name);
        }

        private Block Find(Guid id)
        {
            return CoreLayout == null || id == Guid.Empty ? null : CoreLayout.GetBlockByID(id);
        }

        private static Guid IdOf(Block block)
        {
            return block == null ? Guid.Empty : block.ID;
        }
    }
}
