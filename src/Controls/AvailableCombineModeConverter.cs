namespace BoardToolbox.Controls {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using BoardBaseClasses;
    using BoardSilverlightSharedStructures;
    using BoardUtilities;
    using Telerik.Charting;

    /// <summary>
    /// Lists the combine modes offered for the selected charts: None, Stack and Stack100 always,
    /// Cluster added when a bar series is found, and both stack modes removed when a line series is
    /// found.
    /// </summary>
    public class AvailableCombineModeConverter : BaseConverter<AvailableCombineModeConverter>, IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // A null or empty selection yields an empty list rather than null, so a bound list
            // simply shows no choices.
            if (value == null)
                return new List<ChartSeriesCombineMode>();

            // Any value that is not a ReadOnlyCollection of BoardBaseControl is treated like an
            // empty selection.
            var chartObjects = value as ReadOnlyCollection<BoardBaseControl>;

            if (chartObjects == null || chartObjects.Count <= 0)
                return new List<ChartSeriesCombineMode>();

            var returnValue = new List<ChartSeriesCombineMode> {
                                                                ChartSeriesCombineMode.None,
                                                                ChartSeriesCombineMode.Stack,
                                                                ChartSeriesCombineMode.Stack100
                                                               };

            var onBarsLabelsActive = false;
            var onLinesLabelsActive = false;
            // The scan stops at the first control whose DataContext is not a NewChartControl, so
            // later charts are not examined. It also stops once both a bar and a line series have
            // been seen. The flags accumulate across charts, so a chart without bars cannot clear a
            // bar flag set by an earlier one.
            foreach (var chartObject in chartObjects) {
                var chart = chartObject.DataContext as NewChartControl;
                if (chart == null)
                    break;

                onBarsLabelsActive |= chart.Series.Any(s => s.Attributes.Type == SeriesTypes.Bar);

                onLinesLabelsActive |= chart.Series.Any(s => s.Attributes.Type == SeriesTypes.Line);

                if (onBarsLabelsActive && onLinesLabelsActive) break;
            }

            if (onBarsLabelsActive)
                returnValue.Add(ChartSeriesCombineMode.Cluster);

            // With a line series present the result is None plus, if bars were also found,
            // Cluster.
            if(onLinesLabelsActive)
                returnValue.RemoveAll(mode => mode == ChartSeriesCombineMode.Stack || mode == ChartSeriesCombineMode.Stack100);

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }

        #endregion
    }
}
