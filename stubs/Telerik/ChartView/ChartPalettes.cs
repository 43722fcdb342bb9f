// Stand-in for Telerik UI for WPF (ChartView): the named series palettes. The colours are the
// stand-in's own choice, one small set per name.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The entries given to a chart's series (or slices) in turn.
    /// </summary>
    public class ChartPalette
    {
        /// <summary>
        /// Creates the palette with the name and the colours, in order.
        /// </summary>
        public ChartPalette(string name, IEnumerable<Color> colors)
        {
            Name = name;
            GlobalEntries = new PaletteEntryCollection();
            foreach (var color in colors)
            {
                GlobalEntries.Add(new PaletteEntry { Fill = Freeze(new SolidColorBrush(color)) });
            }
        }

        /// <summary>
        /// The name of the palette.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The entries of every kind of series, in the order they are given.
        /// </summary>
        public PaletteEntryCollection GlobalEntries { get; private set; }

        private static SolidColorBrush Freeze(SolidColorBrush brush)
        {
            brush.Freeze();
            return brush;
        }
    }

    /// <summary>
    /// One entry of a palette: the fill of a series or slice.
    /// </summary>
    public class PaletteEntry
    {
        /// <summary>
        /// Gets or sets the fill.
        /// </summary>
        public Brush Fill { get; set; }
    }

    /// <summary>
    /// The entries of a palette, in order.
    /// </summary>
    public class PaletteEntryCollection : Collection<PaletteEntry>
    {
    }

    /// <summary>
    /// The named palettes.
    /// </summary>
    public static class ChartPalettes
    {
        private static readonly ChartPalette ArcticPalette = Create("Arctic", "#FF1F4E79", "#FF5B9BD5", "#FF9DC3E6", "#FFBDD7EE", "#FF7F7F7F");
        private static readonly ChartPalette AutumnPalette = Create("Autumn", "#FF9E480E", "#FFC55A11", "#FFED7D31", "#FFFFC000", "#FF843C0C");
        private static readonly ChartPalette ColdPalette = Create("Cold", "#FF203864", "#FF2E75B6", "#FF00B0F0", "#FF5B9BD5", "#FF8497B0");
        private static readonly ChartPalette FlowerPalette = Create("Flower", "#FFC00000", "#FFFF66CC", "#FF7030A0", "#FFFFC000", "#FF70AD47");
        private static readonly ChartPalette ForestPalette = Create("Forest", "#FF375623", "#FF548235", "#FFA9D18E", "#FF7F6000", "#FFC5E0B4");
        private static readonly ChartPalette GrayscalePalette = Create("Grayscale", "#FF262626", "#FF595959", "#FF7F7F7F", "#FFA6A6A6", "#FFD9D9D9");
        private static readonly ChartPalette GroundPalette = Create("Ground", "#FF7F6000", "#FFBF9000", "#FF843C0C", "#FFA5A5A5", "#FF3A3838");
        private static readonly ChartPalette LilacPalette = Create("Lilac", "#FF7030A0", "#FF9966CC", "#FFCC99FF", "#FF6666CC", "#FFE0CCF5");
        private static readonly ChartPalette NaturalPalette = Create("Natural", "#FF70AD47", "#FF4472C4", "#FFA5A5A5", "#FFFFC000", "#FF9E480E");
        private static readonly ChartPalette Office2013Palette = Create("Office2013", "#FF5B9BD5", "#FFED7D31", "#FFA5A5A5", "#FFFFC000", "#FF4472C4", "#FF70AD47");
        private static readonly ChartPalette PastelPalette = Create("Pastel", "#FFAEC7E8", "#FFFFBB78", "#FF98DF8A", "#FFFF9896", "#FFC5B0D5");
        private static readonly ChartPalette RainbowPalette = Create("Rainbow", "#FFFF0000", "#FFFF8000", "#FFFFFF00", "#FF00B050", "#FF0070C0", "#FF7030A0");
        private static readonly ChartPalette SpringPalette = Create("Spring", "#FF92D050", "#FFFFFF66", "#FFFF99CC", "#FF66CCFF", "#FF00B050");
        private static readonly ChartPalette SummerPalette = Create("Summer", "#FFFFC000", "#FFFF6600", "#FF00B0F0", "#FF92D050", "#FFFF3399");
        private static readonly ChartPalette WarmPalette = Create("Warm", "#FFC00000", "#FFFF0000", "#FFFF6600", "#FFFFC000", "#FF996633");
        private static readonly ChartPalette Windows8Palette = Create("Windows8", "#FF1BA1E2", "#FFA05000", "#FF339933", "#FFA2C139", "#FFD80073", "#FFF09609");

        /// <summary>Deep to pale blues.</summary>
        public static ChartPalette Arctic { get { return ArcticPalette; } }

        /// <summary>Browns, oranges and gold.</summary>
        public static ChartPalette Autumn { get { return AutumnPalette; } }

        /// <summary>Blues and cyan.</summary>
        public static ChartPalette Cold { get { return ColdPalette; } }

        /// <summary>Reds, pinks, purple, gold and green.</summary>
        public static ChartPalette Flower { get { return FlowerPalette; } }

        /// <summary>Greens and bark brown.</summary>
        public static ChartPalette Forest { get { return ForestPalette; } }

        /// <summary>Dark to light greys.</summary>
        public static ChartPalette Grayscale { get { return GrayscalePalette; } }

        /// <summary>Earth browns and greys.</summary>
        public static ChartPalette Ground { get { return GroundPalette; } }

        /// <summary>Purples and lilacs.</summary>
        public static ChartPalette Lilac { get { return LilacPalette; } }

        /// <summary>Green, blue, grey, gold and brown.</summary>
        public static ChartPalette Natural { get { return NaturalPalette; } }

        /// <summary>Blue, orange, grey, gold, dark blue and green.</summary>
        public static ChartPalette Office2013 { get { return Office2013Palette; } }

        /// <summary>Soft pastel tones.</summary>
        public static ChartPalette Pastel { get { return PastelPalette; } }

        /// <summary>The colours of the rainbow.</summary>
        public static ChartPalette Rainbow { get { return RainbowPalette; } }

        /// <summary>Fresh greens, yellow, pink and sky blue.</summary>
        public static ChartPalette Spring { get { return SpringPalette; } }

        /// <summary>Bright sunny tones.</summary>
        public static ChartPalette Summer { get { return SummerPalette; } }

        /// <summary>Reds, oranges and gold.</summary>
        public static ChartPalette Warm { get { return WarmPalette; } }

        /// <summary>Strong flat tones.</summary>
        public static ChartPalette Windows8 { get { return Windows8Palette; } }

        private static ChartPalette Create(string name, params string[] colors)
        {
            return new ChartPalette(name, colors.Select(color => (Color)ColorConverter.ConvertFromString(color)));
        }
    }
}
