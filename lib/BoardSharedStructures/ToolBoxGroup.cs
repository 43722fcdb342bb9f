using System;

namespace BoardSharedStructures
{
    public class ToolBoxGroup
    {
    }
}
