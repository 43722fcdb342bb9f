using System;

namespace BoardSharedStructures
{
    public enum DataCellColumnTypeEnum
    {
    }
}
