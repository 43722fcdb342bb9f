using System.ComponentModel;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// This enum records the possible display modes for pie labels
    /// </summary>
    public enum PieLabelModeType
    {
        /// <summary>
        /// Value, Percent and PercentValue come before the "only" modes; keep the order, since
        /// stored values map to positions.
        /// </summary>
        [Description("Value")]
        Value,

        [Description("Percent")]
        Percent,
        
        /// <summary>
        /// Shows both the percent and the value on each label.
        /// </summary>
        [Description("Percent and value")]
        PercentValue,

        /// <summary>
        /// Displays only the value
        /// </summary>
        [Description("Value only")]
        ValueOnly,

        /// <summary>
        /// Displays only the percent
        /// </summary>
        [Description("Percent only")]
        PercentOnly,

        /// <summary>
        /// Displays only the category
        /// </summary>
        [Description("Category only")]
        CategoryOnly
    }
}
