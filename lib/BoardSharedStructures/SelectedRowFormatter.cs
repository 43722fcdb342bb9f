using System;

namespace BoardSharedStructures
{
    public class SelectedRowFormatter
    {
    }
}
