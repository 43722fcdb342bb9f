using System;

namespace BoardSharedStructures
{
    public class ValueToImageSourceConverter
    {
    }
}
