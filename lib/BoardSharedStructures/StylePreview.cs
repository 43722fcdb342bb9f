using System;

namespace BoardSharedStructures
{
    public class StylePreview
    {
    }
}
