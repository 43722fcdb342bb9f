using System;

namespace BoardClientLibrary.ToolboxControls.Heatmap
{
    /// <summary>
    /// The colour scales a heat map can use.
    /// </summary>
    public enum ColorizerKeyType
    {
        /// <summary>
        /// From green through yellow to red.
        /// </summary>
        GreenYellowRed,

        /// <summary>
        /// From red through yellow to green.
        /// </summary>
        RedYellowGreen,

        /// <summary>
        /// From light blue to dark blue.
        /// </summary>
        Blue,

        /// <summary>
        /// From white to black.
        /// </summary>
        Grey,

        /// <summary>
        /// Five bands of colour, one per interval of the values.
        /// </summary>
        DiscreteInterval,

        /// <summary>
        /// One distinct colour per category.
        /// </summary>
        Categories,
    }
}
