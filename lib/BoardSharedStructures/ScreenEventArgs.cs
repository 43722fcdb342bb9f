using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Names a screen to act on (refresh, go to), and optionally the control and database the
    /// action comes from.
    /// </summary>
    public class ScreenEventArgs : EventArgs
    {
        /// <summary>
        /// Names no screen.
        /// </summary>
        public ScreenEventArgs()
        {
        }

        /// <summary>
        /// Names a screen.
        /// </summary>
        public ScreenEventArgs(Guid screenID)
        {
            ScreenID = screenID;
        }

        /// <summary>
        /// Names a screen and the control the action comes from.
        /// </summary>
        public ScreenEventArgs(Guid screenID, Guid controlID)
            : this(screenID)
        {
            ControlID = controlID;
        }

        /// <summary>
        /// Names a screen, the control the action comes from and the database it concerns.
        /// </summary>
        public ScreenEventArgs(Guid screenID, Guid controlID, string databaseName)
            : this(screenID, controlID)
        {
            DatabaseName = databaseName;
        }

        /// <summary>
        /// The screen.
        /// </summary>
        public Guid ScreenID { get; set; }

        /// <summary>
        /// The control the action comes from, which is left as it is; empty for none.
        /// </summary>
        public Guid ControlID { get; set; }

        /// <summary>
        /// The database the action concerns; null for all of them.
        /// </summary>
        public string DatabaseName { get; set; }
    }
}
