using System;

namespace BoardSharedStructures
{
    public class RemoveGroupConverter
    {
    }
}
