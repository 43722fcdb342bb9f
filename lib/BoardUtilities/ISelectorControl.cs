using System;

namespace BoardUtilities
{
    /// <summary>
    /// A selector: a control listing the elements of an entity for selection.
    /// </summary>
    public interface ISelectorControl
    {
        /// <summary>
        /// Name of the database the selector works on.
        /// </summary>
        string GetDatabase();
    }
}
