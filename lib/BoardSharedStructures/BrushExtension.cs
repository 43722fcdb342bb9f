using System.Linq;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a brush shows.
    /// </summary>
    public static class BrushExtension
    {
        /// <summary>
        /// Whether the brush shows nothing: no brush, a fully transparent brush, a solid colour
        /// whose alpha is 0, or a gradient all of whose stops have alpha 0. Callers read a
        /// transparent brush as "not set" and fall back to their default.
        /// </summary>
        public static bool IsTransparent(this Brush brush)
        {
            if (brush == null || brush.Opacity == 0)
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
