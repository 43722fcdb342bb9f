/*
 * Base for multi-value converters used in row layout. Subclasses supply Convert, and ConvertBack
 * throws NotSupportedException, so only one-way bindings work.
 */
using System;
using System.Globalization;
using System.Windows.Data;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
    public abstract class DXUnbalancedHierarchiesConverter<T> : BaseConverter<T>, IMultiValueConverter where T : class, new()
    {
        public abstract object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
