using System;

namespace BoardSharedStructures
{
    public class BoardAbstractValue
    {
    }
}
