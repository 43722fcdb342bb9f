/*
 * Builds series markers from each chart's ChartConfigurationProperties and supplies two converters
 * for axis label angles. CreateChartMarkers uses the SeriesMarker map to decide which series get a
 * marker, moving entries keyed by Label over to the series Name. CreateMarker then styles each
 * marker from the chart-wide settings. The converters turn a configured angle, given as a double
 * or a string, into a label rotation. They subtract 90 for X-axis labels, and for Y-axis labels
 * only on some chart types.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using BoardSharedStructures;
using Infragistics.Windows.Chart;
using BoardServerInterface;
using System.ServiceModel;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Microsoft.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows;
using BoardToolbox;
using BoardSharedStructures.BoardBaseClasses;
using System.Windows.Data;
using Infragistics.Windows.Chart;

namespace BoardToolbox.Controls
{
    public class ChartUtilities
    {
        public static void CreateChartMarkers(ChartControl chart)
        {
            // Refresh stays off while markers change; both return paths turn it back on.
            chart.ChartElement.RefreshEnabled = false;
            // Without a layout no marker is touched; CreateMarker reads Layout for its decimal
            // count.
            if (chart.Layout == null)
            {                
                chart.ChartElement.RefreshEnabled = true;
                return;
            }
            foreach (Series s in chart.ChartElement.Series)
            {
                // A true entry under Name wins. A false entry under Name falls through to the
                // Label check, and if there is no Label entry either, the marker is cleared.
                if (chart.ChartConfigurationProperties.SeriesMarker.ContainsKey(s.Name) &&
                    chart.ChartConfigurationProperties.SeriesMarker[s.Name])
                {
                    CreateMarker(chart, s);
                }
                else if (chart.ChartConfigurationProperties.SeriesMarker.ContainsKey(s.Label))
                {
                    // The Label-keyed value is moved under Name, so later calls find it by Name.
                    var val = chart.ChartConfigurationProperties.SeriesMarker[s.Label];

                    chart.ChartConfigurationProperties.SeriesMarker.Remove(s.Label);
                    chart.ChartConfigurationProperties.SeriesMarker.Add(s.Name, val);

                    if (val)
                    {
                        CreateMarker(chart, s);
                    }
                    else
                    {
                        s.Marker = null;
                    }
                }
                else
                {
                    s.Marker = null;
                }
            }
            chart.ChartElement.RefreshEnabled = true;
        }

        private static void CreateMarker(ChartControl chart, Series s)
        {
            // Create Marker
            Marker m = new Marker();
            m.Type = chart.ChartConfigurationProperties.MarkerStyle;
            m.FontFamily = chart.ChartConfigurationProperties.MarkerFontFamily;
            m.FontSize = chart.ChartConfigurationProperties.MarkerFontSize;
            m.FontStyle = chart.ChartConfigurationProperties.MarkerFontStyle;
            m.FontWeight = chart.ChartConfigurationProperties.MarkerFontWeight;
            
            // Check if Foreground depends on series color or no
            if (chart.ChartConfigurationProperties.MarkerColorBasedOnSeriesColor)
            {
                // Binds Foreground to the first data point's ActualFill, so the marker text
                // follows the series color.
                Binding binding = new Binding("DataPoints[0].ActualFill");                
                binding.Source = s;
                m.SetBinding(Marker.ForegroundProperty, binding);
            }
            else
            {
                m.Foreground = chart.ChartConfigurationProperties.MarkerForeground;
            }

            m.LabelDistance = 0;
            m.Fill = chart.ChartConfigurationProperties.MarkerBackground;
            
            // Set Rotate to Marker
            m.SetValue(UIElement.RenderTransformProperty, new RotateTransform(45));

            // Until a marker decimal count is set, it is taken from the first layout block, so
            // every series shares that block's precision.
            if (chart.ChartConfigurationProperties.MarkerDecimalNumber == 0)
                chart.ChartConfigurationProperties.MarkerDecimalNumber = chart.Layout.CoreLayout.GetBlockByPos(0).DecDigits;
            m.Format = chart.ChartConfigurationProperties.MarkerFormat;

            // Replaces any marker the series already had.
            s.Marker = m;
        }
    }

    public class XAxisLabelAngleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or unset input gives 0, not -90.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return 0d;
            }

            double angle = 0;
            if (value is double)
            {
                angle = (double)value;
            }
            else if (value is string)
            {
                // A string that does not parse leaves angle at 0, giving -90. Parsing uses the
                // current culture, not the culture argument; for example, 30 becomes -60.
                double.TryParse((string) value, out angle);
            }

            return angle - 90;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }

        #endregion
    }

    public class YAxisLabelAngleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
{
            // values[0] is the angle and values[1] the ChartType. If either is missing, null or
            // unset, the result is 0.
            if (values == null || values.Length < 2 || 
                values[0] == null || values[1] == null ||
                values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return 0d;
            }

            ChartType chartType = (ChartType)values[1];
            double angle = 0;
            if (values[0] is double)
            {
                angle = (double)values[0];
            }
            else if (values[0] is string)
            {
                double.TryParse((string)values[0], out angle);
            }

            // An angle of 30 gives -60 on the listed area, column and point types, and stays 30 on
            // every other type.
            switch (chartType)
            {
                case ChartType.AreaChart:
                case ChartType.ColumnPlot:                    
                case ChartType.HorizontalAreaChart:
                case ChartType.HorizontalColumnPlot:
                case ChartType.HorizontalPointPlot:
                case ChartType.PointPlot:
                    return angle - 90;
                default:
                    return angle;
            }

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }
    }
}
