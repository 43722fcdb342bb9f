using System;
using System.ComponentModel;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A saved write-back configuration of a point-and-click grid: its layout and filters under a
    /// name.
    /// </summary>
    [Serializable]
    public class NexelConfiguration
    {
        /// <summary>
        /// Name of the configuration.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The layout written back.
        /// </summary>
        public CoreLayout CoreLayout { get; set; }

        /// <summary>
        /// The filters in force when the configuration was saved, which the server keeps. A XAML
        /// copy of the grid that shows the configuration leaves them out: their tables hold lists
        /// of a generic type, which XAML cannot write.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ClientFilters ClientFilters { get; set; }

        /// <summary>
        /// The name, which pickers show.
        /// </summary>
        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
