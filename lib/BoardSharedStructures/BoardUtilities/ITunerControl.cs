using System;

namespace BoardUtilities
{
    /// <summary>
    /// A pager control of a screen.
    /// </summary>
    public interface ITunerControl : ITunerState
    {
        /// <summary>
        /// Reloads the elements of the pager after <paramref name="changedTuner"/> (another pager
        /// of the same container, or null) has changed.
        /// </summary>
        void RefreshTuner(ITunerControl changedTuner);
    }
}
