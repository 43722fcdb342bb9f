using System;
using System.Windows;
using System.Windows.Data;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Visibility of a crosshair line depending on the crosshair mode
    /// </summary>
    public class CrosshairVisibilityConverter : BaseConverter<CrosshairVisibilityConverter>, IValueConverter
    {
        /// <summary>
        /// Converts the crosshair mode to the visibility of the line given as parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter names the line being bound, "Horizontal" or "Vertical", and is
            // compared case-sensitively. A missing one hides the line.
            var direction = parameter as string;
            if (direction == null)
            {
                return Visibility.Collapsed;
            }

            // The value is unboxed without a check, so a null or wrongly typed value throws.
            switch ((CrosshairVisibilityTypes)value)
            {
                case CrosshairVisibilityTypes.None:
                    return Visibility.Collapsed;
                case CrosshairVisibilityTypes.Horizontal:
                    return direction.Equals("Horizontal") ? Visibility.Visible : Visibility.Collapsed;
                case CrosshairVisibilityTypes.Vertical:
                    return direction.Equals("Vertical") ? Visibility.Visible : Visibility.Collapsed;
                case CrosshairVisibilityTypes.Both:
                    return Visibility.Visible;
                default:
                    // Any value outside the four known modes throws.
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
