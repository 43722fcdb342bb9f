using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUILibrary;
using System.Windows.Shapes;
using BoardSharedStructures;
using System.Xml.Serialization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// CircleAlert : this is the alert gauge.
    /// </summary>
    public partial class CircleAlert : AbstractAlert
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CircleAlert()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Function which draws alert gauge. 
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="block">The block to take data from.</param>
        /// <param name="disableAnimation">To disable animation.</param>
        /// <param name="gaugeColor">The gauge color.</param>
        /// <param name="foreground">The foreground brush.</param>
        /// <param name="fontfamily">The font family.</param>
        /// <param name="fontstyle">The font style.</param>
        /// <param name="fontsize">The font size.</param>
        /// <param name="fontweight">The font weight.</param>
        protected override void DrawSpecificGauge(CockpitControl control, Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, System.Windows.Media.FontFamily fontfamily, System.Windows.FontStyle fontstyle, double fontsize, System.Windows.FontWeight fontweight)
        {
            // The 20×20 size sets the ellipse's natural size. Fixed dimensions take precedence
            // over the Stretch alignment.
            var element = new Ellipse()
            {
                Width = 20,
                Height = 20,
                Opacity = 0.9,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch
            };

            // If the block yields no solid brush, the ellipse has no fill and FillColor keeps its
            // previous value, which starts as yellow.
            SolidColorBrush alertBrush = GetAlertBrush(block, control.Layout.CoreLayout);
            if (alertBrush != null)
            {
              element.Fill = alertBrush;
              // The colour is remembered so that FillBackground can flood the area under the alert
              // with the same colour.
              this.FillColor = alertBrush.Color;
            }

            // The children are cleared first so that repeated redraws never stack ellipses.
            this.GaugeCanvas.Children.Clear();
            this.GaugeCanvas.Children.Add(element);
        }
    }
}
