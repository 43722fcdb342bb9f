/*
 * Drives a vertical gauge by sliding GaugeTransform, a TranslateTransform, upward by up to 155
 * units, since a negative Y moves content up in WPF. DrawSpecificGauge styles and sets the title,
 * clamps the reading to Min..Max, converts it to an offset, and animates or sets Y. The _reverse
 * flag also shows the ReverseGradient element and starts the motion from the full position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for VerticalGauge.xaml
    /// </summary>
    public partial class VerticalGauge : AbstractGauge
    {
        /// <summary>
        /// Y offset for a full reading; it is negative so the fill rises.
        /// </summary>
        private static readonly double GAUGEMAX = -155;
        private static readonly double GAUGEMIN = 0;

        /// <summary>
        /// Default constructor
        /// </summary>
        public VerticalGauge()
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

            // Multiplying by the negative GAUGEMAX and then negating gives a positive distance; 50
            // of 100 returns 77.5.
            return -(temp*GAUGEMAX);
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
            GaugeTitle.Text = Title;

            DoubleAnimation animation = new DoubleAnimation();

            if (_value < Min)
            {
                animation.To = GAUGEMIN;
            } else if (_value > Max)
            {
                animation.To = GAUGEMAX;
            }
            else
            {
                // Negating again turns the distance into an upward offset, so the 77.5 case moves
                // Y to -77.5.
                animation.To = -ValueConverter(_value - Min, Max - Min);
            }

            if (_reverse == false)
            {
                GaugeTransform.Y = GAUGEMIN;
                animation.From = GAUGEMIN;
                ReverseGradient.Visibility = Visibility.Hidden;
            }
            else
            {
                // Reversed gauges start from the full position at -155 and move down to the
                // target.
                GaugeTransform.Y = GAUGEMAX;
                animation.From = GAUGEMAX;
                ReverseGradient.Visibility = Visibility.Visible;
            }

            if (disableAnimation == false)
            {
                GaugeTransform.BeginAnimation(TranslateTransform.YProperty, animation);
            }
            else
            {
                GaugeTransform.Y =  animation.To.Value;
            }
        }
    }
}
