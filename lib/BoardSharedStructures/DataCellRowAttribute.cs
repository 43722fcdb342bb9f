using System;

namespace BoardSharedStructures
{
    public class DataCellRowAttribute
    {
    }
}
