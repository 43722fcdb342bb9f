using System;

namespace BoardSharedStructures
{
    public class DataViewLayout
    {
    }
}
