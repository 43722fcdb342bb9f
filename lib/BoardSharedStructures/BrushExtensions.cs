using System.Linq;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Questions the screen controls ask about the brushes of formats and alerts.
    /// </summary>
    public static class BrushExtensions
    {
        /// <summary>
        /// Whether the brush paints nothing: no brush, a brush with no opacity, a solid colour
        /// with no alpha, or a gradient whose stops all have no alpha. Any other brush (a picture,
        /// a drawing, a visual) counts as painted.
        /// </summary>
        public static bool IsTransparent(this Brush brush)
        {
            if (brush == null || brush.Opacity <= 0)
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
