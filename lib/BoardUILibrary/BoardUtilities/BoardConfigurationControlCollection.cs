using System.Collections.Generic;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardUtilities
{
    /// <summary>
    /// The configuration panels of a toolbox control, in the order the ribbon or the configuration
    /// window shows them.
    /// </summary>
    public class BoardConfigurationControlCollection : List<IConfigurationControl>
    {
        /// <summary>
        /// Creates an empty collection.
        /// </summary>
        public BoardConfigurationControlCollection()
        {
        }

        /// <summary>
        /// Creates a collection that starts with the given panels.
        /// </summary>
        public BoardConfigurationControlCollection(IEnumerable<IConfigurationControl> panels)
            : base(panels)
        {
        }
    }
}
