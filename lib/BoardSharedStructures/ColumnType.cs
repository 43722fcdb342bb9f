using System;

namespace BoardSharedStructures
{
    public enum ColumnType
    {
        Values,
        UserInput,
    }
}
