using System;

namespace BoardUtilities
{
    /// <summary>
    /// A container whose content must be created before it can be printed, for example the
    /// pages of a tab control that were never shown.
    /// </summary>
    public interface IBoardInitializeForPrinting
    {
        /// <summary>
        /// Creates and lays out the whole content so it can be printed.
        /// </summary>
        void InitializeContentForPrinting();
    }
}
