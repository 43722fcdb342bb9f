/*
 * Draws a half-size needle gauge whose needle turns between -68 and 68 degrees. Each draw styles
 * the title, applies an optional background colour, clamps the reading and converts it to an
 * angle. It then animates the needle's RotateTransform from the stop chosen by the reverse flag,
 * or sets it at once.
 */
using BoardSharedStructures;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls.Half
{
    /// <summary>
    /// Logica di interazione per GAUGE1.xaml
    /// </summary>
    public partial class GAUGE1 : AbstractGauge, IColorableGauge
    {
        /// <summary>
        /// These are the narrower stops of the half gauge; readings outside Min..Max land exactly
        /// on them.
        /// </summary>
        private static readonly double GAUGEMIN = -68;
        private static readonly double GAUGEMAX = 68;

        public GAUGE1()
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

            // Without a colour, the background keeps its current fill.
            if (gaugeColor != null)
            {
                sfondo.Fill = gaugeColor;
            }

            GaugeTitle.Text = base.Title;

            DoubleAnimation animation = new DoubleAnimation();
            // Clamping before conversion keeps the converter's input between 0 and Max - Min.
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

            // No gradient is switched here; reverse only moves the start of the sweep to 68
            // degrees.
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

            // To is always assigned above, so the nullable cast is safe to read.
            if (!disableAnimation)
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, animation);
            else
                GaugeTransform.Angle = (double)animation.To;
        }
    }
}
