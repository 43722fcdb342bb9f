using System;

namespace BoardSharedStructures
{
    public class SpreadCellChangedClass
    {
    }
}
