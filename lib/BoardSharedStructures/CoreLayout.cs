using System;

namespace BoardSharedStructures
{
    public class CoreLayout
    {
    }
}
