using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A control with a layout that can act as the master of its screen: the row chosen in it
    /// restricts the layouts of the other controls.
    /// </summary>
    public interface IMasterLayout
    {
        /// <summary>
        /// The control is the master of its screen.
        /// </summary>
        bool IsMasterLayout { get; set; }

        /// <summary>
        /// The screen the control is on.
        /// </summary>
        Guid OwnerScreen { get; }
    }
}
