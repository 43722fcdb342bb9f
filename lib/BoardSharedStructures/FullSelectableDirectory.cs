using System;

namespace BoardSharedStructures
{
    public class FullSelectableDirectory
    {
    }
}
