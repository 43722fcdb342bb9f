/*
 * Binding converters: one reduces a width by a fixed amount, one numbers a control list, one turns
 * an enum into text, and a complementary pair shows either an arrow or other content depending on
 * vertical alignment.
 */
namespace BoardToolbox.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using BoardUtilities;

    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; for example, 200 becomes 170.
            double width = (double) value;            
            return width - 30;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Used to take a Board control list and reformat
    /// it in to an index => control dictionary
    /// </summary>
    public class ListToIntListConverter : BaseConverter<ListToIntListConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // At least two values are required, yet only values[0] is read. Fewer values give
            // null, as does a first value that is not a sequence of FrameworkElement.
            if (values == null || values.Length == 0 || values.Length == 1)
            {
                return null;
            }

            var list = values[0] as IEnumerable<FrameworkElement>;

            if (list == null)
            {
                return null;
            }           

            var index = 1;

            // Keys count up from 1 in enumeration order, and each element is its own value: three
            // elements a, b, c give {1: a, 2: b, 3: c}.
            return list.ToDictionary(item => index++);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class EnumToStringConverter : BaseConverter<EnumToStringConverter>, IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {            
                // For an enum value, this returns the member's name as ToString produces it.
                return value.ToString();
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }

    public class ArrowVisibilityConverter : BaseConverter<ArrowVisibilityConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Shows the arrow only for Center; any other alignment, or a value of another type,
            // collapses it.
            if (!(value is VerticalAlignmentType)) return Visibility.Collapsed;
            return ((VerticalAlignmentType) value == VerticalAlignmentType.Center) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ArrowAndListVisibilityConverter : BaseConverter<ArrowAndListVisibilityConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For every input, this returns the inverse of ArrowVisibilityConverter, so two
            // elements bound with the pair never show at the same time.
            if (!(value is VerticalAlignmentType)) return Visibility.Visible;
            return ((VerticalAlignmentType)value == VerticalAlignmentType.Center) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
