/*
 * Half-dial gauge that turns a RotateTransform needle across a 144-degree arc, from -72 to 72. On
 * each draw it copies the text styling and Title into GaugeTitle and recolours sfondo only when a
 * brush is given. It maps the inherited value into an angle, clamping values outside Min..Max to
 * the ends. Last, it starts the needle at the end chosen by the reverse flag and either animates
 * or jumps to the target.
 */
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls.Half
{
    /// <summary>
    /// Logica di interazione per GAUGE3.xaml
    /// </summary>
    public partial class GAUGE3 : AbstractGauge, IColorableGauge
    {
        #region Proprietà

        /// <summary>
        /// Costante gauge minima
        /// </summary>
        private static readonly double GAUGEMIN = -72;

        /// <summary>
        /// Costante gauge massima
        /// </summary>
        private static readonly double GAUGEMAX = 72;

        #endregion Proprietà

        #region Gestori di eventi

        /// <summary>
        /// Costruttore
        /// </summary>
        public GAUGE3()
        {
            this.InitializeComponent();
            // Clears the title until DrawSpecificGauge assigns Title.
            this.GaugeTitle.Text = string.Empty;
        }

        #endregion Gestori di eventi

        #region Metodi privati

        /// <summary>
        /// Disegna l'oggetto dentro il cockpit
        /// </summary>
        /// <param name="control">control su cui disegnare</param>
        /// <param name="block">blocco da visualizzare</param>
        /// <param name="disableAnimation">se disabilitare le animazioni</param>
        /// <param name="gaugeColor">colore del gauge</param>
        /// <param name="foreground">colore testo</param>
        /// <param name="fontfamily">famiglia di font</param>
        /// <param name="fontstyle">stile di testo</param>
        /// <param name="fontsize">dimensione di testo</param>
        /// <param name="fontweight">peso del carattere</param>
        protected override void DrawSpecificGauge(CockpitControl control, BoardSharedStructures.Block block, bool disableAnimation,
            Brush gaugeColor, Brush foreground, FontFamily fontfamily, System.Windows.FontStyle fontstyle, double fontsize, System.Windows.FontWeight fontweight)
        {
            this.GaugeTitle.FontFamily = fontfamily;
            this.GaugeTitle.FontSize = fontsize;
            this.GaugeTitle.FontStyle = fontstyle;
            this.GaugeTitle.Foreground = foreground;
            this.GaugeTitle.FontWeight = fontweight;

            // When no brush is passed, the previous fill of sfondo is left as it is.
            if (gaugeColor != null)
            {
                this.sfondo.Fill = gaugeColor;
            }

            this.GaugeTitle.Text = this.Title;

            DoubleAnimation da = new DoubleAnimation();
            // Below Min the target is -72 and above Max it is 72. Boundary values and NaN, which
            // fails both comparisons, fall through to the conversion.
            if (_value < Min)
            {
                da.To = GAUGEMIN;
            }
            else
                if (_value > Max)
                {
                    da.To = GAUGEMAX;
                }
                else
                {
                    // The value is rebased so Min maps to 0; for Min 10, Max 50 and value 30 the
                    // arguments become 20, 40, 72, -72.
                    da.To = ValueConverter(_value - Min, Max - Min, GAUGEMAX, GAUGEMIN);
                }

            // Only the starting end and the visible gradient depend on _reverse. A reversed gauge
            // therefore starts at 72 and moves down to the same target a normal gauge reaches from
            // -72.
            if (!_reverse)
            {
                this.GaugeTransform.Angle = GAUGEMIN;
                da.From = GAUGEMIN;
                this.ReverseGradient.Visibility = System.Windows.Visibility.Hidden;
                this.NormalGradient.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.GaugeTransform.Angle = GAUGEMAX;
                da.From = GAUGEMAX;
                this.ReverseGradient.Visibility = System.Windows.Visibility.Visible;
                this.NormalGradient.Visibility = System.Windows.Visibility.Hidden;
            }

            if (!disableAnimation)
            {
                // Every draw restarts the sweep from the chosen end because From is fixed, and the
                // animation uses the WPF default duration.
                this.GaugeTransform.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, da);
            }
            else
            {
                // To always holds a value here since all three branches above set it.
                this.GaugeTransform.Angle = da.To.Value;
            }
        }

        #endregion Metodi privati
    }
}
