/*
 * Draws a vertical bar gauge whose GaugeTransform Height spans 22 to 219 units, with six scale
 * labels at five equal steps. DrawSpecificGauge styles the title and fills the labels from
 * _scaleMin and _scaleMax on every draw. It clamps the reading to Min..Max, converts an in-range
 * reading to a height through ValueConverter, and then animates or sets that height.
 * ValueConverter returns a negated height, so the caller negates it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for VerticalGauge3.xaml
    /// </summary>
    public partial class VerticalGauge3 : AbstractGauge
    {
        /// <summary>
        /// Height for a full reading and for readings above Max.
        /// </summary>
        private static readonly double GAUGEMAX = 219;
        /// <summary>
        /// Height used for readings below Min and as the forward start. ValueConverter starts
        /// from it, so in-range figures span 22 to 219.
        /// </summary>
        private static readonly double GAUGEMIN = 22;
        private static readonly int SCALESTEPS = 5;

        /// <summary>
        /// Default constructor
        /// </summary>
        public VerticalGauge3()
        {
            InitializeComponent();

            GaugeTitle.Text = string.Empty;
        }

        /// <summary>
        /// Convert value
        /// </summary>
        private double ValueConverter(double value, double maxValue)
        {
            double temp = (value / maxValue);

            // Places the reading between GAUGEMIN and GAUGEMAX and returns it negated, so a
            // reading at Min gives -22 and one at Max gives -219.
            return -(GAUGEMIN + temp * (GAUGEMAX - GAUGEMIN));
        }

        /// <summary>
        /// Set Scale Values
        /// </summary>
        private void SetScaleValues(double valueMin, double valueMax, int steps)
        {
            string formatter;
            // Spacing between the six labels; 0..50 gives 10 and labels 0, 10, 20, 30, 40, 50.
            double temp = (valueMax - valueMin) / steps;

            // A whole spacing selects n0 for all labels; 0..12 gives 2.4, so all use n2, as in
            // 4.80 and 7.20.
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
            ScaleStep4.Text = (valueMin + (temp * 4)).ToString(formatter);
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

            // The scale labels use _scaleMin and _scaleMax, which are separate from the Min and
            // Max that set the bar height.
            SetScaleValues(_scaleMin, _scaleMax, SCALESTEPS);
            GaugeTitle.Text = Title;

            DoubleAnimation animation = new DoubleAnimation();

            // Readings outside the range pin the bar to 22 or 219 without calling ValueConverter.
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
                // Example: 40 of 80 gives a height of 22 + 0.5 * (219 - 22) = 120.5.
                animation.To = -ValueConverter(_value - Min, Max - Min);
            }

            // Forward bars grow from 22 and reversed bars shrink from 219; resetting the height
            // first makes each update restart from that end.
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
                // When animation is off, the target height replaces that reset at once.
                GaugeTransform.Height = animation.To.Value;
            }
        }
    }
}
