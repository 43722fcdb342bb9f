using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BoardToolbox.Controls.Half
{
    /// <summary>
    /// Logica di interazione per GAUGE6.xaml
    /// </summary>
    public partial class GAUGE6 : AbstractGauge, IColorableGauge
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
        public GAUGE6()
        {
            // The title stays blank until DrawSpecificGauge copies Title into it.
            this.InitializeComponent();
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

            // With a null colour, the background keeps the fill it was given in the XAML.
            if (gaugeColor != null)
            {
                this.sfondo.Fill = gaugeColor;
            }

            this.GaugeTitle.Text = this.Title;

            DoubleAnimation da = new DoubleAnimation();
            // A value outside Min..Max pins the needle to the matching end stop, -72 or 72
            // degrees. Only values inside the range are passed to ValueConverter.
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
                    da.To = ValueConverter(_value - Min, Max - Min, GAUGEMAX, GAUGEMIN);
                }

            // Reverse mode only changes the end the needle starts from. Unlike the other half
            // gauges, this one does not toggle its gradients here.
            if (!_reverse)
            {
                this.GaugeTransform.Angle = GAUGEMIN;
                da.From = GAUGEMIN;
            }
            else
            {
                this.GaugeTransform.Angle = GAUGEMAX;
                da.From = GAUGEMAX;
            }

            // The text shows the raw, unclamped value with two decimals in the current culture, so
            // it can read beyond Max while the needle sits on the end stop.
            this.textgauge.Text = _value.ToString("N2");
            // Because From is set explicitly, each redraw sweeps from the end stop rather than
            // from the previous reading.
            if (!disableAnimation)
            {
                this.GaugeTransform.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, da);
            }
            else
            {
                // To was assigned in every branch above, so reading To.Value cannot fail here.
                this.GaugeTransform.Angle = da.To.Value;
            }
        }

        #endregion Metodi privati
    }
}
