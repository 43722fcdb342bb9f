using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardUILibrary
{
    /// <summary>
    /// Tells the listeners of a closed <see cref="BoardModalWindow"/> what it showed and how the user
    /// closed it.
    /// </summary>
    public class DialogCloseEventArgs : EventArgs
    {
        private readonly FrameworkElement m_DialogContent;
        private readonly Button m_ClickedClosingButton;

        /// <summary>
        /// Creates the arguments for a window that showed the given content.
        /// </summary>
        /// <param name="dialogContent">What the window showed.</param>
        /// <param name="clickedClosingButton">The closing button the user clicked; null when the
        /// window was closed another way.</param>
        public DialogCloseEventArgs(FrameworkElement dialogContent, Button clickedClosingButton)
        {
            m_DialogContent = dialogContent;
            m_ClickedClosingButton = clickedClosingButton;
        }

        /// <summary>
        /// What the window showed: the dialog whose fields hold the user's answer.
        /// </summary>
        public FrameworkElement DialogContent
        {
            get { return m_DialogContent; }
        }

        /// <summary>
        /// The closing button the user clicked (OK, Cancel, ...); null when the window was closed
        /// from its title bar.
        /// </summary>
        public Button ClickedClosingButton
        {
            get { return m_ClickedClosingButton; }
        }
    }
}
