using System;

namespace BoardSharedStructures
{
    public class ColorPalette
    {
    }
}
