/*
 * Gives any ChartSeries one way to reach its data points and combine mode, though the chart
 * library exposes these on separate series classes. Each public method casts the series to dynamic
 * so the runtime binder picks the private overload that best fits its actual type, falling back to
 * the ChartSeries overloads.
 */
namespace BoardToolbox.Controls
{
    using System.Collections.Generic;

    using Telerik.Charting;
    using Telerik.Windows.Controls.ChartView;

    public static class ChartSeriesExtension
    {
        public static IEnumerable<DataPoint> DispatchAndGetDataPoints(this ChartSeries series)
        {
            // A series that is neither a CategoricalSeries nor a RangeSeriesBase binds to the
            // ChartSeries overload and gets an empty list.
            return GetDataPoints((dynamic)series);
        }

        public static ChartSeriesCombineMode DispatchGetCombineMode(this ChartSeries series)
        {
            // The dynamic call's result is itself dynamic and is converted back to
            // ChartSeriesCombineMode on return.
            return (dynamic)GetCombineMode((dynamic)series);
        }

        public static void DispatchSetCombineMode(this ChartSeries series, ChartSeriesCombineMode value)
        {
            SetCombineMode((dynamic)series, value);
        }

        /// <summary>
        /// Fallbacks for other series types: reads give an empty list or None, and writes are
        /// ignored rather than throwing.
        /// </summary>
        private static IEnumerable<DataPoint> GetDataPoints(ChartSeries series)
        {
            return new List<DataPoint>();
        }

        private static ChartSeriesCombineMode GetCombineMode(ChartSeries series)
        {
            return ChartSeriesCombineMode.None;
        }

        private static void SetCombineMode(ChartSeries series, ChartSeriesCombineMode value)
        {
        }

        /// <summary>
        /// Categorical and range series each expose their own DataPoints collection, hence one
        /// overload per base class.
        /// </summary>
        private static IEnumerable<DataPoint> GetDataPoints(CategoricalSeries series)
        {
            return series.DataPoints;
        }

        private static IEnumerable<DataPoint> GetDataPoints(RangeSeriesBase series)
        {
            return series.DataPoints;
        }

        /// <summary>
        /// Only these three classes have a readable and writable combine mode here; any other type
        /// reads None and ignores writes.
        /// </summary>
        private static ChartSeriesCombineMode GetCombineMode(CategoricalSeries series)
        {
            return series.CombineMode;
        }

        private static ChartSeriesCombineMode GetCombineMode(RadarPointSeries series)
        {
            return series.CombineMode;
        }

        private static ChartSeriesCombineMode GetCombineMode(RangeBarSeries series)
        {
            return series.CombineMode;
        }

        private static void SetCombineMode(CategoricalSeries series, ChartSeriesCombineMode value)
        {
            series.CombineMode = value;
        }

        private static void SetCombineMode(RadarPointSeries series, ChartSeriesCombineMode value)
        {
            series.CombineMode = value;
        }

        private static void SetCombineMode(RangeBarSeries series, ChartSeriesCombineMode value)
        {
            series.CombineMode = value;
        }
    }
}
