using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a menu opens and where.
    /// </summary>
    public enum MenuTarget
    {
        /// <summary>
        /// The screens of the current capsule, in the main window.
        /// </summary>
        Screens,

        /// <summary>
        /// Other capsules.
        /// </summary>
        Capsules,

        /// <summary>
        /// Screens opened in a window of their own.
        /// </summary>
        Window,

        /// <summary>
        /// Screens opened in a part of the current screen.
        /// </summary>
        Partial,

        /// <summary>
        /// The modules of the application.
        /// </summary>
        Module,
    }
}
