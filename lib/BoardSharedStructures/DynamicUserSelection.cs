using System;

namespace BoardSharedStructures
{
    public class DynamicUserSelection
    {
    }
}
