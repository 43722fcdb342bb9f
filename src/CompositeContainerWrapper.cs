/*
 * Keeps a rectangle's opacity, size and margin beside a framework element, storing each value and
 * raising PropertyChanged under the property's name so bound views refresh.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace BoardToolbox
{
    public class CompositeContainerWrapper : INotifyPropertyChanged
    {
        private double mRectOpacity;
        private double mRectWidth;
        private double mRectHeight;
        private Thickness mRectMargin;

        public double RectOpacity
        {
            get { return mRectOpacity; }
            set
            {
                // The event fires on every assignment, even when the value is unchanged, and the
                // name string must match the property exactly or listeners ignore it.
                mRectOpacity = value;
                NotifyPropertyChanged("RectOpacity");
            }
        }
        public double RectWidth
        {
            get { return mRectWidth; }
            set
            {
                mRectWidth = value;
                NotifyPropertyChanged("RectWidth");
            }
        }
        public double RectHeight
        {
            get { return mRectHeight; }
            set
            {
                mRectHeight = value;
                NotifyPropertyChanged("RectHeight");
            }
        }
        public Thickness RectMargin
        {
            get { return mRectMargin; }
            set
            {
                mRectMargin = value;
                NotifyPropertyChanged("RectMargin");
            }
        }

        /// <summary>
        /// Unlike the rectangle properties, this raises no change notification, so replacing it
        /// after binding goes unseen by listeners.
        /// </summary>
        public FrameworkElement Control { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            // With no subscribers the event is null and invoking it would throw, so nothing is
            // raised then.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
