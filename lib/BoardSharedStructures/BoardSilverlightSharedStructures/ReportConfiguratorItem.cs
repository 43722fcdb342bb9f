using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// An item of the report configurator that can be dragged onto a screen.
    /// </summary>
    [Serializable]
    public class ReportConfiguratorItem
    {
        /// <summary>
        /// The name shown for the item, also given to what the drop creates.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The item's name.
        /// </summary>
        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
