/*
 * Draws a dial by rotating a transform between 0 and 180 degrees according to where the current
 * value falls between Min and Max. Values outside the range are pinned to the nearest end. The
 * reverse flag decides which end the sweep starts from, and the move is either animated or applied
 * at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using BoardSharedStructures;
using Block = BoardSharedStructures.Block;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for Gauge.xaml
    /// </summary>
    public partial class Gauge : AbstractGauge
    {
        /// <summary>
        /// Rotation limits in degrees for RotateTransform.Angle.
        /// </summary>
        private static readonly double GAUGEMIN = 0d;
        private static readonly double GAUGEMAX = 180d;

        public Gauge()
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
            GaugeTitle.Text = this.Title;

            DoubleAnimation da = new DoubleAnimation();

            // Out-of-range values are clamped, so the needle never turns past either end.
            if (_value < Min)
            {
                // Out of Bounds.
                da.To = GAUGEMIN;
            }
            else if (_value > Max)
            {
                // Out of Bounds.
                da.To = GAUGEMAX;
            }
            else
            {
                // Within Bounds.
                da.To = ValueConverter(_value - Min, Max - Min, GAUGEMAX, GAUGEMIN);
            }

            // The starting angle is reset on every draw, so an animation always sweeps from the
            // start edge rather than from the last shown value; reverse mode starts at 180 and
            // shows the reverse gradient.
            if (!_reverse)
            {
                GaugeTransform.Angle = GAUGEMIN;
                da.From = GAUGEMIN;
                ReverseGradient.Visibility = Visibility.Collapsed;
            }
            else
            {
                GaugeTransform.Angle = GAUGEMAX;
                da.From = GAUGEMAX;
                ReverseGradient.Visibility = Visibility.Visible;
            }

            if (!disableAnimation)
            {
                // Set the animation and start.
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, da);
            }
            else
            {
                // All three branches above set To, so reading Value cannot throw here.
                GaugeTransform.Angle = da.To.Value;
            }
        }
    }
}
