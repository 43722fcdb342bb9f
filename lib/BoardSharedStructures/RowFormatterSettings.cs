using System;

namespace BoardSharedStructures
{
    public class RowFormatterSettings
    {
    }
}
