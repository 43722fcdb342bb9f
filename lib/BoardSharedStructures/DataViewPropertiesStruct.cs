using System;

namespace BoardSharedStructures
{
    public struct DataViewPropertiesStruct
    {
    }
}
