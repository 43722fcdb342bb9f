using System;

namespace BoardSharedStructures
{
    public class Tool
    {
    }
}
