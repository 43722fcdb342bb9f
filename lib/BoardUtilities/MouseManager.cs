using System;
using System.Windows.Input;

namespace BoardUtilities
{
    /// <summary>
    /// Sets the mouse cursor of the whole application, for example the wait cursor during a
    /// server call.
    /// </summary>
    public static class MouseManager
    {
        /// <summary>
        /// Shows the wait cursor everywhere until <see cref="SetToNull"/> is called.
        /// </summary>
        public static void SetWait()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Shows the hand cursor everywhere until <see cref="SetToNull"/> is called.
        /// </summary>
        public static void SetHand()
        {
            Mouse.OverrideCursor = Cursors.Hand;
        }

        /// <summary>
        /// Gives the cursor back to the controls under the mouse.
        /// </summary>
        public static void SetToNull()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
