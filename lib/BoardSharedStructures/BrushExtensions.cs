using System;
using System.Linq;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// Tells whether a brush paints anything.
    /// </summary>
    public static class BrushExtensions
    {
        /// <summary>
        /// True when the brush paints nothing: no brush, an opacity of 0, a solid colour with alpha
        /// 0, or a gradient whose stops all have alpha 0. Other brushes (images, drawings, visuals)
        /// count as painting.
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
                return gradient.GradientStops.All(stop => stop.Color.A == 0);
            }
            return false;
        }
    }
}
