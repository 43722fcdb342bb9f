using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Where a go-to-screen drill-down opens the screen.
    /// </summary>
    public enum DrillToScreenMode
    {
        /// <summary>
        /// The screen replaces the current one.
        /// </summary>
        NewScreen,

        /// <summary>
        /// The screen opens over the current one.
        /// </summary>
        OnScreen,
    }
}
