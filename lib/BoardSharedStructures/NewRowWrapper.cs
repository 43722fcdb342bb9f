using System;

namespace BoardSharedStructures
{
    public class NewRowWrapper
    {
    }
}
