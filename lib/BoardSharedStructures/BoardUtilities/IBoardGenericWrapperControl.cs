using System;

namespace BoardUtilities
{
    /// <summary>
    /// A control that wraps other controls and shows one of them at a time.
    /// </summary>
    public interface IBoardGenericWrapperControl
    {
        /// <summary>
        /// The control currently shown, unwrapped through nested wrappers; null when none.
        /// </summary>
        IBoardToolboxControl GetInnerControl();
    }
}
