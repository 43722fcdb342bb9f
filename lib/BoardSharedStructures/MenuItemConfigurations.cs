using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// How the items of a menu look: font, text brush, icon size and default icon.
    /// </summary>
    public class MenuItemConfigurations : INotifyPropertyChanged
    {
        private Visibility _imageVisibility = Visibility.Visible;
        private FontFamily _fontFamily;
        private double _fontSize = 12;
        private FontStyle _fontStyle = FontStyles.Normal;
        private FontWeight _fontWeight = FontWeights.Normal;
        private Brush _foreground;
        private double _iconWidth = 16;
        private double _iconHeight = 16;
        private Brush _defaultIcon;

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whether the items show their icon.
        /// </summary>
        public Visibility ImageVisibility
        {
            get { return _imageVisibility; }
            set { _imageVisibility = value; Notify("ImageVisibility"); }
        }

        /// <summary>
        /// Font family of the items.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; Notify("FontFamily"); }
        }

        /// <summary>
        /// Font size of the items.
        /// </summary>
        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; Notify("FontSize"); }
        }

        /// <summary>
        /// Font style of the items.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set { _fontStyle = value; Notify("FontStyle"); }
        }

        /// <summary>
        /// Font weight of the items.
        /// </summary>
        public FontWeight FontWeight
        {
            get { return _fontWeight; }
            set { _fontWeight = value; Notify("FontWeight"); }
        }

        /// <summary>
        /// Text brush of the items.
        /// </summary>
        public Brush Foreground
        {
            get { return _foreground; }
            set { _foreground = value; Notify("Foreground"); }
        }

        /// <summary>
        /// Width of the icons.
        /// </summary>
        public double IconWidth
        {
            get { return _iconWidth; }
            set { _iconWidth = value; Notify("IconWidth"); }
        }

        /// <summary>
        /// Height of the icons.
        /// </summary>
        public double IconHeight
        {
            get { return _iconHeight; }
            set { _iconHeight = value; Notify("IconHeight"); }
        }

        /// <summary>
        /// The icon of the items that have none of their own.
        /// </summary>
        public Brush DefaultIcon
        {
            get { return _defaultIcon; }
            set { _defaultIcon = value; Notify("DefaultIcon"); }
        }

        private void Notify(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
