using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A control of the toolbox placed on a screen.
    /// </summary>
    public interface IBoardToolboxControl
    {
        /// <summary>
        /// ID of the screen that holds the control.
        /// </summary>
        Guid OwnerScreen { get; set; }

        /// <summary>
        /// The screen that holds the control, or null.
        /// </summary>
        Screen OwnerScreenObj { get; }

        /// <summary>
        /// ID of the control.
        /// </summary>
        Guid ID { get; }
    }
}
