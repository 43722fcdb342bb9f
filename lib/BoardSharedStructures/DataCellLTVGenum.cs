using System;

namespace BoardSharedStructures
{
    public enum DataCellLTVGenum
    {
        Value,
        GrandTotal,
        Total,
        Description,
    }
}
