/*
 * Returns the Color of a bound SolidColorBrush, for bindings whose target expects a Color rather
 * than a brush.
 */
using System;
using System.Windows.Media;

namespace BoardToolbox.Controls.DXGrid
{
    public sealed class DXBrushToColorConverter : DXBaseBindingConverter<DXBrushToColorConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((SolidColorBrush)value).Color;
        }
    }
}
