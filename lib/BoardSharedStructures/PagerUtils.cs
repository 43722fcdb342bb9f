using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Rules by which the pagers and tuners of one container filter each other.
    /// </summary>
    public static class PagerUtils
    {
        /// <summary>
        /// Whether the selection of a tuner filters the members a pager offers after another
        /// tuner changed. With no changed tuner (a full refresh) every tuner counts; the changed
        /// tuner always counts; a tuner on the same entity and database as the changed one does
        /// not, because the new selection replaces its own.
        /// </summary>
        public static bool CanUseTuner(ITunerControl tuner, ITunerControl changedTuner)
        {
            if (tuner == null)
            {
                return false;
            }
            if (changedTuner == null || ReferenceEquals(tuner, changedTuner))
            {
                return true;
            }
            bool sameDatabase = string.Equals(tuner.DataBaseName, changedTuner.DataBaseName, StringComparison.OrdinalIgnoreCase);
            return !(sameDatabase && tuner.SelectedEntityIdx == changedTuner.SelectedEntityIdx);
        }
    }
}
