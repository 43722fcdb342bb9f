using System;

namespace BoardSharedStructures
{
    public class NewRowValue
    {
    }
}
