using System.ComponentModel;
using System.Windows.Controls;

namespace BoardBaseClasses
{
    /// <summary>
    /// A user control that its own bindings follow: it tells them when one of its properties
    /// changes.
    /// </summary>
    public class BoardBindableControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property of the control changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the given property.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
