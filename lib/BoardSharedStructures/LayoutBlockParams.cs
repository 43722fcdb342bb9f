using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// What the analysis of a layout found out about one of its blocks.
    /// </summary>
    [Serializable]
    public class LayoutBlockParams
    {
        /// <summary>
        /// The block's values are computed by the server's logic (rules, algorithms reading other
        /// cubes), so they cannot be entered directly.
        /// </summary>
        public bool Logic { get; set; }
    }
}
