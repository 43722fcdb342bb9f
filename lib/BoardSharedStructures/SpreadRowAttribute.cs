using System;

namespace BoardSharedStructures
{
    public class SpreadRowAttribute
    {
    }
}
