using System;

namespace BoardSharedStructures
{
    public class LayoutResponse
    {
    }
}
