/*
 * Draws a needle gauge whose needle swings from -88 to 88 degrees. Its private converter maps the
 * reading's fraction of Min..Max between the 2 and 178 degree stops and then subtracts a 90 degree
 * offset. Each draw styles the title, clamps the reading, chooses the start stop and visible
 * gradient from the reverse flag, and then animates or sets the needle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Logica di interazione per Gauge5.xaml
    /// </summary>
    public partial class Gauge5 : AbstractGauge
    {
        /// <summary>
        /// Each stop sits 2 degrees inside the 0 to 180 range that Gauge4 uses.
        /// </summary>
        private static readonly double GAUGEMIN = 2;
        private static readonly double GAUGEMAX = 178;
        private static readonly double OFFSET = 90;

        public Gauge5()
        {
            InitializeComponent();

            GaugeTitle.Text = String.Empty;
       }

        /// <summary>
        /// Scales a value already shifted by Min onto the sweep from -88 to 88. For example, 50 of
        /// 100 gives 2 + 0.5 * (178 - 2) - 90 = 0.
        /// </summary>
        private double ValueConverter(double value, double maxValue)
        {
            double percent = value / maxValue;

            // When Min equals Max, the shifted value and the range are both 0, so the division
            // gives NaN. That case is pinned to the low stop.
            if (double.IsNaN(percent))
                return GAUGEMIN - OFFSET;
            else
                return GAUGEMIN + percent * (GAUGEMAX - GAUGEMIN) - OFFSET;
        }

        protected override void DrawSpecificGauge(CockpitControl control, BoardSharedStructures.Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight)
        {
            GaugeTitle.FontFamily = fontfamily;
            GaugeTitle.FontSize = fontsize;
            GaugeTitle.FontStyle = fontstyle;
            GaugeTitle.Foreground = foreground;
            GaugeTitle.FontWeight = fontweight;
            GaugeTitle.Text = base.Title;

            DoubleAnimation animation = new DoubleAnimation();
            // Out-of-range readings land on -88 or 88. For example, with Min 0, Max 100 and a
            // reading of 150, the needle goes to 178 - 90 = 88.
            if (_value < Min)
            {
                animation.To = GAUGEMIN - OFFSET;
            }
            else if (_value > Max)
            {
                animation.To = GAUGEMAX - OFFSET;
            }
            else
            {
                animation.To = ValueConverter(_value - Min, Max - Min);
            }

            // Reverse changes only where the sweep starts and which gradient is visible, not the
            // target.
            if (_reverse == false)
            {
                GaugeTransform.Angle = GAUGEMIN - OFFSET;

                animation.From = GAUGEMIN - OFFSET;

                NormalGradient.Visibility = System.Windows.Visibility.Visible;
                ReverseGradient.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                GaugeTransform.Angle = GAUGEMAX - OFFSET;

                animation.From = GAUGEMAX - OFFSET;

                NormalGradient.Visibility = System.Windows.Visibility.Collapsed;
                ReverseGradient.Visibility = System.Windows.Visibility.Visible;
            }

            // With animation disabled, the angle is set directly. To was assigned in every branch,
            // so the cast cannot fail.
            if (!disableAnimation)
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
            else
                GaugeTransform.Angle = (double)animation.To;
        }
    }
}
