using System;

namespace BoardSharedStructures
{
    public class GridPrintingDataTreeBuilder
    {
    }
}
