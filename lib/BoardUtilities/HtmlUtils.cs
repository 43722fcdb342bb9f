using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace BoardUtilities
{
    /// <summary>
    /// Turns brushes into colour strings for the web and mobile viewers, and picks text colours
    /// that stay readable on a background.
    /// </summary>
    public static class HtmlUtils
    {
        /// <summary>
        /// The colour of <paramref name="brush"/> as "#RRGGBB"; black when it has no colour.
        /// </summary>
        public static string BrushToHtmlString(Brush brush)
        {
            return BrushToHtmlString(brush, "#000000", false);
        }

        /// <summary>
        /// The colour of <paramref name="brush"/>: "#AARRGGBB" with <paramref name="withAlpha"/>,
        /// otherwise "#RRGGBB" ("transparent" for a fully transparent colour). A gradient gives
        /// the colour of its first stop; a missing brush, or one without a colour (an image),
        /// gives <paramref name="defaultColor"/>.
        /// </summary>
        public static string BrushToHtmlString(Brush brush, string defaultColor, bool withAlpha)
        {
            Color? color = GetColor(brush);
            if (!color.HasValue)
            {
                return defaultColor;
            }
            return ToHtml(color.Value, withAlpha);
        }

        /// <summary>
        /// The colour of <paramref name="brush"/> for the mobile viewer, which reads "#AARRGGBB";
        /// fully transparent when the brush has no colour.
        /// </summary>
        public static string MobileBrushToHtmlString(this Brush brush)
        {
            return BrushToHtmlString(brush, "#00FFFFFF", true);
        }

        /// <summary>
        /// Black or white, whichever reads better on <paramref name="background"/>.
        /// </summary>
        public static Brush ContrastBrush(Brush background)
        {
            return IsDark(background) ? Brushes.White : Brushes.Black;
        }

        /// <summary>
        /// "#FFFFFF" or "#000000", whichever reads better on <paramref name="background"/>.
        /// </summary>
        public static string ContrastColor(Brush background)
        {
            return IsDark(background) ? "#FFFFFF" : "#000000";
        }

        private static bool IsDark(Brush background)
        {
            Color? color = GetColor(background);
            if (!color.HasValue || color.Value.A < 128)
            {
                return false;
            }
            Color c = color.Value;
            // Perceived brightness, weighting green most and blue least.
            double brightness = (c.R * 299 + c.G * 587 + c.B * 114) / 1000.0;
            return brightness < 128;
        }

        private static Color? GetColor(Brush brush)
        {
            SolidColorBrush solid = brush as SolidColorBrush;
            Color color;
            if (solid != null)
            {
                color = solid.Color;
            }
            else
            {
                GradientBrush gradient = brush as GradientBrush;
                if (gradient == null || gradient.GradientStops.Count == 0)
                {
                    return null;
                }
                color = gradient.GradientStops.OrderBy(s => s.Offset).First().Color;
            }
            if (brush.Opacity < 1)
            {
                color.A = (byte)Math.Round(color.A * Math.Max(0, brush.Opacity));
            }
            return color;
        }

        private static string ToHtml(Color color, bool withAlpha)
        {
            if (withAlpha)
            {
                return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
            }
            if (color.A == 0)
            {
                return "transparent";
            }
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}
