using System.Linq;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Questions asked of the brushes of cells, headers, alerts and formats.
    /// </summary>
    public static class BrushExtensions
    {
        /// <summary>
        /// True when the brush paints nothing: no brush at all, a brush with opacity 0, a solid
        /// colour with alpha 0, or a gradient whose every stop has alpha 0. Image and other tile
        /// brushes paint their content and are never transparent here.
        /// </summary>
        public static bool IsTransparent(this Brush brush)
        {
            if (brush == null || brush.Opacity <= 0d)
            {
                return true;
            }
            var solid = brush as SolidColorBrush;
            if (solid != null)
            {
                return solid.Color.A == 0;
            }
            var gradient = brush as GradientBrush;
            if (gradient != null)
            {
                return gradient.GradientStops == null || gradient.GradientStops.All(stop => stop.Color.A == 0);
            }
            return false;
        }
    }
}
