/*
 * Holds two chart helpers. FormatMarkers rewrites the label of every categorical data point, using
 * the primary or secondary Y-axis format depending on the axis its series is on. GetAlerts walks a
 * linked chain of brush wrappers and turns it into (brush, lower bound, upper bound) ranges. Each
 * wrapper's value closes one range and opens the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    public static class SharedUtils
    {
        public static void FormatMarkers(IEnumerable<BoardSeries> series, NewChartConfigurationProperties configurationProperties)
        {
            // Nothing is relabelled when both formats are blank; if only one is set, series on the
            // other axis still get a format built from the blank string.
            if (string.IsNullOrWhiteSpace(configurationProperties.PrimaryYAxisLabelFormat) &&
                string.IsNullOrWhiteSpace(configurationProperties.SecondaryYAxisLabelFormat))
            {
                return;
            }
            foreach (var serie in series)
            {
                var labelFormat = !serie.Attributes.IsOnSecondaryAxis ? new AxisLabelFormat(configurationProperties.PrimaryYAxisLabelFormat) : new AxisLabelFormat(configurationProperties.SecondaryYAxisLabelFormat);

                foreach (var dataPoint in serie.DataPoints.OfType<BoardCategoricalDataPoint>())
                {
                    dataPoint.Label = labelFormat.FormatValueWithPreAndPost(dataPoint.Value);
                }
            }
        }


        public static List<Tuple<Brush, double, double>> GetAlerts(BrushWrapper wrapper)
        {
            var list = new List<Tuple<Brush, double, double>>();
            // The negative-infinity start argument is never read, because the first call always
            // takes the list.Count == 0 branch.
            GetAlertRecursive(wrapper, list, double.NegativeInfinity);
            return list;
        }
        public static void GetAlertRecursive(BrushWrapper wrapper, List<Tuple<Brush, double, double>> list, double previous)
        {
            // Example: red (value 10) then green (value 20) then blue (no ValueWrapper) yields
            // (red, -inf, 10), (green, 10, 20), (blue, 20, +inf).
            if (list.Count == 0)
            {
                // The first wrapper's ValueWrapper is read with no null check, so the chain must
                // hold at least two wrappers.
                list.Add(new Tuple<Brush, double, double>(wrapper.Brush, double.NegativeInfinity, wrapper.ValueWrapper.Value));
            }
            else
            {
                if (wrapper.ValueWrapper == null)
                {
                    list.Add(new Tuple<Brush, double, double>(wrapper.Brush, previous, double.PositiveInfinity));
                    return;
                }
                list.Add(new Tuple<Brush, double, double>(wrapper.Brush, previous, wrapper.ValueWrapper.Value));
            }
            // Recursion depth equals the chain length; only a wrapper after the first one with a
            // null ValueWrapper ends it.
            GetAlertRecursive(wrapper.ValueWrapper.BrushWrapper, list, wrapper.ValueWrapper.Value);
        }


    }
}
