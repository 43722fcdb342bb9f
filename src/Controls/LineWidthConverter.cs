using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Shapes;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Gives the width of a line from its end points
    /// </summary>
    public class LineWidthConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// The line property
        /// </summary>
        public static DependencyProperty LineProperty = DependencyProperty.Register("Line", typeof(Line), typeof(LineWidthConverter), new PropertyMetadata(null));

        /// <summary>
        /// The X2 property
        /// </summary>
        public static DependencyProperty X2Property = DependencyProperty.Register("X2", typeof(double), typeof(LineWidthConverter), new PropertyMetadata(0d, X2ValueChanged));

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        public Line Line
        {
            get { return (Line)GetValue(LineProperty); }
            set { SetValue(LineProperty, value); }
        }

        /// <summary>
        /// Gets or sets the X2.
        /// </summary>
        public double X2
        {
            get { return (double)GetValue(X2Property); }
            set { SetValue(X2Property, value); }
        }

        /// <summary>
        /// The Line must be set before X2 changes: unlike the horizontal variant there is no null
        /// check on it here, so a null Line throws.
        /// </summary>
        private static void X2ValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var converter = dependencyObject as LineWidthConverter;
            if (converter == null)
            {
                return;
            }

            // nudge the line so that the bindings are refreshed
            converter.Line.X2 += 1d;
            // Moving X2 up by one and back down leaves the line where it was but raises two change
            // notifications, and these make the bindings that use this converter evaluate again.
            converter.Line.X2 -= 1d;
        }

        /// <summary>
        /// Converts to the width of the line.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The result is the horizontal run from X1 to X2, never negative. For example, X1 = 30
            // and X2 = 10 gives 0. The bound value is ignored.
            return Math.Max(0d, Line.X2 - Line.X1);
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
