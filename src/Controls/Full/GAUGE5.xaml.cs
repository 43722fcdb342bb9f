/*
 * Draws the same -145 to 145 degree needle gauge as the coloured full gauge, but never touches the
 * background. The gaugeColor argument is accepted and ignored. Each draw styles the title, clamps
 * and converts the reading to an angle, picks the gradient for the reverse flag, and then animates
 * or sets the needle.
 */
using BoardSharedStructures;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls.Full
{
    /// <summary>
    /// Logica di interazione per GAUGE5.xaml
    /// </summary>
    public partial class GAUGE5 : AbstractGauge
    {
        /// <summary>
        /// These are the needle's end stops in degrees, and out-of-range readings are pinned to
        /// them.
        /// </summary>
        private static readonly double GAUGEMIN = -145;
        private static readonly double GAUGEMAX = 145;

        public GAUGE5()
        {
            InitializeComponent();

            GaugeTitle.Text = String.Empty;
        }

        protected override void DrawSpecificGauge(CockpitControl control, Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight)
        {
            GaugeTitle.FontFamily = fontfamily;
            GaugeTitle.FontSize = fontsize;
            GaugeTitle.FontStyle = fontstyle;
            GaugeTitle.Foreground = foreground;
            GaugeTitle.FontWeight = fontweight;

            GaugeTitle.Text = base.Title;

            DoubleAnimation animation = new DoubleAnimation();
            // Readings below Min or above Max skip the converter and go straight to a stop.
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
                animation.To = ValueConverter(_value - Min, Max - Min, GAUGEMAX, GAUGEMIN);
            }

            // Reverse starts the sweep at the upper stop and shows the reverse gradient. The
            // target angle is unchanged.
            if (_reverse)
            {
                GaugeTransform.Angle = GAUGEMAX;

                animation.From = GAUGEMAX;

                ReverseGradient.Visibility = Visibility.Visible;
                NormalGradient.Visibility = Visibility.Hidden;
            }
            else
            {
                GaugeTransform.Angle = GAUGEMIN;

                animation.From = GAUGEMIN;

                ReverseGradient.Visibility = Visibility.Hidden;
                NormalGradient.Visibility = Visibility.Visible;
            }

            // With animation off, the needle jumps straight to the target. To was set in every
            // branch above, so the cast is sound.
            if (!disableAnimation)
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
            else
                GaugeTransform.Angle = (double)animation.To;
        }
    }
}
