/*
 * Draws a horizontal bar gauge whose GaugeTransform Width spans 23 to 219 units, with six scale
 * labels at five equal steps. DrawSpecificGauge styles the title and fills the labels from
 * _scaleMin and _scaleMax on every draw, with no check of CanDrawScale. It clamps the reading
 * against Min and Max and maps in-range readings through ValueConverter. It then either animates
 * the width from its start end or sets it at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for HorizontalGauge3.xaml
    /// </summary>
    public partial class HorizontalGauge3 : AbstractGauge
    {
        /// <summary>
        /// Width for a full bar and for readings above Max.
        /// </summary>
        private static readonly double GAUGEMAX = 219;
        /// <summary>
        /// Width used for readings below Min and as the forward start point. ValueConverter starts
        /// from it, so in-range figures span 23 to 219.
        /// </summary>
        private static readonly double GAUGEMIN = 23;
        private static readonly int SCALESTEPS = 5;

        /// <summary>
        /// Default constructor
        /// </summary>
        public HorizontalGauge3()
        {
            InitializeComponent();

            GaugeTitle.Text = string.Empty;
        }

        /// <summary>
        /// Convert value
        /// </summary>
        private double ValueConverter(double value, double maxValue)
        {
            double temp =  (value / maxValue);

            // Example: 60 of 120 gives 23 + 0.5 * (219 - 23) = 121 pixels.
            return GAUGEMIN + temp*(GAUGEMAX - GAUGEMIN);
        }

        /// <summary>
        /// Set Scale Values
        /// </summary>
        private void SetScaleValues(double valueMin, double valueMax, int steps)
        {
            string formatter;
            // Spacing between labels over five steps; 0..100 gives 20 and labels 0, 20, 40, 60,
            // 80, 100.
            double temp = (valueMax - valueMin)/steps;

            // An exact whole spacing selects n0 for every label, else n2; 0..1 gives spacing 0.2
            // and labels 0.00 through 1.00.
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
            ScaleStep4.Text = (valueMin + (temp*4)).ToString(formatter);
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

            // The labels come from _scaleMin and _scaleMax, which are separate from the Min and
            // Max that place the bar.
            SetScaleValues(_scaleMin, _scaleMax, SCALESTEPS);
            GaugeTitle.Text = Title;

            DoubleAnimation animation = new DoubleAnimation();

            // Out-of-range readings pin the bar to 23 or 219 instead of going through
            // ValueConverter.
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
                // Subtracting Min makes the fraction relative to the span, so with Min 20 and Max
                // 140 a reading of 80 becomes the case of 60 of 120.
                animation.To = ValueConverter(_value - Min, Max - Min);
            }

            // Forward bars grow from 23 and reversed bars shrink from 219; the width is reset
            // first so each draw restarts from that end.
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
                // Skipping the animation sets the target width directly, replacing the reset
                // value.
                GaugeTransform.Width = animation.To.Value;
            }
        }
    }
}
