using System;
using BoardSilverlightSharedStructures;

namespace BoardSharedStructures
{
    /// <summary>
    /// The data of a drag started in the report configurator: the dragged item.
    /// </summary>
    [Serializable]
    public class ReportConfiguratorDDContainer
    {
        /// <summary>
        /// Wraps the dragged item.
        /// </summary>
        public ReportConfiguratorDDContainer(ReportConfiguratorItem data)
        {
            Data = data;
        }

        /// <summary>
        /// The dragged item.
        /// </summary>
        public ReportConfiguratorItem Data { get; private set; }
    }
}
