/*
 * Draws a horizontal bar gauge by sliding a translate transform along X from 0 to 119, in
 * proportion to the value's position between Min and Max. It styles the title, clamps out-of-range
 * values to the nearest end, and picks the start edge from the reverse flag. It then animates to
 * the target or jumps straight there.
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
    /// Interaction logic for horizontalgauge.xaml
    /// </summary>
    public partial class HorizontalGauge : AbstractGauge
    {
        public HorizontalGauge()
        {
            InitializeComponent();

            GaugeTitle.Text = String.Empty;
        }

        /// <summary>
        /// Scales a value measured from Min against the range width onto 0..119; for example, 25
        /// over a range of 100 gives 0.25 * 119 = 29.75.
        /// </summary>
        private double ValueConverter(double value, double maxValue)
        {
            double percentage = value / maxValue;
            return percentage * 119;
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

            // Below Min pins to 0 and above Max pins to 119, the same end points the converter
            // produces.
            if (_value < Min)
            {
                // Out of Bounds.
                da.To = 0d;
            }
            else if (_value > Max)
            {
                // Out of Bounds.
                da.To = 119d;
            }
            else
            {
                // Within Bounds.
                da.To = ValueConverter(_value - Min, Max - Min);
            }

            // X is reset to the start edge on every draw, so the animation always begins at 0, or
            // at 119 in reverse mode.
            if (!_reverse)
            {
                GaugeTransform.X = 0d;
                da.From = 0d;
                ReverseGradient.Visibility = Visibility.Collapsed;
            }
            else
            {
                GaugeTransform.X = 119d;
                da.From = 119d;
                ReverseGradient.Visibility = Visibility.Visible;
            }

            if (!disableAnimation)
            {
                // Set the animation and start.
                GaugeTransform.BeginAnimation(TranslateTransform.XProperty, da);
            }
            else
            {
                GaugeTransform.X = da.To.Value;
            }
        }
    }
}
