using System;

namespace BoardSharedStructures
{
    public class DataCell
    {
    }
}
