// Stand-in for the view settings of the Infragistics WPF 12.1 carousel, written from the way
// BoardToolbox calls them.
using System.ComponentModel;

namespace Infragistics.Windows.Controls
{
    /// <summary>
    /// How many items a carousel shows at once.
    /// </summary>
    public class CarouselViewSettings : INotifyPropertyChanged
    {
        private int m_ItemsPerPage = 5;

        /// <summary>
        /// Raised when a setting changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The number of items shown side by side; at least 1. Five by default.
        /// </summary>
        public int ItemsPerPage
        {
            get
            {
                return m_ItemsPerPage;
            }

            set
            {
                int newValue = value < 1 ? 1 : value;

                if (newValue != m_ItemsPerPage)
                {
                    m_ItemsPerPage = newValue;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("ItemsPerPage"));
                    }
                }
            }
        }
    }
}
