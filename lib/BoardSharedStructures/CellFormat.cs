using System;

namespace BoardSharedStructures
{
    public class CellFormat
    {
    }
}
