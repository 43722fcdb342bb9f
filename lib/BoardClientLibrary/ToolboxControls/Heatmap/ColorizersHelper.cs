/*
 * Builds one gradient per heat-map colour scale the first time AllColorizers is read, then hands
 * out the same dictionary on every later read. Smooth spaces its colours evenly from 0 to 1 so
 * neighbours blend. Bands gives each colour a flat slice with hard edges between slices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace BoardClientLibrary.ToolboxControls.Heatmap
{
    /// <summary>
    /// The gradient of each heat-map colour scale.
    /// </summary>
    public static class ColorizersHelper
    {
        private static Dictionary<ColorizerKeyType, GradientStopCollection> s_AllColorizers;

        /// <summary>
        /// Gets the gradient of every colour scale, in the order of <see cref="ColorizerKeyType"/>.
        /// </summary>
        public static Dictionary<ColorizerKeyType, GradientStopCollection> AllColorizers
        {
            get
            {
                if (s_AllColorizers == null)
                {
                    s_AllColorizers = new Dictionary<ColorizerKeyType, GradientStopCollection>
                    {
                        { ColorizerKeyType.GreenYellowRed, Smooth(Colors.Green, Colors.Yellow, Colors.Red) },
                        { ColorizerKeyType.RedYellowGreen, Smooth(Colors.Red, Colors.Yellow, Colors.Green) },
                        { ColorizerKeyType.Blue, Smooth(Colors.LightBlue, Colors.DarkBlue) },
                        { ColorizerKeyType.Grey, Smooth(Colors.White, Colors.Black) },
                        { ColorizerKeyType.DiscreteInterval, Bands(Colors.DarkGreen, Colors.LightGreen, Colors.Yellow, Colors.Orange, Colors.Red) },
                        { ColorizerKeyType.Categories, Bands(Colors.SteelBlue, Colors.Orange, Colors.SeaGreen, Colors.Crimson, Colors.MediumPurple, Colors.SaddleBrown) },
                    };
                }
                return s_AllColorizers;
            }
        }

        private static GradientStopCollection Smooth(params Color[] colors)
        {
            var stops = new GradientStopCollection();
            for (int i = 0; i < colors.Length; i++)
            {
                // Offsets are i/(n-1): with three colours they are 0, 0.5 and 1. Every call here
                // passes at least two colours, so the divisor is never zero.
                stops.Add(new GradientStop(colors[i], (double)i / (colors.Length - 1)));
            }
            // Freezing makes the shared collection read-only and usable from threads other than
            // the one that built it.
            stops.Freeze();
            return stops;
        }

        private static GradientStopCollection Bands(params Color[] colors)
        {
            var stops = new GradientStopCollection();
            for (int i = 0; i < colors.Length; i++)
            {
                // Each colour gets two stops, at i/n and (i+1)/n. With five colours the second
                // band spans 0.2 to 0.4. The stops at 0.4 of both neighbours make a sharp edge
                // instead of a blend.
                stops.Add(new GradientStop(colors[i], (double)i / colors.Length));
                stops.Add(new GradientStop(colors[i], (double)(i + 1) / colors.Length));
            }
            stops.Freeze();
            return stops;
        }
    }
}
