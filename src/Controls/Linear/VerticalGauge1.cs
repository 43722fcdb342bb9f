/*
 * Draws a vertical bar gauge. It styles the title text, optionally recolours the background, maps
 * the current reading onto a bar height from 0 to 165, and sizes one of two bar shapes to that
 * height. DrawSpecificGauge is the override that does all of this, reading _value, Min, Max,
 * _reverse and Title. _reverse selects the visible shape and gradient pair and the animation's
 * starting height, and disableAnimation chooses between animating the height and assigning it
 * directly.
 */
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Shapes;
using BoardUtilities;
using BoardSilverlightSharedStructures;
using BoardClientLibrary;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BoardToolbox.Controls.Linear
{
    public partial class VerticalGauge1 : AbstractGauge, IColorableGauge
    {
        private static readonly double GAUGEMIN = 0;
        /// <summary>
        /// Full bar height; readings at or above Max fill the bar to this height.
        /// </summary>
        private static readonly double GAUGEMAX = 165;

        public VerticalGauge1()
        {
            InitializeComponent();
            GaugeTitle.Text = string.Empty;
        }

        /// <summary>
        /// Scales a reading already offset by Min, over the span Max - Min, onto 0..GAUGEMAX. For
        /// example, Min 0, Max 200 and reading 50 give 50 / 200 * 165 = 41.25. The parameters
        /// shadow the static fields of the same names.
        /// </summary>
        private double CalculateValue(double value, double maxValue, double GAUGEMAX, double GAUGEMIN)
        {
            return value / maxValue * GAUGEMAX;
        }

        protected override void DrawSpecificGauge(CockpitControl control, BoardSharedStructures.Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight)
        {
            GaugeTitle.FontFamily = fontfamily;
            GaugeTitle.FontSize = fontsize;
            GaugeTitle.FontStyle = fontstyle;
            GaugeTitle.Foreground = foreground;
            GaugeTitle.FontWeight = fontweight;

            // Applica colore gauge
            if (gaugeColor != null)
            {
                sfondo.Fill = gaugeColor;
            }

            // Visualizzazione titolo gauge
            GaugeTitle.Text = Title;

            // shape animation
            DoubleAnimation animation;

            // Calculate gange value
            animation = new DoubleAnimation();
            // Out-of-range readings are clamped, below Min to an empty bar and above Max to a full
            // one, so the else branch handles only readings from Min to Max inclusive.
            if (this._value < Min)
            {
                animation.To = GAUGEMIN;
            }
            else if (this._value > Max)
            {
                animation.To = GAUGEMAX;
            }
            else
            {
                // Equal Min and Max (a zero reading) leave the bar empty rather than dividing by zero.
                animation.To = (Max == Min) ? GAUGEMIN : CalculateValue((this._value - Min), (Max - Min), GAUGEMAX, GAUGEMIN);
            }

            // Shape to animate
            Shape shapeToAnimate;

            // Normal gauge?
            if (_reverse)
            {
                // With _reverse set, the GaugeTransform shape and NormalGradient are shown and the
                // bar grows from zero height.
                animation.From = GAUGEMIN;
                GaugeTransform_Reverse.Visibility = Visibility.Hidden;
                ReverseGradient.Visibility = Visibility.Hidden;
                GaugeTransform.Visibility = Visibility.Visible;
                NormalGradient.Visibility = Visibility.Visible;
                shapeToAnimate = GaugeTransform;
            }
            else
            {
                // Otherwise the _Reverse pair is shown, and the bar starts at full height and
                // moves to the target.
                animation.From = GAUGEMAX;
                GaugeTransform_Reverse.Visibility = Visibility.Visible;
                ReverseGradient.Visibility = Visibility.Visible;
                GaugeTransform.Visibility = Visibility.Hidden;
                NormalGradient.Visibility = Visibility.Hidden;
                shapeToAnimate = GaugeTransform_Reverse;
            }

            // Do animation
            if (!disableAnimation)
            {
                // Height is animated from the fixed From value on every redraw, so the bar
                // restarts at one end instead of continuing from its previous height.
                shapeToAnimate.BeginAnimation(HeightProperty, animation);
            }
            else
            {
                // To is assigned on every branch above, so taking its Value here cannot fail.
                shapeToAnimate.Height = animation.To.Value;
            }
        }
    }
}
