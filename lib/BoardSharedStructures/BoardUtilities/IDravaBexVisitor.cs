using System;

namespace BoardUtilities
{
    /// <summary>
    /// Visitor over the DravaBex controls.
    /// </summary>
    public interface IDravaBexVisitor
    {
        /// <summary>
        /// Visits <paramref name="control"/>.
        /// </summary>
        void Visit(IBoardToolboxControl control);
    }
}
