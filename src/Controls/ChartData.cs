using System.ComponentModel;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Represents a chart point in our chart
    /// </summary>
    public class ChartData : INotifyPropertyChanged
    {
        /// <summary>
        /// Represents the category of the point
        /// </summary>
        private int _category;
        /// <summary>
        /// Represents the value of the point
        /// </summary>
        private double _value;
        /// <summary>
        /// Represents the color of the point
        /// </summary>
        private Brush _color;

        /// <summary>
        /// Sets and gets the category of the point
        /// </summary>
        public int Category
        {
            // Category and Value have no range checks; every set notifies, even when the value is
            // unchanged.
            get { return _category; }
            set 
            {
                _category = value;
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Sets and gets the value of the point
        /// </summary>
        public double Value
        {
            get { return _value; }
            set 
            { 
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Sets and gets the color of the point
        /// </summary>
        public System.Windows.Media.Brush Color
        {
            get { return _color; }
            set 
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// A handel to the Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Called whenever the property changes
        /// </summary>
        /// <param name="propertyName">Name of the property that is changed</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first would stop a handler that unsubscribes between
            // the check and the call from causing a null reference.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
