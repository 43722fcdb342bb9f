/*
 * Estimates the width a chart legend needs by measuring, in the configured legend font, a run of
 * 'M' characters as long as the longest legend text and adding 16. For example, a longest text of
 * 5 characters measures "MMMMM". If either bound value is unset or the legend list is null or
 * empty, it returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;

namespace BoardToolbox.Controls
{
    public class LegendElementWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
            {
                ChartConfigurationProperties configuration = (ChartConfigurationProperties)values[0];
                List<Infragistics.Windows.Chart.LegendItemTemplate> legends = (List<Infragistics.Windows.Chart.LegendItemTemplate>)values[1];
                if ( legends != null && legends.Count > 0)
                {
                    // 'M' is a wide glyph, so repeating it gives an upper estimate for any text of
                    // that length.
                    int maxLength = legends.Max(element => element.Text.Length);

                    TextBlock block = new TextBlock
                    {
                        Text = new string('M', maxLength),
                        FontFamily = configuration.LegendFontFamily,
                        FontSize = configuration.LegendFontSize,
                        FontStyle = configuration.LegendFontStyle,
                        FontWeight = configuration.LegendFontWeight
                    };

                    block.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    return block.DesiredSize.Width + 16;
                }
            }
            return 0d;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
