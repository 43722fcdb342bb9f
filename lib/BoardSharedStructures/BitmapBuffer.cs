using System;

namespace BoardSharedStructures
{
    public class BitmapBuffer
    {
    }
}
