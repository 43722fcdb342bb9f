using System.ComponentModel;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Defines the display layout of the selectors in the appropriate panel (TransitStackPanel)
    /// </summary>
    public enum TransitStackPanelOrientation
    {
        /// <summary>
        /// Default value (0) of the panel orientation.
        /// </summary>
        [Description("Horizontal")]
        Horizontal,

        [Description("Vertical")]
        Vertical,

        /// <summary>
        /// Matrix lays the selectors out in rows and columns rather than a single line.
        /// </summary>
        [Description("Matrix")]
        Matrix
    }
}
