/*
 * Lists the colour palettes a chart can use; the members take the values 0 to 16 in the order
 * written, so reordering them changes their numbers.
 */
using System;

namespace BoardUtilities
{
    /// <summary>
    /// Colour palettes of charts.
    /// </summary>
    public enum ChartPaletteTypes
    {
        /// <summary>
        /// Value 0, so an unset palette field holds this palette.
        /// </summary>
        Office2010,
        Palette2010,
        Palette2010_Orange,
        Palette2010_Blue,
        Palette2010_Magenta,
        Palette2010_Green,
        Palette2010_Graphit,
        Palette2010_Brown,
        Palette2010_Purple,
        PaletteNatural,
        PaletteOffice2013,
        PalettePastel,
        PaletteRainbow,
        PaletteSpring,
        PaletteSummer,
        PaletteWarm,
        PaletteWindows8,
    }
}
