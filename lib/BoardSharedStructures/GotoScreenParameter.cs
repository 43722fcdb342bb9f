using System;

namespace BoardSharedStructures
{
    public class GotoScreenParameter
    {
    }
}
