using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BoardBaseClasses
{
    /// <summary>
    /// A user control that notifies the changes of its plain properties, so that its XAML can
    /// bind to them.
    /// </summary>
    public class BoardBindableUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
