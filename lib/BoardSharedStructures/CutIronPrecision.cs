using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the cut-iron search matches the words typed.
    /// </summary>
    public enum CutIronPrecision
    {
        /// <summary>
        /// The words must be found as typed.
        /// </summary>
        ExactMatch,

        /// <summary>
        /// Words within the allowed edit distance match too.
        /// </summary>
        ApproximatedMatch,
    }
}
