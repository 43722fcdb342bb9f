using System;

namespace BoardSharedStructures
{
    public class FilterParams
    {
    }
}
