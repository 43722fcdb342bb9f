using System;

namespace BoardSharedStructures
{
    public class ColorCoding
    {
    }
}
