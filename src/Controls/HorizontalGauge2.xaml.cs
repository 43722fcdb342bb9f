/*
 * Draws a horizontal bar gauge by setting the Width of GaugeTransform between 0 and 198 units,
 * with five scale labels at four equal steps. DrawSpecificGauge, the AbstractGauge override,
 * styles the title and fills or blanks the labels depending on CanDrawScale. It then clamps the
 * reading to Min..Max, maps an in-range reading to a width through ValueConverter, and either
 * animates the width or sets it directly. The labels come from _scaleMin and _scaleMax, while the
 * bar uses Min and Max, so the two ranges are set independently.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for HorizontalGauge2.xaml
    /// </summary>
    public partial class HorizontalGauge2 : AbstractGauge
    {
        /// <summary>
        /// Bar width for a full reading and for readings above Max.
        /// </summary>
        private static readonly double GAUGEMAX = 198;
        private static readonly double GAUGEMIN = 0;
        private static readonly int SCALESTEPS = 4;

        /// <summary>
        /// Default constructor
        /// </summary>
        public HorizontalGauge2()
        {
            InitializeComponent();

            GaugeTitle.Text = string.Empty;
        }

        /// <summary>
        /// Convert value
        /// </summary>
        private double ValueConverter(double value, double maxValue)
        {
            // Scales the fraction of the span linearly onto 0..198; for example, 50 of 200 gives
            // 0.25 * 198 = 49.5.
            double temp =  (value / maxValue);

            return temp*GAUGEMAX + GAUGEMIN;
        }

        /// <summary>
        /// Set Scale Values
        /// </summary>
        private void SetScaleValues(double valueMin, double valueMax, int steps)
        {
            string formatter;
            // Spacing between labels; with four steps, 0..100 gives 25 and labels 0, 25, 50, 75,
            // 100.
            double temp = (valueMax - valueMin)/steps;

            // A whole-number spacing prints every label with no decimals, otherwise all use two,
            // so 0..10 (spacing 2.5) shows 0.00, 2.50, 5.00, 7.50, 10.00; the n formats also add
            // the culture's group separators.
            if (Math.Round(temp, 0) == temp)
            {
                formatter = "n0";
            }
            else
            {
                formatter = "n2";
            }

            ScaleMin.Text = valueMin.ToString(formatter);
            ScaleStep1.Text = (valueMin + temp).ToString(formatter);
            ScaleStep2.Text = (valueMin + (temp*2)).ToString(formatter);
            ScaleStep3.Text = (valueMin + (temp*3)).ToString(formatter);
            // The top label prints valueMax itself rather than valueMin + 4 * temp.
            ScaleMax.Text = valueMax.ToString(formatter);
        }

        /// <summary>
        /// Setup and animate the gauge based on data values
        /// </summary>
        protected override void DrawSpecificGauge(CockpitControl control, BoardSharedStructures.Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, System.Windows.FontStyle fontstyle, double fontsize, System.Windows.FontWeight fontweight)
        {
            GaugeTitle.FontFamily = fontfamily;
            GaugeTitle.FontSize = fontsize;
            GaugeTitle.FontStyle = fontstyle;
            GaugeTitle.Foreground = foreground;
            GaugeTitle.FontWeight = fontweight;

            if (CanDrawScale)
            {
                SetScaleValues(_scaleMin, _scaleMax, SCALESTEPS);
            }
            else
            {
                // Without a scale all five labels are blanked, so values from an earlier draw do
                // not remain.
                ScaleMin.Text = ScaleStep1.Text = ScaleStep2.Text = ScaleStep3.Text = ScaleMax.Text = string.Empty;
            }

            GaugeTitle.Text = Title;

            DoubleAnimation animation = new DoubleAnimation();

            // Readings outside Min..Max pin the bar to an end rather than overflowing the track.
            // Equal Min and Max (a zero reading) leave the bar empty, as AbstractGauge.ValueConverter
            // does for the needle gauges, rather than reaching ValueConverter with a zero span.
            if (_value < Min)
            {
                animation.To = GAUGEMIN;
            }
            else if (_value > Max)
            {
                animation.To = GAUGEMAX;
            }
            else
            {
                animation.To = (Max == Min) ? GAUGEMIN : ValueConverter(_value - Min, Max - Min);
            }

            // The bar is reset to the empty end, or to full when reversed, before each draw, so
            // every update replays from that end rather than from the last width.
            if (_reverse == false)
            {
                GaugeTransform.Width = GAUGEMIN;
                animation.From = GAUGEMIN;
            }
            else
            {
                GaugeTransform.Width = GAUGEMAX;
                animation.From = GAUGEMAX;
            }

            if (disableAnimation == false)
            {
                GaugeTransform.BeginAnimation(WidthProperty, animation);
            }
            else
            {
                // With animation off, the target width overwrites the reset above at once.
                GaugeTransform.Width = animation.To.Value;
            }
        }
    }
}
