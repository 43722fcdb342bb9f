using System;
using System.Collections;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// A container of toolbox controls. Its list may hold wrappers around the controls the user
    /// dropped; <see cref="GetUserDroppedObject"/> unwraps them.
    /// </summary>
    public interface IBoardBaseContainerControl
    {
        /// <summary>
        /// The elements held by the container, as they are stored (possibly wrapped).
        /// </summary>
        IList GetControlList();

        /// <summary>
        /// Returns the control the user dropped that <paramref name="element"/> holds, or the
        /// element itself when it is not a wrapper.
        /// </summary>
        FrameworkElement GetUserDroppedObject(FrameworkElement element);
    }
}
