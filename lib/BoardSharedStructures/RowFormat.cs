using System;

namespace BoardSharedStructures
{
    public class RowFormat
    {
    }
}
