/*
 * Draws a needle gauge whose needle turns between -145 and 145 degrees. Each DrawSpecificGauge
 * call styles the title, recolours the background if a colour is given, maps the current reading
 * to an angle, and then either animates the needle's RotateTransform to that angle or sets it at
 * once. The reverse flag changes only the start angle and which gradient is shown, not the target
 * angle.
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
    /// Logica di interazione per GAUGE4.xaml
    /// </summary>
    public partial class GAUGE4 : AbstractGauge, IColorableGauge
    {
        /// <summary>
        /// These are the needle's end stops in degrees, and any reading outside Min..Max lands
        /// exactly on one of them.
        /// </summary>
        private static readonly double GAUGEMIN = -145;
        private static readonly double GAUGEMAX = 145;

        public GAUGE4()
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

            // A null colour leaves whatever fill the background already had.
            if (gaugeColor != null)
            {
                sfondo.Fill = gaugeColor;
            }
            GaugeTitle.Text = base.Title;

            DoubleAnimation animation = new DoubleAnimation();
            // Out-of-range readings are clamped here, so the converter only ever sees offsets from
            // 0 to Max - Min.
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

            // From is always an end stop, so each redraw sweeps the needle out from that stop
            // rather than from the previous reading. Hidden keeps the unused gradient's layout
            // space.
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

            // To is set in every branch above, so this cast never meets null.
            if (!disableAnimation)
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
            else
                GaugeTransform.Angle = (double)animation.To;
        }
    }
}
