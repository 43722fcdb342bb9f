using System;

namespace BoardSharedStructures
{
    public class WebControlLayout
    {
    }
}
