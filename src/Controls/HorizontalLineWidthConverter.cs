using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Shapes;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Gives the width of a line from a custom function
    /// </summary>
    public class HorizontalLineWidthConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// The line property
        /// </summary>
        public static DependencyProperty LineProperty = DependencyProperty.Register("Line", typeof(Line), typeof(HorizontalLineWidthConverter), new PropertyMetadata(null));

        /// <summary>
        /// The X2 property
        /// </summary>
        public static DependencyProperty X2Property = DependencyProperty.Register("X2", typeof(double), typeof(HorizontalLineWidthConverter), new PropertyMetadata(0d, X2ValueChanged));

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        public Line Line
        {
            get { return (Line)GetValue(LineProperty); }
            set { SetValue(LineProperty, value); }
        }

        /// <summary>
        /// Gets or sets the function giving the width of the line.
        /// </summary>
        public Func<Line, double> SubTract { get; set; }

        /// <summary>
        /// Gets or sets the X2.
        /// </summary>
        public double X2
        {
            get { return (double)GetValue(X2Property); }
            set { SetValue(X2Property, value); }
        }

        /// <summary>
        /// The refresh is skipped when no Line has been set yet.
        /// </summary>
        private static void X2ValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var converter = dependencyObject as HorizontalLineWidthConverter;
            if (converter == null || converter.Line == null)
            {
                return;
            }

            // nudge the line so that the bindings are refreshed
            converter.Line.Y2 += 1d;
            // Moving Y2 up by one and back down leaves the line where it was but raises two change
            // notifications, and these make the dependent bindings evaluate again.
            converter.Line.Y2 -= 1d;
        }

        /// <summary>
        /// Converts to the width of the line.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // SubTract must be set before the first conversion, or this throws. A negative result
            // is clamped to 0, and the bound value is ignored.
            return Math.Max(0d, SubTract(Line));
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
