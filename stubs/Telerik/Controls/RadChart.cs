// Stand-in for Telerik UI for WPF: the classic chart (RadChart). It holds its view (area, legend,
// title), palette and settings; no chart is drawn.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Charting;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A chart of data series in one chart area, with a legend and a title.
    /// </summary>
    public class RadChart : Control
    {
        /// <summary>
        /// Whether palette brushes are used as solid colours.
        /// </summary>
        public static readonly DependencyProperty PaletteBrushesUseSolidColorsProperty = DependencyProperty.Register(
            "PaletteBrushesUseSolidColors", typeof(bool), typeof(RadChart), new PropertyMetadata(false));

        /// <summary>
        /// Whether the palette starts over once every brush is used.
        /// </summary>
        public static readonly DependencyProperty PaletteBrushesRepeatProperty = DependencyProperty.Register(
            "PaletteBrushesRepeat", typeof(bool), typeof(RadChart), new PropertyMetadata(true));

        /// <summary>
        /// How the series are animated.
        /// </summary>
        public static readonly DependencyProperty AnimationSettingsProperty = DependencyProperty.Register(
            "AnimationSettings", typeof(AnimationSettings), typeof(RadChart), new PropertyMetadata(null));

        private readonly ChartDefaultView _defaultView = new ChartDefaultView();
        private readonly BrushCollection _paletteBrushes = new BrushCollection();

        /// <summary>
        /// The chart's view: its area, legend and title.
        /// </summary>
        public ChartDefaultView DefaultView
        {
            get { return _defaultView; }
        }

        /// <summary>
        /// The brushes given to the series in turn.
        /// </summary>
        public BrushCollection PaletteBrushes
        {
            get { return _paletteBrushes; }
        }

        /// <summary>
        /// Gets or sets whether palette brushes are used as solid colours.
        /// </summary>
        public bool PaletteBrushesUseSolidColors
        {
            get { return (bool)GetValue(PaletteBrushesUseSolidColorsProperty); }
            set { SetValue(PaletteBrushesUseSolidColorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the palette starts over once every brush is used.
        /// </summary>
        public bool PaletteBrushesRepeat
        {
            get { return (bool)GetValue(PaletteBrushesRepeatProperty); }
            set { SetValue(PaletteBrushesRepeatProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the series are animated.
        /// </summary>
        public AnimationSettings AnimationSettings
        {
            get { return (AnimationSettings)GetValue(AnimationSettingsProperty); }
            set { SetValue(AnimationSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets what styles each item (point mark, label, ...) as it is created; null keeps
        /// the default styles.
        /// </summary>
        public CreateItemStyleDelegate CreateItemStyleDelegate { get; set; }
    }
}
