/*
 * Draws a needle gauge whose needle swings from -90 to 90 degrees. It uses its own two-argument
 * converter, which maps the reading's fraction of Min..Max onto 0 to 180 and then subtracts a 90
 * degree offset. Each draw styles the title, clamps the reading, picks the start stop and gradient
 * from the reverse flag, and animates or sets the needle's RotateTransform.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Logica di interazione per Gauge4.xaml
    /// </summary>
    public partial class Gauge4 : AbstractGauge
    {
        /// <summary>
        /// Angles are worked out on a 0 to 180 scale. OFFSET then shifts them so that the middle of
        /// the range sits at 0 degrees.
        /// </summary>
        private static readonly double GAUGEMIN = 0;
        private static readonly double GAUGEMAX = 180;
        private static readonly double OFFSET = 90;

        public Gauge4()
        {
            InitializeComponent();

            GaugeTitle.Text = String.Empty;
        }

        private double ValueConverter(double value, double maxValue)
        {
            // For example, 25 of 100 gives 0.25 * 180 - 90 = -45. A zero range with a nonzero
            // offset cannot reach here, because the caller's clamp catches it first.
            double percent = value / maxValue;

            // 0/0 gives NaN when Min equals Max (a zero reading); that case falls back to the low
            // end angle, as in Gauge5.
            if (double.IsNaN(percent))
                return GAUGEMIN - OFFSET;
            return ((percent) * GAUGEMAX) - OFFSET;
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
            // The clamped stops are -90 and 90, the same angles the converter gives at 0% and
            // 100%.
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
                animation.To = ValueConverter(_value-Min, Max-Min);
            }

            // From is always a stop, so every redraw sweeps out from -90, or from 90 when
            // reversed.
            if (_reverse == false)
            {
                GaugeTransform.Angle = GAUGEMIN - OFFSET;

                animation.From = GAUGEMIN - OFFSET;

                // Collapsed removes the unused gradient from layout entirely, unlike Hidden.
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

            if (!disableAnimation)
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
            else
                GaugeTransform.Angle = (double)animation.To;
        }
    }
}
