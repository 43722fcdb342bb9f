using System;

namespace BoardSharedStructures
{
    public class DataCellColAttribute
    {
    }
}
