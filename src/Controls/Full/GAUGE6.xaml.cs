/*
 * Draws a -145 to 145 degree needle gauge with a numeric readout beside it. Each draw styles the
 * title, applies an optional background colour, and clamps the reading to an angle. The readout is
 * filled with the unclamped reading, and the needle is then animated or set. Unlike the other full
 * gauges it keeps a single gradient whatever the reverse flag says.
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
    /// Logica di interazione per GAUGE6.xaml
    /// </summary>
    public partial class GAUGE6 : AbstractGauge, IColorableGauge
    {
        private static readonly double GAUGEMIN = -145;
        private static readonly double GAUGEMAX = 145;

        public GAUGE6()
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

            // A null colour keeps the current fill.
            if (gaugeColor != null)
            {
                sfondo.Fill = gaugeColor;
            }

            GaugeTitle.Text = base.Title;

            DoubleAnimation animation = new DoubleAnimation();
            // Only the needle angle is clamped; the text below still shows the raw value.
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
                animation.To = ValueConverter(_value - Min, Max-Min, GAUGEMAX, GAUGEMIN);
            }

            // Reverse only moves the sweep's starting stop to 145.
            if (_reverse)
            {
                GaugeTransform.Angle = GAUGEMAX;
                animation.From = GAUGEMAX;
            }
            else
            {
                GaugeTransform.Angle = GAUGEMIN;
                animation.From = GAUGEMIN;
            }

            // N2 gives two decimals with group separators taken from the current culture. For
            // example, 1234.5 shows as 1,234.50 under en-US.
            textgauge.Text = _value.ToString("N2");

            if (!disableAnimation)
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
            else
                GaugeTransform.Angle = (double)animation.To;
        }
    }
}
