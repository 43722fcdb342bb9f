/*
 * Picks a foreground brush from two bindings: values[0] is the default brush and values[1] a color
 * string. Only when the default brush is white and the string parses as a solid color is the
 * contrast brush from HtmlUtils.ContrastBrush returned; in every other case the default comes
 * back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows.Data;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public class ForegroundContrastConverter : BaseConverter<ForegroundContrastConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With fewer than two inputs there is no default brush to fall back on, so black is
            // returned.
            if (values.Count() < 2)
            {
                return Brushes.Black;
            }

            var defaultColor = values[0] as Brush;
            var color = values[1] as string;

            // Comparing the brushes' text rather than references lets a separate white brush
            // instance match too, not only the shared Brushes.White object.
            if (defaultColor != null && color != null && 
                defaultColor.ToString() == Brushes.White.ToString())
            {
                // Falls back to the default if the string does not parse to a color.
                try
                {
                    var brush = (SolidColorBrush)new BrushConverter().ConvertFromString(color);
                    return HtmlUtils.ContrastBrush(brush);
                }
                catch (FormatException)
                {
                    return defaultColor;
                }
            }

            return defaultColor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
