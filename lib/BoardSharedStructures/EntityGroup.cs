using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Where an entity restriction of a layout comes from.
    /// </summary>
    public enum EntityGroup
    {
        /// <summary>
        /// A page of the layout itself.
        /// </summary>
        Page,

        /// <summary>
        /// The row a drill-down started from.
        /// </summary>
        DrillFrom,

        /// <summary>
        /// The row selected in a master control.
        /// </summary>
        Master,

        /// <summary>
        /// A tuner of the container the control is in.
        /// </summary>
        Tuner,
    }
}
