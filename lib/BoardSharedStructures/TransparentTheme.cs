using System;

namespace BoardSharedStructures
{
    public class TransparentTheme
    {
    }
}
