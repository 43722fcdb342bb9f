using System;
using System.ComponentModel;
using System.Windows.Controls;
using BoardSharedStructures;

namespace BoardUILibrary
{
    /// <summary>
    /// Base of the pages that a kind of control adds to the layout window, to set what only that
    /// kind of layout has (the value blocks of a heat map, the colour block of a chart, ...). The
    /// window hands the layout being edited over through <see cref="TempUserLayout"/>, and the page
    /// tells the window, through <see cref="StoplightChanged"/>, that the layout must be checked
    /// again. A change of the layout, or in it, is told to bindings on <see cref="TempUserLayout"/>.
    /// </summary>
    public class LayoutOptionUserControl : UserControl, INotifyPropertyChanged
    {
        private Layout m_TempUserLayout;

        /// <summary>
        /// Raised when the page has changed the layout, so that the window checks it again.
        /// </summary>
        public event EventHandler StoplightChanged;

        /// <summary>
        /// Raised for <see cref="TempUserLayout"/> when the layout is handed over and when the page
        /// has changed it, so that what the page shows of it is read again.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The layout being edited in the window; it becomes the control's layout only when the
        /// user confirms the window.
        /// </summary>
        public Layout TempUserLayout
        {
            get { return m_TempUserLayout; }
            set
            {
                m_TempUserLayout = value;
                NotifyTempUserLayoutChanged();
            }
        }

        /// <summary>
        /// Tells the window that the layout has changed and must be checked again.
        /// </summary>
        protected void NotifyStoplightChanged()
        {
            NotifyTempUserLayoutChanged();
            var handler = StoplightChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void NotifyTempUserLayoutChanged()
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs("TempUserLayout"));
        }
    }
}
