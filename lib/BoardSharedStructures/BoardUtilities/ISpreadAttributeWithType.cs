using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A row or column attribute that also tells the kind of row or column (value, total, label,
    /// ...).
    /// </summary>
    public interface ISpreadAttributeWithType : ISpreadAttribute
    {
        /// <summary>
        /// The kind of row or column.
        /// </summary>
        LTVGenum LTVGtype { get; }
    }
}
