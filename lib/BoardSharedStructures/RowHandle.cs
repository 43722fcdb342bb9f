using System;

namespace BoardSharedStructures
{
    public class RowHandle
    {
    }
}
