using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A row or column attribute of a layout result that says what kind of row or column it is.
    /// </summary>
    public interface ISpreadAttributeWithType
    {
        /// <summary>
        /// Kind of the row or column (value, total ...).
        /// </summary>
        LTVGenum LTVGtype { get; }
    }
}
