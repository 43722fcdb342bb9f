/*
 * Needle gauge like GAUGE1, turning GaugeTransform between -145 and 145 degrees. It also swaps two
 * gradient overlays depending on direction. Drawing styles the title, and fills sfondo only when a
 * color is given. Out-of-range values are clamped to the ends of the sweep, and in-range values
 * are mapped through ValueConverter. The needle then starts from the end matching Reverse and
 * either animates or jumps to the target.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls.Full
{

    /// <summary>
    /// Interaction logic for GAUGE2.xaml
    /// </summary>
    public partial class GAUGE2 : AbstractGauge, IColorableGauge
    {

       
        /// <summary>
        /// Ends of the needle sweep in degrees; a value at Min lands on -145 and a value at Max
        /// lands on 145.
        /// </summary>
        private static readonly double GAUGEMIN = -145;
        private static readonly double GAUGEMAX = 145;
        public GAUGE2()
        {
            InitializeComponent();
            GaugeTitle.Text = string.Empty;
     
        }

        protected override void DrawSpecificGauge(CockpitControl control, BoardSharedStructures.Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight)
        {
            this.GaugeTitle.FontFamily = fontfamily;
            this.GaugeTitle.FontSize = fontsize;
            this.GaugeTitle.FontStyle = fontstyle;
            this.GaugeTitle.Foreground = foreground;
            this.GaugeTitle.FontWeight = fontweight;

            if (gaugeColor != null)
            {
                this.sfondo.Fill = gaugeColor;
            }
            
            this.GaugeTitle.Text = Title;
            DoubleAnimation anim = new DoubleAnimation();
            // Clamping comes first so that ValueConverter only ever sees a fraction between 0 and
            // 1 of Max-Min; e.g. Min 10, Max 20, value 15 gives 0.5 and an angle of 0.
            if (this._value < Min)
            {
                anim.To = GAUGEMIN;
            }
            else if (this._value > Max)
            {
                anim.To = GAUGEMAX;
            }
            else
            {
                anim.To = ValueConverter(this._value - Min, Max - Min, GAUGEMAX, GAUGEMIN);
            }
            // Exactly one of the two gradients is visible at a time, chosen to match the sweep
            // direction.
            if (!_reverse)
            {
                GaugeTransform.Angle = GAUGEMIN;
                anim.From = (GAUGEMIN);
                this.ReverseGradient.Visibility = System.Windows.Visibility.Hidden;
                this.NormalGradient.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                GaugeTransform.Angle = GAUGEMAX;
                anim.From = (GAUGEMAX);
                this.ReverseGradient.Visibility = System.Windows.Visibility.Visible;
                this.NormalGradient.Visibility = System.Windows.Visibility.Hidden;
            }
            // With animation, the needle sweeps from the start angle set above to the target;
            // without it, Angle is set straight to the target.
            if (!disableAnimation)
            {
                GaugeTransform.BeginAnimation(RotateTransform.AngleProperty, anim);

            }
            else
            {
                GaugeTransform.Angle = (double)anim.To;
            }
           
        }

       
     
    }
}
