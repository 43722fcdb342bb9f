// Stand-in for Actipro's shared WPF library: the palette of colours that its colour pickers offer.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>
    /// An ordered palette of colours. The current palette runs in even steps of hue from blue
    /// through green and yellow to red, so that its index can stand for a value on a scale.
    /// </summary>
    public class ColorPalette
    {
        private const int CurrentColorCount = 10;

        private static readonly ColorPalette s_current = CreateHueScale(CurrentColorCount);

        private readonly ReadOnlyCollection<SolidColorBrush> m_colors;

        private ColorPalette(IList<SolidColorBrush> colors)
        {
            m_colors = new ReadOnlyCollection<SolidColorBrush>(colors);
        }

        /// <summary>
        /// The palette in use.
        /// </summary>
        public static ColorPalette Current
        {
            get { return s_current; }
        }

        /// <summary>
        /// The colours of the palette, in order, each as a frozen brush.
        /// </summary>
        public ReadOnlyCollection<SolidColorBrush> Colors
        {
            get { return m_colors; }
        }

        private static ColorPalette CreateHueScale(int count)
        {
            var colors = new List<SolidColorBrush>(count);
            for (int i = 0; i < count; i++)
            {
                // Hue 240 (blue) down to 0 (red), at full saturation and value.
                double hue = 240.0 * (count - 1 - i) / (count - 1);
                var brush = new SolidColorBrush(FromHue(hue));
                brush.Freeze();
                colors.Add(brush);
            }
            return new ColorPalette(colors);
        }

        private static Color FromHue(double hue)
        {
            double sector = hue / 60.0;
            int index = (int)Math.Floor(sector) % 6;
            double fraction = sector - Math.Floor(sector);
            byte rising = (byte)Math.Round(255 * fraction);
            byte falling = (byte)Math.Round(255 * (1 - fraction));

            switch (index)
            {
                case 0: return Color.FromRgb(255, rising, 0);
                case 1: return Color.FromRgb(falling, 255, 0);
                case 2: return Color.FromRgb(0, 255, rising);
                case 3: return Color.FromRgb(0, falling, 255);
                case 4: return Color.FromRgb(rising, 0, 255);
                default: return Color.FromRgb(255, 0, falling);
            }
        }
    }
}
