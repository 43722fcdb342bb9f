/*
 * A value converter that returns its input unchanged while IsAxisVisibile is true and a shared
 * transparent brush while it is false. Deriving from DependencyObject lets both of its settings be
 * data-bound, so a binding can hide an axis by feeding this converter the visibility flag.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// IValueConverter and an DependencyObject.
    /// This converter can determine if the bound object will get a brush. 
    /// </summary>
    public class AxisVisibilityToBrushConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// It defaults to true, so an unbound converter passes values straight through.
        /// </summary>
        public static readonly DependencyProperty IsAxisVisibileProperty = DependencyProperty.Register("IsAxisVisibile", typeof(bool), typeof(AxisVisibilityToBrushConverter), new PropertyMetadata(true, IsAxisVisibilePropertyChangedCallback));
        /// <summary>
        /// Held as a string, with the transparent color's string form as default.
        /// </summary>
        public static readonly DependencyProperty ElementBrushProperty = DependencyProperty.Register("ElementBrush", typeof(string), typeof(AxisVisibilityToBrushConverter), new PropertyMetadata(Colors.Transparent.ToString()));

        /// <summary>
        /// A single brush instance reused by every converter.
        /// </summary>
        private static readonly SolidColorBrush TransparentBrush = new SolidColorBrush(Colors.Transparent);

        private static void IsAxisVisibilePropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var converter = dependencyObject as AxisVisibilityToBrushConverter;
            if (converter == null) return;

            // Runs on each change of IsAxisVisibile and assigns ElementBrush its current value;
            // any other object type is ignored.
            converter.ElementBrush = converter.ElementBrush;
        }

        public bool IsAxisVisibile
        {
            get
            {
                return (bool)GetValue(IsAxisVisibileProperty);
            }
            set
            {
                SetValue(IsAxisVisibileProperty, value);
            }
        }

        public string ElementBrush
        {
            get
            {
                return (String)GetValue(ElementBrushProperty);
            }
            set
            {
                SetValue(ElementBrushProperty, value);
            }
        }


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the visibility flag decides; when it is visible, whatever the binding supplies
            // is returned as-is.
            if (!IsAxisVisibile)
            {
                return TransparentBrush;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way only.
            throw new NotImplementedException();
        }
    }
}
