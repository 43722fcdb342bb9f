using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The definition of the designer's toolbox: its groups of tools.
    /// </summary>
    [Serializable]
    public class ToolBoxGroups
    {
        /// <summary>
        /// The groups, in the order shown.
        /// </summary>
        public ToolBoxGroup[] Groups { get; set; }
    }
}
