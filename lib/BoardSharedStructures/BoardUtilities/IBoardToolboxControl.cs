using System;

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
        /// ID of the control.
        /// </summary>
        Guid ID { get; }
    }
}
