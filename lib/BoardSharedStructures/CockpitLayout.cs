using System;
using System.Xml.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a cockpit: the block whose value the gauges show.
    /// </summary>
    [Serializable]
    public class CockpitLayout : Layout
    {
        /// <summary>
        /// Creates an empty cockpit layout.
        /// </summary>
        public CockpitLayout()
        {
        }

        /// <summary>
        /// Creates an empty cockpit layout on the given database.
        /// </summary>
        public CockpitLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The block shown by the gauges; empty for the first block.
        /// </summary>
        public Guid CockpitCubeId { get; set; }

        /// <summary>
        /// The block shown by the gauges: the chosen one, or the first block by position.
        /// </summary>
        [XmlIgnore]
        public Block CockpitCube
        {
            get
            {
                if (CoreLayout == null)
                {
                    return null;
                }
                return CockpitCubeId != Guid.Empty ? CoreLayout.GetBlockByID(CockpitCubeId) : CoreLayout.GetBlockByPos(0);
            }
        }
    }
}
