/*
 * Works out which series combine modes a chart element's series may offer, from its series type
 * and from the modes the chart's other series already use. The converter is one-way: Convert reads
 * the presenter's chart and series view models, and ConvertBack throws.
 */
namespace BoardToolbox.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using BoardSilverlightSharedStructures;

    using Telerik.Charting;
    using Telerik.Windows.Controls.ChartView;

    public class AvailableCombineModesConverter : BaseConverter<AvailableCombineModesConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a ChartElementPresenter whose chart's DataContext is a
            // NewChartControl and whose own DataContext is a BoardSeriesViewModel; any other input
            // makes these casts throw.
            var presenter = (ChartElementPresenter)value;
            var chart = (NewChartControl)presenter.Chart.DataContext;
            var series = chart.Series;
            var seriesViewModel = (BoardSeriesViewModel)presenter.DataContext;
            var seriesType = seriesViewModel.Attributes.Type;
            if (seriesType == SeriesTypes.StackedBars)
            {
                // Stacked bars are offered Cluster only while no series in the chart uses Stack or
                // Stack100; once one does, None is the only choice.
                if (!series.Any(s => s.CombineMode == ChartSeriesCombineMode.Stack || s.CombineMode == ChartSeriesCombineMode.Stack100))
                {
                    return new List<ChartSeriesCombineMode> { ChartSeriesCombineMode.None, ChartSeriesCombineMode.Cluster };
                }
                return new List<ChartSeriesCombineMode> { ChartSeriesCombineMode.None };
            }
            var list = new List<ChartSeriesCombineMode> { ChartSeriesCombineMode.None, ChartSeriesCombineMode.Stack, ChartSeriesCombineMode.Stack100 };
            if (seriesType == SeriesTypes.Bars)
            {
                // Bars get Cluster at the front, giving Cluster, None, Stack, Stack100; every
                // other type that is not stacked bars gets None, Stack, Stack100.
                list.Insert(0, ChartSeriesCombineMode.Cluster);
            }
            return list;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
