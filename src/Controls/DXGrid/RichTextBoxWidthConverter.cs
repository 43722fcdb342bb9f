/*
 * One-way WPF converter that narrows a bound width by 20; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BoardUtilities;


namespace BoardToolbox.Controls.DXGrid
{
    public class RichTextBoxWidthConverter : BaseConverter<RichTextBoxWidthConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, or the cast throws; for example, 300 becomes 280.
            return ((double)value) - 20;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
