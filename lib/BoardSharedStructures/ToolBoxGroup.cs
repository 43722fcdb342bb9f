using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A group of tools of the designer's toolbox.
    /// </summary>
    [Serializable]
    public class ToolBoxGroup
    {
        /// <summary>
        /// The name of the group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The designer the group belongs to (for example "ScreenDesigner").
        /// </summary>
        public string ContextType { get; set; }

        /// <summary>
        /// The tools of the group, in the order shown.
        /// </summary>
        public Tool[] Tools { get; set; }
    }
}
