using System;

namespace BoardSharedStructures
{
    public class ThumbnailMode
    {
    }
}
