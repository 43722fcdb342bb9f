using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// An entry of a customized toolbox: the tool it offers.
    /// </summary>
    [Serializable]
    public class ToolModel
    {
        /// <summary>
        /// The tool of the entry.
        /// </summary>
        public Tool Tool { get; set; }
    }
}
