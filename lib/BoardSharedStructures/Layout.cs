using System;

namespace BoardSharedStructures
{
    public class Layout
    {
    }
}
