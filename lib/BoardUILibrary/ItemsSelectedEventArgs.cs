using System;
using BoardSharedStructures;

namespace BoardUILibrary
{
    /// <summary>
    /// Tells that the user has picked members in a member selection window.
    /// </summary>
    public class ItemsSelectedEventArgs : EventArgs
    {
        private readonly UserSelection m_NewUserSelection;

        /// <summary>
        /// Creates the arguments for the given selection.
        /// </summary>
        public ItemsSelectedEventArgs(UserSelection newUserSelection)
        {
            m_NewUserSelection = newUserSelection;
        }

        /// <summary>
        /// The selection the user has made.
        /// </summary>
        public UserSelection NewUserSelection
        {
            get { return m_NewUserSelection; }
        }
    }
}
