/*
 * Shows the current value as text in a rectangle, then colors the whole control by the block's
 * alert type, using the brush GetAlertBrush picks for the block in the active layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using BoardToolbox.Controls;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for RectangleAlert.xaml
    /// </summary>
    public partial class RectangleAlert : AbstractAlert
    {
        public RectangleAlert()
        {
            InitializeComponent();
        }

        protected override void DrawSpecificGauge(CockpitControl control, BoardSharedStructures.Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight)
        {
            // Formats with "N" plus the decimal digit count, so with 2 digits 1234.5 becomes
            // 1,234.50 under a culture using those separators; the text block sets no brushes of
            // its own.
            TextBlock tb = new TextBlock
            {
                MinHeight = 5,
                MinWidth = 5,
                Text = _value.ToString("N" + _decDigits),
                Padding = new Thickness(5),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                Opacity = 0.9

            };

            var alertFill = this.GetAlertBrush(block, control.Layout.CoreLayout);
            // FillColor changes only when a brush is found; otherwise the earlier fill color
            // stays.
            if (alertFill != null) this.FillColor = alertFill.Color;

           


			// Brushes go on the control itself, not the text block; an alert type outside these
			// four cases leaves both brushes unchanged.
			switch (block.AlertType)
			{
				case BoardUtilities.AlertTypeEnum.None:
					this.Background = Brushes.Transparent;
					this.Foreground = control.CockpitConfigurationProperties.Foreground;
					break;
				case BoardUtilities.AlertTypeEnum.Foreground:
					this.Background = Brushes.Transparent;
					this.Foreground = alertFill;
                    break;
				case BoardUtilities.AlertTypeEnum.Background:
					this.Foreground = control.CockpitConfigurationProperties.Foreground;
					this.Background = alertFill;
					break;
				case BoardUtilities.AlertTypeEnum.Everything:
					this.Foreground = Brushes.Transparent;
					this.Background = alertFill;
					break;
			}


            
            // Clearing first makes each draw replace the text block instead of stacking another
            // one.
            GaugeCanvas.Children.Clear();
            GaugeCanvas.Children.Add(tb);
        }
    }
}
