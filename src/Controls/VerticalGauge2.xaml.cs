/*
 * Draws a vertical bar gauge by setting the Height of GaugeTransform between 0 and 198 units, with
 * five scale labels at four equal steps. DrawSpecificGauge styles the title and fills or blanks
 * the labels depending on CanDrawScale. It clamps the reading to Min..Max, converts an in-range
 * reading to a height, and then animates the height or sets it directly. ValueConverter returns a
 * negative figure, so its caller negates the result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for VerticalGauge2.xaml
    /// </summary>
    public partial class VerticalGauge2 : AbstractGauge
    {
        /// <summary>
        /// Height for a full reading and for readings above Max.
        /// </summary>
        private static readonly double GAUGEMAX = 198;
        private static readonly double GAUGEMIN = 0;
        private static readonly int SCALESTEPS = 4;

        /// <summary>
        /// Default constructor
        /// </summary>
        public VerticalGauge2()
        {
            InitializeComponent();


            GaugeTitle.Text = string.Empty;
        }

        /// <summary>
        /// Convert value
        /// </summary>
        private double ValueConverter(double value, double maxValue)
        {
            double temp = (value/maxValue);

            // Returns a negative figure, such as -148.5 for three quarters; DrawSpecificGauge must
            // negate it before use.
            return -(temp * GAUGEMAX);
        }

        /// <summary>
        /// Set Scale Values
        /// </summary>
        private void SetScaleValues(double valueMin, double valueMax, int steps)
        {
            string formatter;
            // Spacing between the five labels; 0..200 gives 50.
            double temp = (valueMax - valueMin) / steps;

            // A whole spacing prints all labels with n0, while a fractional one such as 0.25 from
            // 0..1 prints 0.00, 0.25, 0.50, 0.75, 1.00 with n2.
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
            ScaleStep2.Text = (valueMin + (temp * 2)).ToString(formatter);
            ScaleStep3.Text = (valueMin + (temp * 3)).ToString(formatter);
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
                // All labels are cleared when no scale is drawn, so no earlier values stay
                // visible.
                ScaleMin.Text = ScaleStep1.Text = ScaleStep2.Text = ScaleStep3.Text = ScaleMax.Text = string.Empty;
            }

            GaugeTitle.Text = Title;

            DoubleAnimation animation = new DoubleAnimation();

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
                // Double negation yields a positive height. Example: 75 of a span of 100 gives
                // 0.75 * 198 = 148.5. Equal Min and Max (a zero reading) leave the bar empty.
                animation.To = (Max == Min) ? GAUGEMIN : -ValueConverter(_value - Min, Max - Min);
            }

            // Height is reset to the start end before every draw, empty when forward and full when
            // reversed, so updates replay from there.
            if (_reverse == false)
            {
                GaugeTransform.Height = GAUGEMIN;
                animation.From = GAUGEMIN;
            }
            else
            {
                GaugeTransform.Height = GAUGEMAX;
                animation.From = GAUGEMAX;
            }

            if (disableAnimation == false)
            {
                GaugeTransform.BeginAnimation(HeightProperty, animation);
            }
            else
            {
                // With animation off, the target height overwrites that reset immediately.
                GaugeTransform.Height = animation.To.Value;
            }
        }
    }
}
