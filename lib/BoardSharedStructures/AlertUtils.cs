using System;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Reads alert scales (chains of <see cref="BrushWrapper"/> bands and thresholds).
    /// </summary>
    public static class AlertUtils
    {
        /// <summary>
        /// The brush of the band the value falls in: a value equal to a threshold belongs to the
        /// band that the threshold opens. Null when there is no scale.
        /// </summary>
        public static Brush GetBrushBasedOnValue(BrushWrapper firstAlert, double value)
        {
            BrushWrapper band = FindBand(firstAlert, value);
            return band == null ? null : band.Brush;
        }

        /// <summary>
        /// The brush of the band the value falls in, with the bounds of that band limited to the
        /// column range: an open end of the band takes the column minimum or maximum.
        /// </summary>
        public static Tuple<Brush, double, double> GetBrushAndRangeBasedOnValue(BrushWrapper firstAlert, double value, double columnMinValue, double columnMaxValue)
        {
            double lower = double.NegativeInfinity;
            BrushWrapper band = firstAlert;
            while (band != null && band.ValueWrapper != null && value >= band.ValueWrapper.Value)
            {
                lower = band.ValueWrapper.Value;
                band = band.ValueWrapper.BrushWrapper;
            }
            if (band == null)
            {
                return new Tuple<Brush, double, double>(null, columnMinValue, columnMaxValue);
            }
            double upper = band.ValueWrapper == null ? double.PositiveInfinity : band.ValueWrapper.Value;
            lower = double.IsNegativeInfinity(lower) ? columnMinValue : Math.Max(lower, columnMinValue);
            upper = double.IsPositiveInfinity(upper) ? columnMaxValue : Math.Min(upper, columnMaxValue);
            return new Tuple<Brush, double, double>(band.Brush, lower, upper);
        }

        /// <summary>
        /// The value of the last threshold of the scale, found by following the chain from
        /// <paramref name="alert"/>; <paramref name="lastValue"/> is the threshold reached so far
        /// (null at the start). NaN when the scale has no threshold.
        /// </summary>
        public static double RecursiveGetLastValue(BrushWrapper alert, ValueWrapper lastValue)
        {
            if (alert == null || alert.ValueWrapper == null)
            {
                return lastValue == null ? double.NaN : lastValue.Value;
            }
            return RecursiveGetLastValue(alert.ValueWrapper.BrushWrapper, alert.ValueWrapper);
        }

        private static BrushWrapper FindBand(BrushWrapper firstAlert, double value)
        {
            BrushWrapper band = firstAlert;
            while (band != null && band.ValueWrapper != null && value >= band.ValueWrapper.Value && band.ValueWrapper.BrushWrapper != null)
            {
                band = band.ValueWrapper.BrushWrapper;
            }
            return band;
        }
    }
}
