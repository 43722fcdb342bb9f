using System;

namespace BoardSharedStructures
{
    public class ToolBoxGroups
    {
    }
}
