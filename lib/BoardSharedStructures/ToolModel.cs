using System;

namespace BoardSharedStructures
{
    public class ToolModel
    {
    }
}
