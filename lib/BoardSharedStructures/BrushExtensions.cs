using System.Linq;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Questions asked of the brushes that formats, alerts and settings hold.
    /// </summary>
    public static class BrushExtensions
    {
        /// <summary>
        /// True when the brush paints nothing: no brush at all, a brush of opacity 0, a solid
        /// colour of alpha 0, or a gradient whose stops are all of alpha 0. Formats use such a
        /// brush for "no colour set", so the caller falls back to the next colour in line.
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
