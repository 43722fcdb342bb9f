using System;

namespace BoardSharedStructures
{
    public class DataCellFormat
    {
    }
}
