using System.ComponentModel;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// This enum records the possible types of mathematical operation for a pac formula
    /// </summary>
    public enum PaCFormulaReferenceMode
    {
        /// <summary>
        /// f(col) - These two parameters are users by grid columns or constant (right side parameter)
        /// </summary>
        [Description("Absolute")]
        Absolute,

        /// <summary>
        /// f(customSummary) - These two parameters are only used for users of table
        /// </summary>
        [Description("Relative")]
        Relative
    }
}
