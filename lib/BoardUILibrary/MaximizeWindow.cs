using System.Windows;
using System.Windows.Controls;

namespace BoardUILibrary
{
    /// <summary>
    /// The window in which a toolbox control is shown maximized: a copy of the control is put in
    /// <see cref="ContentGrid"/>, which fills the window.
    /// </summary>
    public class MaximizeWindow : Window
    {
        private readonly Grid m_ContentGrid = new Grid();

        /// <summary>
        /// Creates an empty window.
        /// </summary>
        public MaximizeWindow()
        {
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.CanResize;
            Content = m_ContentGrid;
        }

        /// <summary>
        /// The panel that holds the maximized control and fills the window.
        /// </summary>
        public Grid ContentGrid
        {
            get { return m_ContentGrid; }
        }
    }
}
