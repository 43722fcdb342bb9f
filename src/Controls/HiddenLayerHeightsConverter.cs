/*
 * Binding converter that divides a layer height by the number of layers shown, returning 1.0
 * whenever the inputs can't be used.
 */
using System.Windows;
using BoardToolbox.Controls;
using System.Windows.Data;
using System.Globalization;
using System;

namespace BoardToolbox.Controls
{
    public class HiddenLayerHeightsConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert values to the needed types if possible
            if (values.Length != 2)
                return 1.0;
            // The as casts give null for anything but a boxed double and a boxed int, so an int
            // height or a double count falls back to 1.0.
            var layerHeight = values[0] as double?;
            var layersShown = values[1] as int?;
            if (!layerHeight.HasValue || !layersShown.HasValue || layerHeight < 1.0)
            {
                return 1.0;
            }
            // For example, 120.0 and 4 give 30.0; a count of 0 gives positive infinity, because
            // the height is at least 1.
            return layerHeight / layersShown;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
