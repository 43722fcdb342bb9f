/*
 * Pins an ImageBrush to the top-left corner when the current capsule is mobile, returning an
 * adjusted copy of the brush. Any other value, and every value when there is no capsule or the
 * capsule isn't mobile, passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BoardBaseClasses;

namespace BoardToolbox
{
    public class DesignerBackgroundConverter : BaseConverter<DesignerBackgroundConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checking for null first lets the converter run when no capsule is current.
            if (BoardContext.Current.CurrentCapsule != null && BoardContext.Current.CurrentCapsule.IsMobile)
            {
                var imageBrush = value as ImageBrush;
                // Values that aren't an ImageBrush fall through and are returned unchanged.
                if (imageBrush != null)
                {
                    // Changes a copy of the incoming brush, so every other place that uses this brush
                    // keeps its own alignment.
                    imageBrush = imageBrush.Clone();
                    imageBrush.AlignmentX = AlignmentX.Left;
                    imageBrush.AlignmentY = AlignmentY.Top;
                    return imageBrush;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
