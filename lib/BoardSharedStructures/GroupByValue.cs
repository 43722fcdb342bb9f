using System;

namespace BoardSharedStructures
{
    public class GroupByValue
    {
    }
}
