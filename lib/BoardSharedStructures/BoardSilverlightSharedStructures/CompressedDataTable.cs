using System;

namespace BoardSilverlightSharedStructures
{
    public class CompressedDataTable
    {
    }
}
