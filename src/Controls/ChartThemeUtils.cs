/*
 * Turns a theme name into an array of colors. GetColors looks up the theme's start and end colors
 * through GetBoundColors, then GetColorRange fills the requested number of steps by linear
 * interpolation between them. ColorPair holds the two endpoints, parsed from ARGB hex strings for
 * the built-in themes. Everything is static and no state is kept between calls.
 */
#region Using Directives

using System.Windows.Media;

#endregion

namespace BoardToolbox.Controls
{
    public class ChartThemeUtils
    {
        public static Color[] GetColors(string themeName, int steps)
        {
            // Negative counts return an empty array here; otherwise they would reach the array
            // allocation in GetColorRange, which throws on a negative size.
            if (steps < 0)
                return new Color[]{};

            ColorPair theme = GetBoundColors(themeName);

            return GetColorRange(theme.Start, theme.End, steps);
        }

        private static Color[] GetColorRange(Color start, Color end, int steps)
        {
            // The endpoints are used exactly as given and only inner colors are computed, so
            // counts of zero, one and two return early.
            if (steps == 0)
                return new Color[]{};

            if (steps == 1)
                return new Color[]{start};

            if (steps == 2)
                return new Color[]{start, end};

            Color[] colors = new Color[steps];

            colors[0] = start;
            colors[steps-1] = end;

            // Each channel moves by (end - start) * i / (steps - 1), with integer division
            // truncating toward zero. For R going from 10 to 20 in 4 steps: i=1 gives 10/3=3, so
            // 13; i=2 gives 20/3=6, so 16. The result is 10, 13, 16, 20.
            for (int i = 1; i < steps-1; i++)
            {
                int r = (((end.R - start.R)*i)/(steps-1)) + start.R;
                int g = (((end.G - start.G)*i)/(steps-1)) + start.G;
                int b = (((end.B - start.B)*i)/(steps-1)) + start.B;

                // Inner colors are always fully opaque, while the two endpoints keep whatever
                // alpha they came with.
                colors[i] = new Color{R=(byte)r, G=(byte)g, B=(byte)b, A=(byte)255};
            }

            return colors;
        }

        private static ColorPair GetBoundColors(string themeName)
        {
            switch (themeName)
            {
                // Unknown names, and null, fall through to default, which returns the same pair as
                // "Default".
                default:
                    return new ColorPair("#FFEBCB35", "#FF3989C0");
                case "None":
                    return new ColorPair("#FFE6BE02", "#FF076CB0");
                case "Aquarius":
                    return new ColorPair("#FF78AA31", "#FF16495C");
                case "Default":
                    return new ColorPair("#FFEBCB35", "#FF3989C0");
                case "LucidDream":
                    return new ColorPair("#FF86BAEB", "#FF222F45");
                case "Luminol":
                    return new ColorPair("#FFBFFF7A", "#FF2792FF");
                case "Nautilus":
                    return new ColorPair("#FFCDDEEA", "#FF507394");
                case "Neon":
                    return new ColorPair("#FF90AA02", "#FF35AAD7");
                case "Peach":
                    return new ColorPair("#FFE5BAA2", "#FFF7874A");
                case "Pumpkin":
                    return new ColorPair("#FFFFDDBA", "#FF715533");
                case "RedPlanet":
                    return new ColorPair("#FFFA2E2E", "#FF5E3C32");
                case "RoyaleVelvet":
                    return new ColorPair("#FFA845AC", "#FF3C2C5C");
                case "ThemePark":
                    return new ColorPair("#FFFFAD33", "#FF33CAFF");
            }
        }
    }

    public class ColorPair
    {
        public Color Start{ get; set; }
        public Color End{ get; set; }

        public ColorPair(Color start, Color end)
        {
            Start = start;
            End = end;
        }
        public ColorPair(string start, string end)
        {
            Start = (Color) ColorConverter.ConvertFromString(start);
            End = (Color) ColorConverter.ConvertFromString(end);
        }
    }
}
