/*
 * Formats a bound value as a number through a bindable composite format string, in one direction
 * only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Derives from DependencyObject so that TextFormat can be a dependency property and take a
    /// binding.
    /// </summary>
    public class MyStringFormatConverter : DependencyObject, IValueConverter
    {
        public static DependencyProperty TextFormatProperty = DependencyProperty.Register("TextFormat", typeof(string), typeof(MyStringFormatConverter), new PropertyMetadata(string.Empty));

        public string TextFormat
        {
            get
            {
                return (string)GetValue(TextFormatProperty);
            }
            set
            {
                SetValue(TextFormatProperty, value);
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty or blank format is replaced by "{0:0.00}" and written back to the property,
            // so later calls keep using it.
            if (string.IsNullOrWhiteSpace(this.TextFormat))
            {
                this.TextFormat = "{0:0.00}";
            }

            if (value == null)
            {
                return null;
            }

            double number;
            // Text that does not parse leaves number at 0, so "abc" is shown as 0 with two
            // decimals under the default format. Parsing uses the current culture, not the culture
            // argument.
            double.TryParse(value.ToString(), out number);
            return string.Format(this.TextFormat, number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
