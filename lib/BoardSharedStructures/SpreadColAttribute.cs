using System;

namespace BoardSharedStructures
{
    public class SpreadColAttribute
    {
    }
}
