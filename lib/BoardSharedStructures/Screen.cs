using System;

namespace BoardSharedStructures
{
    public class Screen
    {
    }
}
