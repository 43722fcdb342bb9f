using System;
using System.ComponentModel;

namespace BoardBaseClasses
{
    /// <summary>
    /// Base of the model items that the screens bind to and drag around (blocks, elements, ...):
    /// it notifies the changes of their properties.
    /// </summary>
    [Serializable]
    public class BoardBindableClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
