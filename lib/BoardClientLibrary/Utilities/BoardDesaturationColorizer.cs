using System;
using System.Windows.Media;

namespace BoardClientLibrary.Utilities
{
    /// <summary>
    /// Fades a colour by a value: the highest value of the data range keeps the full colour, the
    /// lowest one turns it to its grey, and the values in between fade it in proportion.
    /// </summary>
    public class BoardDesaturationColorizer
    {
        /// <summary>
        /// Gets or sets the lowest value of the data.
        /// </summary>
        public double DataMinimum { get; set; }

        /// <summary>
        /// Gets or sets the highest value of the data.
        /// </summary>
        public double DataMaximum { get; set; }

        /// <summary>
        /// Returns the colour faded for the value.
        /// </summary>
        /// <param name="color">The full colour.</param>
        /// <param name="value">The value, within the data range.</param>
        public Color GetColor(Color color, double value)
        {
            double saturation = 1;
            if (DataMaximum > DataMinimum && !double.IsNaN(value))
            {
                saturation = Math.Max(0, Math.Min(1, (value - DataMinimum) / (DataMaximum - DataMinimum)));
            }
            double grey = 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
            return Color.FromArgb(
                color.A,
                Fade(color.R, grey, saturation),
                Fade(color.G, grey, saturation),
                Fade(color.B, grey, saturation));
        }

        /// <summary>
        /// Returns the colour faded for the value, as "#AARRGGBB".
        /// </summary>
        /// <param name="color">The full colour (a <see cref="Color"/>).</param>
        /// <param name="value">The value, within the data range.</param>
        public string GetColorAsString(object color, double value)
        {
            return GetColor((Color)color, value).ToString();
        }

        private static byte Fade(byte channel, double grey, double saturation)
        {
            return (byte)Math.Round(grey + (channel - grey) * saturation);
        }
    }
}
