using System;

namespace BoardSharedStructures
{
    public class RowFormatterWrapper
    {
    }
}
